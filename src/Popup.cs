/*
 * Base behaviour for modal popups shown in front of the UI camera. Show pauses the game by setting
 * Time.timeScale to 0, turns off the BoxButtonListener, starts a grow-in scale animation and
 * places a shared gradient backdrop mesh, the toner, just behind the popup. Hide only sets the
 * scale target to zero. Update's spring animation then calls HideEnd once the scale drops below
 * 0.001. HideEnd undoes the pause and input blocking when the last open popup closes, destroys the
 * popup object and passes resultType and resultInfo to the callback. Static fields hold the time
 * scale and listener state from before any popup opened, plus a count of open popups, so stacked
 * popups restore that state only once.
 */
using UnityEngine;

public class Popup : MonoBehaviour
{
    /// <summary>
    /// Generator that SetText uses to create the message TextRenderer the first time text is set.
    /// </summary>
    [SerializeField] protected TextGenerator prefabTextGen = null;

    /// <summary>
    /// Parent transform for the message text; while it is null, SetText logs a warning and does
    /// nothing.
    /// </summary>
    [SerializeField] protected Transform textParent = null;

    #region Text settings
    [SerializeField] protected Color textColor = Color.gray;
    /// <summary>
    /// Upper limit on the fitted text scale, so short messages are not enlarged to fill
    /// textBoundSize.
    /// </summary>
    [SerializeField] protected float maxTextScale = 0.01f;
    #endregion

    #region Geometry
    /// <summary>
    /// Half-extents of the clickable area used by PointInPopup; (1,1) covers a 2x2 world-unit
    /// square around the popup position shifted by boundOffset.
    /// </summary>
    [SerializeField] protected Vector2 boundSize = Vector2.one;
    [SerializeField] protected Vector2 boundOffset = Vector2.zero;

    [SerializeField] protected Vector2 textCenter = Vector2.zero;
    /// <summary>
    /// Box that SetText fits the message into, compared against the text renderer's bounds.
    /// </summary>
    [SerializeField] protected Vector2 textBoundSize = Vector2.one;
    #endregion

    #region Background color
    /// <summary>
    /// Vertex colours of the backdrop: the top colour goes on the two upper vertices and the bottom
    /// colour on the two lower ones, giving a vertical gradient.
    /// </summary>
    [SerializeField] protected Color tonerTopColor = new Color(0.0f, 0.0f, 0.0f, 0.5f);
    [SerializeField] protected Color tonerBottomColor = new Color(0.0f, 0.0f, 0.0f, 0.5f);
    #endregion

    protected TextRenderer textMessage = null;


    #region Gameplay variables
    // Shared by all popups: the state from before the first popup was shown.
    private static float storedTimeScale = 1.0f;
    /// <summary>
    /// Holds either the listener GameObject's active flag or the listener component's enabled flag,
    /// depending on whether the listener sits on the UI camera object; HideEnd writes the value
    /// back to the same flag.
    /// </summary>
    private static bool storedBoxButtonListenerState = true;

    /// <summary>
    /// Assigned by PopupManager in Show; stays -1 until then and is passed to the callback in
    /// HideEnd.
    /// </summary>
    private int id = -1;
    protected int Id { get { return id; } }

    /// <summary>
    /// True from a successful Show until Hide; it guards both methods against repeat calls.
    /// </summary>
    private bool showed = false;

    private PopupManager.OnClick callback = null;
    protected PopupManager.OnClick Callback { get { return callback; } }
    protected bool Showed { get { return showed; } }
    #endregion
    
    public void SetCallback(PopupManager.OnClick onClick)
    {
        callback = onClick;
    }

    #region Animation effect
    /// <summary>
    /// Spring animation state: Update pulls currentScale toward targetScale; Show animates from 0
    /// to 1 and Hide sets the target to 0.
    /// </summary>
    private float targetScale = 1.0f;
    private float currentScale = 1.0f;

    protected Camera uiCamera = null;

    private float scaleVelocity = 0.0f;
    #endregion
    
    /// <summary>
    /// Subclasses set these before asking for a hide, and HideEnd hands them to the callback;
    /// ESCAPE is reported when nothing else was set.
    /// </summary>
    protected PopupManager.ClickType resultType = PopupManager.ClickType.ESCAPE;
    protected string resultInfo = string.Empty;

    #region Toner
    /// <summary>
    /// One backdrop object and mesh shared by all popups; they are built on the first Show and only
    /// reactivated afterwards, while tonerShowCounter counts the popups currently open.
    /// </summary>
    private static GameObject tonerGo = null;
    private static Mesh tonerMesh;
    private static int tonerShowCounter = 0;
    #endregion

