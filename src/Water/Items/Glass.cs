/*
 * Detects whether a cup is full of water, using nine small trigger circles in three rows that
 * narrow toward the bottom. Start replaces any child circle colliders with fresh CheckerTrigger
 * instances, loads the chosen face and cup sprites, and resets to the sad face. Each frame, until
 * it smiles and unless manualSmile is set, it counts triggers touching the water layer. Any touch
 * shows the excited face, and all nine at once calls ForceSmile. Its Data is saved and loaded as
 * JSON.
 */
using UnityEngine;

namespace Water.Items
{
    /// <summary>
    /// A object uses to collect waters.
    /// </summary>
    public class Glass : Item
    {
        [System.Serializable]
        public struct Data
        {
            public bool manualSmile;
        }

        /// <summary>
        /// Local positions in rows at y 0.8, 0 and -0.8, with half-widths 0.6, 0.5 and 0.4.
        /// </summary>
        private Vector3[] triggerPositions = new Vector3[]
            {
            //top 3
            new Vector3(0.6f, 0.8f, 0),
            new Vector3(0f, 0.8f, 0),
            new Vector3(-0.6f, 0.8f, 0),

            //middle 3
            new Vector3(0.5f, 0, 0),
            new Vector3(0f, 0, 0),
            new Vector3(-0.5f, 0, 0),

            //bot 3
            new Vector3(0.4f, -0.8f, 0),
            new Vector3(0f, -0.8f, 0),
            new Vector3(-0.4f, -0.8f, 0)
            };

        /// <summary>
        /// Triggers overlapping water in the latest check; rebuilt each frame, and only its count
        /// matters.
        /// </summary>
        private System.Collections.Generic.Dictionary<CircleCollider2D, bool> statusDict;

        /// <summary>
        /// Overlap result buffer; only the returned count is read.
        /// </summary>
        private Collider2D[] colliders;

        private bool isSmiling;

        public Rigidbody2D rb;

        private CircleCollider2D[] triggers;

        public LayerMask waterLayerMask;

        [Header("Faces")]
        public SpriteRenderer face;

        public Sprite faceSad;
        public Sprite faceExcited;
        public Sprite faceHappy;
        public Sprite glass;

        [Header("Sounds")]public AudioClip soundSmile;

        public Data data;

        public bool IsSad
        {
            get { return face.sprite == faceSad; }
        }

        public bool IsSmiling
        {
            get { return isSmiling; }
        }

        public bool IsExcited
        {
            get { return face.sprite == faceExcited; }
        }

        /// <summary>
        /// Share of triggers wet in the latest check; for example, 6 of 9 gives 0.667. It freezes
        /// once the cup smiles, because checks stop. It throws if read before Start creates the
        /// collections.
        /// </summary>
        public float Volume
        {
            get
            {
                return Mathf.Min(1, (float) statusDict.Count / triggers.Length);
            }
        }
        
        void Start()
        {
            var allTriggers = GetComponentsInChildren<CircleCollider2D>();
            for (int i = 0; i < allTriggers.Length; i++)
            {
                // Whole child objects holding circle colliders are destroyed, so only the triggers
                // built below are counted.
                Destroy(allTriggers[i].gameObject);
            }
            triggers = new CircleCollider2D[triggerPositions.Length];
            for (int i = 0; i < triggerPositions.Length; i++)
            {
                var triggerObject = (GameObject) Instantiate(Resources.Load("CheckerTrigger"), transform);
                triggerObject.transform.localPosition = triggerPositions[i];
                triggers[i] = triggerObject.GetComponent<CircleCollider2D>();
            }
            statusDict = new System.Collections.Generic.Dictionary<CircleCollider2D, bool>(triggers.Length);
            colliders = new Collider2D[10];
            // ResetState sets the face before InitFace loads the look sprites; InitFace then sets
            // the newly loaded sad face.
            ResetState();
            InitFace();
            InitGlass();
        }
        void InitGlass()
        {
            // The look index picks a cup number through itemGlassArr.
            var index = LevelData.Instance.itemGlassArr[LevelData.Instance.lookIndex];
            GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Glass/glass-" + index);
        }
        void InitFace()
        {
            // Look sprites are numbered from 1, with -01 for excited, -02 for happy and -03 for
            // sad.
            faceExcited = Resources.Load<Sprite>("Look/look_" + (LevelData.Instance.lookIndex + 1) + "-01");
            faceHappy = Resources.Load<Sprite>("Look/look_" + (LevelData.Instance.lookIndex + 1) + "-02");
            faceSad = Resources.Load<Sprite>("Look/look_" + (LevelData.Instance.lookIndex + 1) + "-03");
            face.sprite = faceSad;
        }

        void Update()
        {
            // manualSmile turns off automatic detection, leaving ForceSmile to other callers.
            if (!isSmiling && !data.manualSmile)
            {
                statusDict.Clear();
                for (int i = 0; i < triggers.Length; i++)
                {
                    var count = triggers[i].OverlapCollider(new ContactFilter2D
                    {
                        layerMask = waterLayerMask,
                        useLayerMask = true
                    }, colliders);
                    if (count > 0)
                    {
                        statusDict[triggers[i]] = true;
                        // The excited face stays even if water later leaves, because nothing in
                        // this loop restores the sad face.
                        face.sprite = faceExcited;
                    }
                }

                // All triggers must be wet in the same frame.
                if (statusDict.Count >= triggers.Length)
                {
                    ForceSmile();
                }
            }
        }

        public void ResetState()
        {
            face.sprite = faceSad;
            isSmiling = false;
        }

        public void ForceExcited()
        {
            face.sprite = faceExcited;
        }

        public void ForceSmile()
        {
            face.sprite = faceHappy;
            SpawnParticles();
            isSmiling = true;
        }

        /// <summary>
        /// Spawns one drop at each trigger, nine in all.
        /// </summary>
        public void FillWithWater()
        {
            for (int i = 0; i < triggers.Length; i++)
            {
                var drop = Five.SceneSingleton<Five.Spawner>.Instance.Spawn("drop");
                drop.transform.position = triggers[i].transform.position;
            }
        }

        public void SpawnParticles()
        {
            if (LevelUIManager.Instance != null)
            {
                // The star count is stored only when a level UI exists.
                LevelData.Instance.SetLevelStar(LevelData.Instance.currentStarNum);
                LevelUIManager.Instance.CreateEffect(transform);
            }
        }

        public override void Deserialize(string data)
        {
            // Null or empty input keeps the current data.
            if (!string.IsNullOrEmpty(data))
            {
                this.data = JsonUtility.FromJson<Data>(data);
            }
        }

        public override string Serialize()
        {
            return JsonUtility.ToJson(data);
        }
    }
}
