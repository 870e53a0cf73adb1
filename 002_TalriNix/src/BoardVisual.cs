/*
 * Draws a coloured overlay of board regions and turns presses on the board into region
 * double-clicks and single-finger camera panning. Start builds a blend material and a render
 * texture bound to the renderer's _OverlayTex slot. AddRegionToOverlay, RemoveRegionFromOverlay
 * and ClearOverlay edit a region-to-colour map and set a dirty flag. LateUpdate repaints the
 * texture with GL quads when that flag is set or the scenario has regions to pulse. Region IDs are
 * read from SelectionTexture's alpha at the hit UV, and regaining focus rebuilds the render
 * texture through a coroutine, which also forces a repaint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.Scenarii;
using UnityEngine;

public class BoardVisual : VisualBase
{
	private const float _REGION_CLICKED_DOUBLECLICK_DELAY = 0.3f;
	private const float CLICK_DELAY = 0.3f;
    public delegate void BoardVisualHandler(int regionID);

    public Texture2D SelectionTexture;
    public Shader	 BlendingShader;
    public Color 	 PulseColor;

	private Material _blendMaterial;
    private Dictionary<int,Color> _regionsToDraw = new Dictionary<int, Color>();
    /// <summary>
    /// Starts true so the first LateUpdate paints the overlay; it is set by any change to the drawn
    /// regions or to the pulsing set and cleared after each repaint.
    /// </summary>
    private bool _overlayDirty = true;
    /// <summary>
    /// Holds the scenario's regions-of-interest collection by reference; while it is non-null the
    /// overlay is repainted every frame so the pulse animates.
    /// </summary>
    private ICollection<int> _regionsToPulse;
    private RenderTexture _overlayTexture;
    private float _regionClickedTimer;
    private bool _enableLMBNavigation = true;
    //allow camera controller access...
    public bool EnableLMBNavigation { get { return _enableLMBNavigation; } set { _enableLMBNavigation = value; } }

    void Start() {
        gui_manager_ = GameObject.Find("GUIManager").GetComponent<GUIManager>();
        custom_cursor_ = FindObjectOfType(typeof(CustomCursor)) as CustomCursor;
        board_camera_controller_ = FindObjectOfType(typeof(BoardCameraController)) as BoardCameraController;
        _wasFullScreen = Screen.fullScreen;
        _blendMaterial = new Material(BlendingShader);
        createOverlayTexture();
        last_click_time_ = Time.realtimeSinceStartup;
    }

    void OnApplicationQuit()
    {
        // must release RenderTexture
        renderer.material.SetTexture("_OverlayTex", null);
    }

    void OnMouseDown()
    {
        //if the init board is not finish yet, do nothing
        if (gui_manager_.IsTouchLocked)
            return;

		if (!CanInteract)
			return;

        if (Input.touches.Length == 2)
        {
            return;
        }

        Collider c = GetComponent<Collider>();
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();
        if (c.Raycast(ray, out hit, Mathf.Infinity))
        {
            int region = GetRegionAt(hit.textureCoord.x, hit.textureCoord.y);
            // Region 0 means no region under the pointer, or a UV outside 0–1, so such presses are
            // ignored.
            if (region != 0)
            {
                if (region_pressed_) return;

                region_pressed_ = true;
                // Example: presses at 10.00 s and 10.20 s give 0.20 < 0.3, so the second invokes
                // RegionClicked; presses at 10.00 s and 10.50 s only move the reference to 10.50.
                // The reference is not moved when the event fires, so a further press at 10.25 s
                // fires again.
                if (Time.realtimeSinceStartup - last_click_time_ < _REGION_CLICKED_DOUBLECLICK_DELAY) {
                    RegionClicked.Invoke(region);
                } else{
                    last_click_time_ = Time.realtimeSinceStartup;
                }

            }
        }
    }

    void OnMouseUp()
    {
        // While touch is locked the release is ignored and region_pressed_ keeps its value, so
        // presses stay blocked until a release arrives with touch unlocked.
        if (gui_manager_.IsTouchLocked)
            return;
        region_pressed_ = false;
    }

    public event BoardVisualHandler RegionClicked;

    void OnApplicationFocus(bool focus) {
        PRIREREN.Logger.Log("OnApplicationFocus " + focus);
        if (focus) {
            if (!_creatingOverlay)
                StartCoroutine(coCreateOverlayTexture());
        }
    }

    IEnumerator coCreateOverlayTexture() {
        if (!_creatingOverlay) {
            PRIREREN.Logger.Log("coCreateOverlayTexture");
            _creatingOverlay = true;
            // Waits five end-of-frame points before recreating the texture, then holds the flag
            // one more frame so overlapping focus events start no second rebuild.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            createOverlayTexture();
            yield return new WaitForEndOfFrame();
            _creatingOverlay = false;
        }
    }

    void createOverlayTexture() {
        PRIREREN.Logger.Log("createOverlayTexture");
        PRIREREN.Logger.Log("overlayTexture was " + _overlayTexture);
        if (_overlayTexture != null) {
            _overlayTexture.Release();
            Destroy(_overlayTexture);
        }
        if (QualitySettings.currentLevel == QualityLevel.Fantastic)
            _overlayTexture = new RenderTexture(1024, 1024, 0);
        else
            _overlayTexture = new RenderTexture(1024, 1024, 0);
        
        PRIREREN.Logger.Log("overlayTexture is " + _overlayTexture);
        _overlayTexture.format = RenderTextureFormat.ARGB4444;
        _overlayTexture.isPowerOfTwo = true;
        _overlayTexture.filterMode = FilterMode.Point;

        renderer.material.SetTexture("_OverlayTex", _overlayTexture);

        // force re-draw
        _overlayDirty = true;
    }

    /// <summary>
    /// Leaves the overlay as the active render target so drawRegion's GL calls land in it;
    /// LateUpdate sets the target back to null after drawing.
    /// </summary>
    void clearOverlayTexture() {
        RenderTexture.active = _overlayTexture;
        GL.Clear(true, true, Color.clear);
    }

    private CustomCursor custom_cursor_;
    private BoardCameraController board_camera_controller_;
    private GUIManager gui_manager_;
    private float region_timer_;
    private float timer_delay_;
    private bool region_pressed_;
    private bool _wasFullScreen;
    private bool _creatingOverlay;
    private bool _rmbDown;
    private Vector3 _rmbDownWorldPos;
    private bool skip_after_zoom_;
    private float last_click_time_ = 100.0f;

	void LateUpdate()
    {
        // While two touches are down, and afterwards until every touch is lifted, LateUpdate
        // returns before both panning and overlay repainting.
        if (Input.touches.Length == 2)
        {
            skip_after_zoom_ = true;
            return;
        }
        else
        {
            if (skip_after_zoom_)
            {
                if (Input.touches.Length == 0)
                    skip_after_zoom_ = false;
                return;
            }
        }
        if (!Input.GetMouseButton(0))
        {
            if (_rmbDown)
            {
                _rmbDown = false;
                custom_cursor_.SetIndex(0);
            }
        }
        if (CanInteract 
            && _enableLMBNavigation 
            && !gui_manager_.IsTouchLocked 
            && Input.touches.Length == 1 
            && Input.GetMouseButton(0))
        {
            Collider c = GetComponent<Collider>();
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();
            if (c.Raycast(ray, out hit, Mathf.Infinity))
            {
                Vector3 wp = Point2WorldCoordinates(Texture2PointCoordinates(hit.textureCoord));
                if (!_rmbDown)
                {
                    _rmbDown = true;
                    _rmbDownWorldPos = wp;
                    custom_cursor_.SetIndex(1);
                }
                // Keeps the anchored world point under the finger. Example: anchor (2,0,3), finger
                // now over (1,0,3), look-at (0,0,0): the target becomes (1,0,0).
                Vector3 from_wp = board_camera_controller_.RealLookAt + (_rmbDownWorldPos - wp);
                board_camera_controller_.FastLookAt(from_wp);
                // If the controller did not reach the requested point, the anchor is dropped and
                // the next frame re-anchors at the finger's current position.
                if (board_camera_controller_.RealLookAt != from_wp)
                {
                    _rmbDown = false;
                }
            }
        }
        if (ScenariiManager.Instance.Scenario != null)
        {
            ICollection<int> regionsOfInterest = ScenariiManager.Instance.Scenario.GetRegionsOfInterest();
            // Compared by reference, so only a different collection instance marks the overlay
            // dirty; changes inside the same instance show through the per-frame repaint.
            if (regionsOfInterest != _regionsToPulse)
            {
                _regionsToPulse = regionsOfInterest;
                _overlayDirty = true;
            }
        }

        // Repaints from scratch: steady regions first, skipping pulsing ones so they are not drawn
        // twice, then the pulsing ones on top.
        if (_overlayDirty || _regionsToPulse != null) {
            clearOverlayTexture();

            foreach (KeyValuePair<int, Color> kvp in _regionsToDraw) {
                if (_regionsToPulse == null || !_regionsToPulse.Contains(kvp.Key))
                    drawRegion(kvp.Key, kvp.Value);
            }

            _overlayDirty = false;

            if (_regionsToPulse != null) {
                foreach (int regionID in _regionsToPulse) {
                    // Alpha swings between 0 and 2/3 with a period of about 1.26 s: sin = 1 gives
                    // 0.667, sin = 0 gives 0.333, sin = -1 gives 0.
                    float alpha = (1.0f + Mathf.Sin(Time.time * 5.0f)) / 3.0f;
                    Color c = new Color(PulseColor.r, PulseColor.g, PulseColor.b, alpha);
                    drawRegion(regionID, c);
                }
            }

			RenderTexture.active = null;
        }
    }

    /// <summary>
    /// Maps a map point onto the XZ plane at y = 0. With scale 1: x = 0 gives -5, x = 1024 gives 0,
    /// x = 2048 gives 5; y = 0 gives 5 and y = 1583 gives -5.
    /// </summary>
    public Vector3 Point2WorldCoordinates(MapInfo.Point2D p) {
        return new Vector3(
            (0.5f - p.x / 2048.0f) * -10.0f * transform.localScale.x,
            0.0f,
            (-0.5f + p.y / 1583.0f) * -10.0f * transform.localScale.z);
    }

    /// <summary>
    /// Flips the vertical axis so v = 1 is row 0. Example: a 100x80 texture and UV (0.25, 0.75)
    /// give (25, 20).
    /// </summary>
    public MapInfo.Point2D Texture2PointCoordinates(Vector2 v) {
        MapInfo.Point2D pt = new MapInfo.Point2D();
        pt.x = v.x * SelectionTexture.width;
        pt.y = (1.0f - v.y) * SelectionTexture.height;

        return pt;
    }

    public Vector3 GetAnchorWorldPosition<T>(int regionID) {
		MapInfo.Point2D p = MapInfo.Instance.GetAnchor<T>(regionID);
        return Point2WorldCoordinates(p);
    }

    public int GetRegionAt(float x, float y) {
        if (x < 0.0f || x > 1.0f || y < 0.0f || y > 1.0f)
            return 0;
        
        int selection_x = Mathf.FloorToInt(x * SelectionTexture.width);
        int selection_y = Mathf.FloorToInt(y * SelectionTexture.height);

        // The ID is the alpha byte: alpha 0.2 reads as round(51.0) = 51. GetPixel uses the same
        // bottom-left origin as the UV, so y is not flipped here; it needs SelectionTexture to be
        // readable.
        int regionID = Mathf.RoundToInt(SelectionTexture.GetPixel(selection_x, selection_y).a * 255.0f);

        return regionID;
    }

    public void AddRegionToOverlay(int regionID, Color color) {
        Color c;
        // Only a new region or a changed colour marks the overlay dirty, so repeating the same
        // call every frame causes no repaint.
        if (!_regionsToDraw.TryGetValue(regionID, out c) || color != c) {
            _regionsToDraw[regionID] = color;
            _overlayDirty = true;
        }
    }

    public void RemoveRegionFromOverlay(int regionID) {
        _regionsToDraw.Remove(regionID);
        _overlayDirty = true;
    }

    public void ClearOverlay() {
        _overlayDirty = _regionsToDraw.Count != 0;
        _regionsToDraw.Clear();
    }

    /// <summary>
    /// Draws one region's mask texture, tinted through the blend material, as a quad over the
    /// region's rectangle on whatever render target is active; LateUpdate makes that the overlay
    /// first.
    /// </summary>
    void drawRegion(int regionID, Color color) {
        string textureName = MapInfo.Instance.GetTextureName(regionID);
        Texture texture = Resources.Load(textureName) as Texture;

        _blendMaterial.mainTexture = texture;
        _blendMaterial.SetColor("_Color", color);

        MapInfo.Rect2D rect = MapInfo.Instance.GetTextureRect(regionID);
        MapInfo.Point2D topLeft = rect.topLeft;
        topLeft.x = topLeft.x;
        topLeft.y = topLeft.y;
        topLeft.x /= 2048.0f;
        topLeft.y /= 1583.0f;
        topLeft.y = 1.0f - topLeft.y; // convert to our texture's space, grumbl

        MapInfo.Point2D bottomRight = rect.bottomRight;
        // The corner is moved one right and one down in y value before normalising. Example:
        // (2047, 1582) becomes (2048, 1581), giving x 1.0 and y 1 - 1581/1583 ≈ 0.0013.
        bottomRight.x++;
        bottomRight.y--;
        bottomRight.x /= 2048.0f;
        bottomRight.y /= 1583.0f;
        bottomRight.y = 1.0f - bottomRight.y; // convert to our texture's space, grumbl

        _blendMaterial.SetPass(0);
        GL.PushMatrix();
        GL.LoadOrtho();
        GL.Begin(GL.QUADS);
        const float s = 0.0f, t = 1.0f, u = 1.0f, v = 0.0f;
        GL.TexCoord2(s, u);
        GL.Color(color);
        GL.Vertex(new Vector3(topLeft.x, topLeft.y));
        GL.TexCoord2(t, u);
        GL.Vertex(new Vector3(bottomRight.x, topLeft.y));
        GL.TexCoord2(t, v);
        GL.Vertex(new Vector3(bottomRight.x, bottomRight.y));
        GL.TexCoord2(s, v);
        GL.Vertex(new Vector3(topLeft.x, bottomRight.y));
        GL.End();
        GL.PopMatrix();
    }
}