    public virtual bool Show()
    {
        // A second Show on an open popup is refused, so the counter and stored state are not
        // pushed twice.
        if (showed)
        {
            return false;
        }

        //search and set ui camera
        GameObject uiCameraGo = GameObject.FindGameObjectWithTag("UI_Camera");
        // Without a camera tagged UI_Camera the popup destroys itself and Show returns false.
        uiCamera = uiCameraGo ? uiCameraGo.camera : null;
        if (uiCamera == null)
        {
            Debug.LogWarning("Popups can't work without UI camera");
            UnityEngine.Object.Destroy(gameObject);
            return false;
        }

        id = PopupManager.GetPopupId(this);

        showed = true;

        //store time scale
        if (tonerShowCounter == 0)
        {
            // Only the first open popup records the time scale; a later popup would otherwise
            // record the paused value 0.
            storedTimeScale = Time.timeScale;
        }
        Time.timeScale = 0.0f;

        //store some box button listener state
        if (BoxButtonListener.GetInstance().gameObject != uiCamera.gameObject)
        {
            // When the listener lives on another object, that whole GameObject is deactivated;
            // when it shares the UI camera's object, only the component is disabled, because
            // deactivating that object would also switch off the camera.
            if (tonerShowCounter == 0)
            {
                storedBoxButtonListenerState = BoxButtonListener.GetInstance().gameObject.active;
            }
            BoxButtonListener.GetInstance().gameObject.active = false;
        }
        else
        {
            if (tonerShowCounter == 0)
            {
                storedBoxButtonListenerState = BoxButtonListener.GetInstance().enabled;
            }
            BoxButtonListener.GetInstance().enabled = false;
        }

        //start scale animation
        currentScale = 0.0f;
        // Starting from scale 0 makes Update grow the popup in.
        targetScale = 1.0f;

        //set position to front of the camera
        Vector3 pos = uiCamera.transform.position;
        transform.position = pos + new Vector3(0.0f, 0.0f, 5.0f);
        

        #region Toner
        // The backdrop mesh is built once, sized from the camera's orthographic half-height and
        // aspect so it fills the view; for example, orthographicSize 5 and aspect 1.6 give corners
        // at (±8, ±5). Later calls only refresh the colours, so the current popup's toner colours
        // apply.
        if (tonerMesh == null)
        {
            tonerMesh = new Mesh();
            Vector3 size = new Vector3(uiCamera.orthographicSize * uiCamera.aspect, uiCamera.orthographicSize);
            float offset = 0.5f;
            tonerMesh.vertices = new Vector3[4]
            {
                new Vector3(-size.x,-size.y), new Vector3(size.x, -size.y),
                new Vector3(size.x, size.y), new Vector3(-size.x, size.y)
            };
            // Vertices run bottom-left, bottom-right, top-right, top-left, so triangles 0-1-2 and
            // 2-3-0 split the quad along its diagonal.
            tonerMesh.triangles = new int[2 * 3]
            {
                0, 1, 2,
                2, 3, 0
            };
            tonerMesh.colors = new Color[4]
            {
                tonerBottomColor, tonerBottomColor,
                tonerTopColor, tonerTopColor
            };
            // The bounds must match the hand-set vertices, because Unity uses them for culling.
            tonerMesh.RecalculateBounds();
        }
        else
        {
            tonerMesh.colors = new Color[4]
            {
                tonerBottomColor, tonerBottomColor,
                tonerTopColor, tonerTopColor
            };
        }

        if (tonerGo == null)
        {
            tonerGo = new GameObject("popupToner", typeof(MeshFilter), typeof(MeshRenderer));
            tonerGo.GetComponent<MeshFilter>().mesh = tonerMesh;

            MeshRenderer meshRenderer = tonerGo.GetComponent<MeshRenderer>();
            meshRenderer.castShadows = meshRenderer.receiveShadows = false;
            // The material is created once together with the shared backdrop object and found by
            // shader name.
            meshRenderer.sharedMaterial = new Material(Shader.Find("Custom/PopupToner"));

            //set layer
            tonerGo.layer = gameObject.layer;

            // The shared backdrop survives scene loads, matching its static reference.
            DontDestroyOnLoad(tonerGo);
        }
        else
        {
            tonerGo.gameObject.SetActiveRecursively(true);
        }

        // Placed half a unit further from the camera along z than the popup, so the popup stays in
        // front of it.
        tonerGo.transform.position = transform.position + new Vector3(0.0f, 0.0f, 0.5f);

        tonerShowCounter++;

        #endregion
        return true;
    }
    
