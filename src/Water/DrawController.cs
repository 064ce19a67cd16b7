/*
 * Turns a held mouse button or touch into drawn physics lines. A stroke starts only over empty
 * space, UpdateDrawings adds a point each time the pointer moves far enough, and AddNewLinePoint
 * raycasts each segment. Each segment is either kept with a disabled collider or shown as
 * rejected, and any hint it crosses is queued. On release the stroke becomes a simulated Line, or
 * is replaced by lines built from the crossed hints; then water is created and the simulation
 * starts. Hint purchase, a tutorial pencil path and pencil sound are handled here too.
 */
using Five;
using Albeza;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Water
{
    public class DrawController : SceneSingleton<DrawController>
    {
        /// <summary>
        /// Minimum world distance between accepted points: a move of 0.03 from the last point adds
        /// nothing, while a move of 0.06 adds one.
        /// </summary>
        private const float LineSegmentLength = 0.05f;

        /// <summary>
        /// Disabled makes UpdateDrawings ignore input and fade the pencil sound. InvalidOnly still
        /// tracks strokes, but AddNewLinePoint rejects every segment, so only Enabled builds lines.
        /// </summary>
        public enum DrawMode
        {
            Enabled,
            Disabled,
            InvalidOnly
        }

        /// <summary>
        /// Live preview of the stroke in world space; its positions are copied into the Line on
        /// release, and it is emptied afterwards.
        /// </summary>
        public LineRenderer lineRenderer;

        /// <summary>
        /// Holds only the latest rejected segment, as two points, and is emptied as soon as a
        /// segment is accepted.
        /// </summary>
        public LineRenderer invalidLineRenderer;

        public Line linePrefab;

        public Hint hintPrefab;

        public Transform lineParent;

        public Transform hintParent;

        /// <summary>
        /// Every line created, including ones later destroyed, so ClearLines checks each entry for
        /// null.
        /// </summary>
        private List<Line> lines;

        private List<Hint> hints;

        public bool isTutorial;

        private Vector3[] tutorialPath;

        private DrawMode drawMode;

        private Vector3 lastPosition;

        private Vector3 lastValidPosition;

        /// <summary>
        /// Reusable buffer for GetPositions, so a stroke or hint contributes at most 1000 points
        /// without allocating.
        /// </summary>
        private Vector3[] linePoints;

        /// <summary>
        /// Bounds of the points passed to AddNewLinePoint, accepted or not, starting as a zero-size
        /// box at the first point; its centre becomes the line's pivot on release.
        /// </summary>
        private Bounds linesBounds;

        private bool isDrawing;

        /// <summary>
        /// Raycast buffer: hits beyond ten on one segment are not seen.
        /// </summary>
        private RaycastHit2D[] drawRaycastHit;

        private Line currentLine;

        /// <summary>
        /// Colliders of the current stroke, kept disabled while drawing so the unfinished line does
        /// not collide, and enabled on release.
        /// </summary>
        private List<BoxCollider2D> currentColliders;

        /// <summary>
        /// Summed segment length of the line being finished. Mass is this length times 0.5, clamped
        /// to 0.001–4, so length 3 gives 1.5 and length 10 gives 4.
        /// </summary>
        private float currentLength;

        /// <summary>
        /// Hints crossed by the current stroke; if any are listed at release, they replace the
        /// stroke.
        /// </summary>
        private List<Hint> hintsToBeSpawned;

        /// <summary>
        /// Total accepted length across all strokes, until RefillInk resets it.
        /// </summary>
        private float inkUsed;

        private bool isHintShown;

        [Header("UI")] public SpriteRenderer pencil;

        public AudioSource pencilAudioSource;

        public Animator pencilAnimator;

        public UnityEvent onDrawBegin = new UnityEvent();

        public UnityEvent onDrawEnded = new UnityEvent();

        public bool IsTutorial
        {
            get { return isTutorial; }
        }

        public bool IsHintShown
        {
            get { return isHintShown; }
        }

        public bool IsDrawing
        {
            get { return isDrawing; }
        }

        public float InkUsed
        {
            get { return inkUsed; }
        }

        public DrawMode CurrentDrawMode
        {
            get { return drawMode; }
        }

        public Line CurrentLine
        {
            get { return currentLine; }
        }

        protected override void Awake()
        {
            base.Awake();
            lines = new List<Line>();
            hints = new List<Hint>();
            linePoints = new Vector3[1000];
            currentColliders = new List<BoxCollider2D>();
            currentLength = 0;
            drawRaycastHit = new RaycastHit2D[10];
            hintsToBeSpawned = new List<Hint>(5);
        }

        /// <summary>
        /// The pencil stays active but transparent until used. The tutorial runs on levels that are
        /// multiples of 10 below 100, so 10 and 90 qualify, 100 does not, and level 0 also passes.
        /// </summary>
        void Start()
        {
            lineRenderer.sortingLayerName = "Line";
            invalidLineRenderer.sortingLayerName = "Line";
            pencil.gameObject.SetActive(true);
            pencil.color = new Color(1, 1, 1, 0);
            // Pencil sprites are numbered from 1, so pencelIndex 0 loads pencil-1.
            var sprite = Resources.Load<Sprite>("Pencel/pencil-" + (LevelData.Instance.pencelIndex + 1));
            pencil.GetComponent<SpriteRenderer>().sprite = sprite;
            if (LevelData.Instance.currentLevel % 10 == 0 && LevelData.Instance.currentLevel < 100)
            {
                ShowTutorial();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            ClearLines();
            onDrawBegin.RemoveAllListeners();
            onDrawEnded.RemoveAllListeners();
        }

        // Update is called once per frame
        void Update()
        {
            UpdateDrawings(false);
        }

        public void SetDrawMode(DrawMode mode)
        {
            drawMode = mode;
        }

        /// <summary>
        /// Removes entries from the front until the list is empty; destroyed lines compare equal to
        /// null and are skipped. Hints are cleared as well.
        /// </summary>
        public void ClearLines()
        {
            while (lines.Count > 0)
            {
                var line = lines[0];
                lines.RemoveAt(0);
                if (line != null)
                {
                    Destroy(line.gameObject);
                }
            }

            ClearHints();
        }

        public void ClearHints()
        {
            while (hints.Count > 0)
            {
                var hint = hints[0];
                hints.RemoveAt(0);
                if (hint != null)
                {
                    Destroy(hint.gameObject);
                }
            }
        }

        /// <summary>
        /// Hint(false) shows the hints without cost. It must run before isTutorial is set, because
        /// ShowHint refuses while a tutorial is active. The path is the first hint's points rotated
        /// about Z by its angle and moved by its position. ShowHint gives Hint objects the same
        /// transform, so the pencil traces over the shown hint. For example, point (1,0) with
        /// rotation 90 and position (2,0) becomes (2,1).
        /// </summary>
        public void ShowTutorial()
        {
            if (LevelData.Instance.GetHint() != null && LevelData.Instance.GetHint().Length > 0)
            {
                Hint(false);
                isTutorial = true;
                pencil.color = Color.white;
                var hint = LevelData.Instance.GetHint()[0];
                tutorialPath = new Vector3[hint.points.Length];
                for (int i = 0; i < tutorialPath.Length; i++)
                {
                    tutorialPath[i] = Quaternion.AngleAxis(hint.rotation, Vector3.forward) * (Vector3) hint.points[i] + hint.position;
                }
            }
        }

        /// <summary>
        /// Runs every frame from Update; forceEnd finishes the current stroke as if the button had
        /// been released.
        /// </summary>
        public void UpdateDrawings(bool forceEnd)
        {
            if (drawMode == DrawMode.Disabled)
            {
                pencilAudioSource.volume = Mathf.Lerp(pencilAudioSource.volume, 0, 0.33f);
                return;
            }

            UpdateTutorial();
            // Casting to Vector2 drops z, so every point lies at z = 0.
            Vector3 mousePos = (Vector2) SceneSingleton<CameraEx>.Instance.Camera.ScreenToWorldPoint(Input.mousePosition);
            isDrawing = false;
            if (Input.GetMouseButton(0))
            {
                // Touch uses the first finger's id and mouse uses -1; pressing over UI neither
                // starts nor continues drawing.
                var pointer = EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1);
                if (!pointer)
                {
                    if (currentLine == null)
                    {
                        // A zero-length raycast tests the point itself, so a stroke cannot start
                        // on a Default or UI collider.
                        if (Physics2D.Raycast(mousePos, Vector2.zero, 0, LayerMask.GetMask("Default", "UI")).collider ==
                            null)
                        {
                            linesBounds = new Bounds();
                            linesBounds.center = mousePos;
                            currentLine = Instantiate(linePrefab);
                            currentLine.gameObject.SetActive(true);
                            currentLine.transform.SetParent(lineParent);
                            currentLine.transform.localPosition = Vector3.zero;
                            currentLine.rb.simulated = false;
                            lines.Add(currentLine);
                            lineRenderer.positionCount = 1;
                            // The first point is set directly, then AddNewLinePoint is called with
                            // the same point. In Enabled mode this appends a duplicate point and a
                            // square collider of line width, because the segment length is 0.
                            lineRenderer.SetPosition(lineRenderer.positionCount - 1, mousePos);
                            AddNewLinePoint(mousePos);
                            lastPosition = mousePos;
                            lastValidPosition = mousePos;
                            linesBounds.Encapsulate(mousePos);
                            onDrawBegin.Invoke();
                        }
                    }

                    if (Input.GetMouseButtonDown(0))
                    {
                        pencil.transform.DOKill();
                        pencil.DOKill();
                        pencil.color = Color.white;
                    }

                    pencil.transform.localPosition = mousePos;
                    // Animator speed follows per-frame movement, capped at 4: moving 0.02 gives 1,
                    // and moving 0.1 gives 5, which is capped to 4.
                    var movementSpeed = (mousePos - lastPosition).magnitude;
                    pencilAnimator.speed = Mathf.Min((movementSpeed * 50), 4);
                    isDrawing = true;
                    lastPosition = mousePos;
                }
                else
                {
                    pencilAnimator.speed = 0;
                }
            }
            else
            {
                pencilAnimator.speed = 0;
            }

            if (isDrawing)
            {
                if (pencil.color.a > 0)
                {
                    // Volume eases a third of the way toward the sound setting each frame, only
                    // while drawing with a visible pencil; otherwise it eases toward silence.
                    pencilAudioSource.volume = Mathf.Lerp(pencilAudioSource.volume, SoundManger.Instance.volume, 0.33f);
                }
                else
                {
                    pencilAudioSource.volume = Mathf.Lerp(pencilAudioSource.volume, 0, 0.33f);
                }
            }
            else
            {
                pencilAudioSource.volume = Mathf.Lerp(pencilAudioSource.volume, 0, 0.33f);
            }

            if (currentLine != null)
            {
                // lastValidPosition advances even when the segment is rejected. The next distance
                // test therefore measures from the rejected spot, while the next segment is still
                // cast from the last accepted preview point.
                if ((mousePos - lastValidPosition).magnitude > LineSegmentLength)
                {
                    AddNewLinePoint(mousePos);
                    lastValidPosition = mousePos;
                    linesBounds.Encapsulate(mousePos);
                }
            }

            if (Input.GetMouseButtonUp(0) || forceEnd)
            {
                if (currentLine != null)
                {
                    // Crossing hints discards the drawn stroke and builds one physics line per
                    // crossed hint, from that hint's points.
                    if (hintsToBeSpawned.Count > 0)
                    {
                        Destroy(currentLine.gameObject);
                        while (hintsToBeSpawned.Count > 0)
                        {
                            var hint = hintsToBeSpawned[0];
                            hintsToBeSpawned.RemoveAt(0);
                            hints.Remove(hint);
                            currentLine = Instantiate(linePrefab);
                            currentLine.transform.SetParent(lineParent);
                            currentLine.gameObject.SetActive(true);
                            currentLine.transform.localPosition = Vector3.zero;
                            currentLength = 0;
                            // Points are the hint's own local positions; placing the line at the
                            // hint's position and rotation reproduces the hint's shape in the
                            // world.
                            var positionCount = hint.lineRenderer.GetPositions(linePoints);
                            currentLine.lineRenderer.positionCount = positionCount;
                            currentLine.lineRenderer.SetPositions(linePoints);
                            currentLine.transform.localPosition = hint.transform.position;
                            currentLine.transform.rotation = hint.transform.rotation;
                            for (int i = 1; i < positionCount; i++)
                            {
                                var p0 = linePoints[i - 1];
                                var p1 = linePoints[i];
                                var diff = p1 - p0;
                                var l = diff.magnitude;

                                // Each segment gets an enabled box collider at its midpoint, as
                                // thick as the line width and at least that long, turned along the
                                // segment in the line's local space.
                                var collider = new GameObject("Collider").AddComponent<BoxCollider2D>();
                                collider.transform.SetParent(currentLine.transform, false);
                                collider.transform.localPosition = (p1 + p0) * 0.5f;
                                collider.size =
                                    new Vector2(Mathf.Max(lineRenderer.startWidth, l), lineRenderer.startWidth);
                                var angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
                                collider.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
                                currentLine.rb.simulated = true;
                                lines.Add(currentLine);
                                currentLength += l;
                            }

                            currentLine.rb.mass = Mathf.Clamp(currentLength * 0.5f, 0.001f, 4);
                            Destroy(hint.gameObject);
                        }
                    }
                    else
                    {
                        // The pivot moves to the bounds centre, and every point and collider is
                        // shifted back by the same amount, so the shape stays where it was drawn.
                        var center = linesBounds.center;
                        currentLine.transform.localPosition = center;
                        var positionCount = lineRenderer.GetPositions(linePoints);
                        currentLine.lineRenderer.positionCount = positionCount;
                        for (var i = 0; i < positionCount; i++)
                        {
                            linePoints[i] -= center;
                        }

                        currentLine.lineRenderer.SetPositions(linePoints);
                        for (var i = 0; i < currentColliders.Count; i++)
                        {
                            currentColliders[i].enabled = true;
                            currentColliders[i].transform.position -= center;
                        }

                        currentLine.rb.simulated = true;
                        currentLine.rb.mass = Mathf.Clamp(currentLength * 0.5f, 0.001f, 4);
                    }

                    // Resets the shared per-stroke state so the next press starts a fresh line.
                    lineRenderer.positionCount = 0;
                    invalidLineRenderer.positionCount = 0;
                    currentLength = 0;
                    currentColliders.Clear();
                    currentLine = null;
                    // Every finished stroke makes each water factory create its water and starts
                    // the simulation.
                    for (int i = 0; i < LevelController.Instance.waterFactorys.Length; i++)
                    {
                        LevelController.Instance.waterFactorys[i].Create();
                    }

                    onDrawEnded.Invoke();
                    LevelController.Instance.StartSimulation();
                    // The first finished stroke ends the tutorial and removes its hint.
                    if (isTutorial)
                    {
                        ClearHints();
                        isTutorial = false;
                    }
                }

                // On every release, with or without a line, running pencil tweens are stopped and
                // the pencil fades out over 0.25 seconds.
                pencil.transform.DOKill();
                pencil.DOKill();
                pencil.DOColor(new Color(1, 1, 1, 0), 0.25f);
            }
        }

        /// <summary>
        /// Casts from the last preview point to v on the Default and Ignore Raycast layers.
        /// Colliders tagged Hint only queue their Hint, while any other hit rejects the segment. An
        /// accepted segment is appended to the preview with a disabled collider, and its length is
        /// added to currentLength and inkUsed. A rejected segment is shown alone on
        /// invalidLineRenderer, and nothing is added.
        /// </summary>
        public void AddNewLinePoint(Vector3 v)
        {
            var previousPoint = lineRenderer.GetPosition(lineRenderer.positionCount - 1);
            var diff = v - previousPoint;
            var n = diff.normalized;
            var l = diff.magnitude;
            var hitCount = Physics2D.RaycastNonAlloc(previousPoint, n, drawRaycastHit, l,
                LayerMask.GetMask("Default", "Ignore Raycast"));
            // Outside Enabled mode, every segment starts out rejected.
            var isValid = true && drawMode == DrawMode.Enabled;
            for (int i = 0; i < hitCount; i++)
            {
                var hit = drawRaycastHit[i];
                if (hit.collider != null)
                {
                    if (hit.collider.CompareTag("Hint"))
                    {
                        var hint = hit.collider.GetComponent<Hint>();
                        if (!hintsToBeSpawned.Contains(hint))
                        {
                            hintsToBeSpawned.Add(hint);
                        }
                    }
                    else
                    {
                        isValid = false;
                    }
                }
            }

            if (isValid)
            {
                invalidLineRenderer.positionCount = 0;
                lineRenderer.positionCount++;
                lineRenderer.SetPosition(lineRenderer.positionCount - 1, v);

                var collider = new GameObject("Collider").AddComponent<BoxCollider2D>();
                collider.enabled = false;
                collider.transform.SetParent(currentLine.transform, false);
                collider.transform.localPosition = (v + previousPoint) * 0.5f;
                collider.size = new Vector2(Mathf.Max(lineRenderer.startWidth, l), lineRenderer.startWidth);
                var angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
                collider.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                currentColliders.Add(collider);
                currentLength += l;
                inkUsed += l;
            }
            else
            {
                invalidLineRenderer.positionCount = 2;
                invalidLineRenderer.SetPosition(0, previousPoint);
                invalidLineRenderer.SetPosition(1, v);
            }
        }

        /// <summary>
        /// Does nothing if hints are already shown, and hides any running guide hint first. Levels
        /// below 10, or a call with showAd false, show hints at no cost. Otherwise a free hint is
        /// used if available, then coins. If neither is available, a rewarded ad is played; one of
        /// its callbacks shows the hints, and the other shows a toast.
        /// </summary>
        public void Hint(bool showAd = true)
        {
            SoundManger.Instance.PlaySound("Button");
            if (isHintShown)
            {
                return;
            }

            if (HintGuideManager.Instance.isShowGuideHint)
            {
                HintGuideManager.Instance.HideGuideHint();
            }
            if (HintGuideManager.Instance.isShakeHint)
            {
                HintGuideManager.Instance.StopShakeHint();
            }
            if (HintGuideManager.Instance.isMoveHint)
            {
                HintGuideManager.Instance.HideMoveHint();
            }
            var limitlevel = 10;
            if (LevelData.Instance.currentLevel < limitlevel)
            {
                ShowHint();
            }
            else if (!showAd)
            {
                ShowHint();
            }
            else
            {
                TJGsa.Event(new TJGsa.Param
                {
                    id = "hint",
                    dic =
                    {
                        ["levelNum"] = LevelData.Instance.currentLevel.ToString()
                    },
                });

                // Because of the order of these checks, a free hint is used before coins.
                if (HintGuideManager.Instance.CanUseHint())
                {
                    TJGsa.Event(new TJGsa.Param
                    {
                        id = "hint_success",
                        dic =
                    {
                        ["levelNum"] = LevelData.Instance.currentLevel.ToString()
                    },
                    });
                    LevelUIManager.Instance.ShowHintCD();
                    ShowHint();
                    HintGuideManager.Instance.UseHintForHint();
                }
                else if (HintGuideManager.Instance.CanUseCoin())
                {
                    TJGsa.Event(new TJGsa.Param
                    {
                        id = "hint_success",
                        dic =
                    {
                        ["levelNum"] = LevelData.Instance.currentLevel.ToString()
                    },
                    });
                    LevelUIManager.Instance.ShowHintCD();
                    ShowHint();
                    HintGuideManager.Instance.UseCoinForHint();
                    return;
                }
                else
                {

                    var p = new TJAds.Param();
                    p.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
                    {
                        TJSDKBase.Instance.AnalyzeEvent("hint_success", LevelData.Instance.GetLevelDic());
                        LevelUIManager.Instance.ShowHintCD();
                        ShowHint();
                    });
                    p.cbi.Add(TJ.DevKit.EventType.没有广告, () =>
                    {
                        TJSDKBase.Instance.ShowToast("广告播放失败");
                    });
                    TJAds.ShowReward(p);

                }
            }
        }

        /// <summary>
        /// Spawns one Hint per level hint, placed and rotated from its data, then marks hints as
        /// shown. It refuses while hints are already shown or a tutorial runs.
        /// </summary>
        void ShowHint()
        {
            if (LevelData.Instance.GetHint() != null && LevelData.Instance.GetHint().Length > 0 && !IsHintShown &&
                !IsTutorial)
            {
                for (int i = 0; i < LevelData.Instance.GetHint().Length; i++)
                {
                    var hintData = LevelData.Instance.GetHint()[i];
                    var hint = Instantiate(hintPrefab);
                    hint.gameObject.SetActive(true);
                    hint.transform.position = hintData.position;
                    hint.transform.rotation = Quaternion.AngleAxis(hintData.rotation, Vector3.forward);
                    hint.SetData(hintData.points);
                    hints.Add(hint);
                }

                isHintShown = true;
                
            }
        }

        /// <summary>
        /// Replays the pencil along the tutorial path whenever no stroke is in progress and no
        /// pencil tween is running. It fades in over 0.2 seconds, traces for 1.25 seconds, then
        /// fades out, so the demonstration loops until the tutorial ends.
        /// </summary>
        void UpdateTutorial()
        {
            if (isTutorial && tutorialPath != null && SceneSingleton<DrawController>.Instance.CurrentLine == null &&
                !DOTween.IsTweening(pencil.transform) && !DOTween.IsTweening(pencil))
            {
                pencil.DOColor(Color.white, 0.2f);
                pencil.transform.localPosition = tutorialPath[0];
                pencil.transform.DOLocalPath(tutorialPath, 1.25f).SetEase(Ease.InOutQuad).OnComplete(() =>
                {
                    pencil.DOColor(new Color(1, 1, 1, 0), 0.2f);
                });
            }
        }

        public void RefillInk()
        {
            inkUsed = 0;
        }

        /// <summary>
        /// Draws the latest stroke bounds in the editor.
        /// </summary>
        void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireCube(linesBounds.center, linesBounds.size);
        }

        
    }
}
