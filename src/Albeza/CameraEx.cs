/*
 * Exposes the Camera that sits on the scene singleton's own GameObject.
 */
using Five;
using UnityEngine;

namespace Albeza
{
    public class CameraEx : SceneSingleton<CameraEx>
    {
        public Camera Camera
        {
            get { return GetComponent<Camera>(); }
        }
    }
}
