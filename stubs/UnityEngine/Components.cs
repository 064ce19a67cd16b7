// Stand-in for Unity's assets, renderers, audio, camera, UI and events: plain holders of their values (AudioSource prints).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[0];
        public float startWidth = 0.1f;
        public string sortingLayerName;

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }

        public int GetPositions(Vector3[] result)
        {
            var count = Math.Min(result.Length, positions.Length);
            Array.Copy(positions, result, count);
            return count;
        }

        public void SetPositions(Vector3[] source) { Array.Copy(source, positions, Math.Min(source.Length, positions.Length)); }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;

        /// <summary>
        /// Prints the clip name, plus the product of both volumes when it isn't 1, instead of
        /// Unity's audio playback.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { Console.WriteLine("[sound] " + clip.name + (volume * volumeScale != 1 ? " volume " + volume * volumeScale : "")); }
    }

    public class Camera : Behaviour
    {
        // screen units are world units
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public static class Gizmos
    {
        public static Color color;

        // gizmos are drawn in the editor's scene view only
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1;
        float sliderValue;

        public float value
        {
            get { return sliderValue; }
            set { sliderValue = Mathf.Clamp(value, minValue, maxValue); }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (var listener in listeners.ToArray())
            {
                listener();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        void Awake() { current = this; }

        // the host says whether the finger is on UI
        public bool IsPointerOverGameObject(int pointerId) { return Host.pointerOverUI; }
    }
}