    public virtual void Hide()
    {
        if (!showed)
        {
            return;
        }

        showed = false;
        // Nothing is destroyed here: Hide only starts the shrink, and Update calls HideEnd when
        // the scale is near zero.
        targetScale = 0.0f;
    }
    public virtual void HideEnd()
    {
        // Only the last open popup restores the pause and listener state; with two stacked popups,
        // the first one to close leaves the game paused.
        if (tonerShowCounter <= 1)
        {
            //restore time scale
            Time.timeScale = storedTimeScale;

            //restore some box button state
            if (BoxButtonListener.GetInstance().gameObject != uiCamera.gameObject)
            {
                BoxButtonListener.GetInstance().gameObject.active = storedBoxButtonListenerState;
            }
            else
            {
                BoxButtonListener.GetInstance().enabled = storedBoxButtonListenerState;
            }
        }

        #region Toner
        tonerShowCounter--;

        // Once no popup is open, the backdrop is hidden and the counter is clamped back to 0.
        if (tonerGo && tonerShowCounter < 1)
        {
            tonerGo.gameObject.SetActiveRecursively(false);
            tonerShowCounter = 0;
        }
        #endregion

        // Destroy takes effect at the end of the frame, so the callback below still runs with this
        // object intact.
        UnityEngine.Object.Destroy(this.gameObject);

        if (callback != null)
        {
            callback(id, resultType, resultInfo);
        }
    }

    public virtual void Process()
    {
        
    }

    protected void Update()
    {
        // Damped spring: each frame the velocity gains 10% of the remaining distance and keeps 80%
        // of itself. Going from 0 toward 1, the first frame gives velocity 0.08 and scale 0.08.
        // Because it steps per frame rather than by Time.deltaTime, it still animates while
        // Time.timeScale is 0.
        scaleVelocity += ((targetScale - currentScale) * 0.1f);
        scaleVelocity *= 0.8f;
        currentScale += scaleVelocity;
        transform.localScale = new Vector3(currentScale, currentScale, 1.0f);

        // Runs HideEnd once the shrink started by Hide has nearly reached zero.
        if (!showed && currentScale < 0.001f)
        {
            HideEnd();
        }
    }

    protected bool PointInPopup(Vector3 point)
    {
        // Treats boundSize as half-extents around the position shifted by boundOffset; only x and
        // y are tested, and z is ignored.
        Vector3 pos = transform.position + new Vector3(boundOffset.x, boundOffset.y);
        Vector3 size = new Vector3(Mathf.Abs(boundSize.x), Mathf.Abs(boundSize.y));

        return point.x >= (pos.x - size.x) && point.x <= (pos.x + size.x) &&
               point.y >= (pos.y - size.y) && point.y <= (pos.y + size.y);
    }

    public virtual void SetText(string text)
    {
        if(textParent == null)
        {
            Debug.LogWarning("Popup: no text parent. Cancel SetText()");
            return;
        }

        // The first call creates and parents the TextRenderer; later calls only replace its text.
        if (textMessage == null)
        {
            textMessage = null;
            TextRenderer tr = prefabTextGen.CreateTextRenderer(text, textColor,
                Vector3.zero, Vector3.zero, Vector3.one, TextAlignmentEx.Center, TextAnchor.MiddleCenter).GetComponent<TextRenderer>();

            tr.gameObject.layer = gameObject.layer;
            tr.transform.parent = textParent;
            tr.transform.localPosition = new Vector3(textCenter.x, textCenter.y, -0.1f);

            textMessage = tr;
        }
        else
        {
            textMessage.Text = text;
        }

        // Fits the text by taking the smaller of the two size ratios, which keeps the aspect
        // ratio, and then caps the result at maxTextScale. For example, a 2x1 box over 4x0.5
        // bounds gives min(2, 0.5) = 0.5, which the default cap lowers to 0.01.
        Bounds textBounds = textMessage.renderer.bounds;
        float scale = Mathf.Min(textBoundSize.y / textBounds.size.y, textBoundSize.x / textBounds.size.x);

        if (scale > maxTextScale)
        {
            scale = maxTextScale;
        }

        textMessage.transform.localScale = new Vector3(scale, scale, 1f);
    }
}
