using UnityEngine;

public class BoardCameraController : MonoBehaviour {
    public float MinDistance = 2;
    public float MaxDistance = 7;
    public float ZoomSpeed = 5f;
    public float PanSpeed = 5f;
    public float MaxTilt = 70f;
    public float MinTilt = 30f;

    public Collider FrustumLimit;

    private float _distance;
    private float _requestedDistance;
    private Vector3 _requestedLookAt = Vector3.zero;
    private Vector3 _lookAt = Vector3.zero;

    private BoardGameManager _boardGameManager;

    private float _cameraMoveDelta = 0.1f;

    public bool __waitCameraMove; // Utilisé pour le follow des objets au clic souris
    
    public delegate void CameraMovedDelegate();

    public event CameraMovedDelegate ReachedDestination;

    public Vector3 RealLookAt {
        get { return _lookAt; }
    }
    public float RealDistance {
        get { return _distance; }
    }

    public float NormalizedDistance {
        // This lies outside 0..1 while the current distance is still lerping from an unclamped
        // value.
        get { return (_distance - MinDistance) / (MaxDistance - MinDistance); } // 0 is min distance, 1 is max distance
    }
    
    /// <summary>
    /// The start distance is the midpoint. RestoreCamera may then overwrite the requested values
    /// through Restore before they are copied into the current state.
    /// </summary>
    public void Awake() {
        _requestedDistance = (MinDistance + MaxDistance) / 2;
        GameSingleton.Instance.RestoreCamera();
        _distance = _requestedDistance;
        _lookAt = _requestedLookAt;

        _boardGameManager = (BoardGameManager)FindObjectOfType(typeof(BoardGameManager));
        if (_boardGameManager == null)
            throw new System.Exception("[BoardCameraController] couldn't retrieve boardGameManager");
    }
    
    /// <summary>
    /// Returns how far to shift the look-at point so that a screen-corner ray which misses
    /// FrustumLimit lands back on the board edge. A ray that also misses the y=0 plane gives no
    /// correction.
    /// </summary>
    private Vector3 getLookAtCorrectionForFrustum(Ray ray, Vector3 borderPoint) {
        Vector3 toAddToCameraPosition = Vector3.zero;
        RaycastHit rayHit = new RaycastHit();
        if (FrustumLimit.Raycast(ray, out rayHit, Mathf.Infinity)) {
            // la camera visualise le FrustumLimit dans la direction de --ray--
        } else {
            // la camera visualise le vide dans la direction de --ray--
            Plane plane = new Plane(Vector3.up, 0);
            float ret;
            if (plane.Raycast(ray, out ret)) {
                // on récupère le vecteur de deplacement entre le point où l'on a vu le plan
                // et le bord trop visualisé
                Vector3 cameraCorrection = borderPoint - ray.GetPoint(ret);

                // si le deplacement x est dans le meme sens que x aka on a depasse du bord que l'on regardait
                // alors on le corrige
                if (cameraCorrection.x * borderPoint.x < 0) {
                    toAddToCameraPosition += new Vector3(cameraCorrection.x, 0, 0);
                }
                if (cameraCorrection.z * borderPoint.z < 0) {
                    // Only half of the z correction is applied. The tilt makes z overshoot larger,
                    // so halving it avoids oscillating across frames.
                    toAddToCameraPosition += new Vector3(0, 0, 0.5f * cameraCorrection.z);
                }
            }
        }

        return toAddToCameraPosition;
    }
    
    public void Update() {
        float deltaPan = Time.deltaTime * PanSpeed;
        float deltaZoom = Time.deltaTime * ZoomSpeed;

        // This is a frame-rate-dependent ease: each frame covers deltaTime*PanSpeed of the
        // remaining gap. Above 1 it snaps to the target.
        _lookAt = Vector3.Lerp(_lookAt, _requestedLookAt, deltaPan);

        _distance = Mathf.Lerp(_distance, _requestedDistance, deltaZoom);

        float normalized = (_distance - MinDistance) / (MaxDistance - MinDistance);
        // The tilt runs from MinTilt at the nearest zoom to MaxTilt at the farthest. For example,
        // with the defaults at normalized 0.5 the tilt is 50 degrees.
        float tilt = MaxTilt + (MinTilt - MaxTilt) * (1 - normalized);
        Vector3 backward = Vector3.RotateTowards(Vector3.back, Vector3.up, tilt * Mathf.Deg2Rad, 0);

        // The transform is placed first so that input handling below runs against this frame's
        // camera.
        transform.position = _lookAt + backward * _distance;
        transform.LookAt(_lookAt);

        float scrollWheel = 0.0f;

        // Only allow movement and zoom under the right settings
        if (_boardGameManager.PlayAuthorizations == 0 || 
            (_boardGameManager.UnlockCameraDuringAITurn
            && _boardGameManager.GetComponents<PRIRERENWindow>().Length == 0
            || _boardGameManager.FreeCamera)) {

            
            if (Input.GetKey(KeyCode.LeftArrow)){LookAt(_requestedLookAt + deltaPan * Vector3.left);}
            if (Input.GetKey(KeyCode.RightArrow)){LookAt(_requestedLookAt + deltaPan * Vector3.right);}
            if (Input.GetKey(KeyCode.UpArrow)){LookAt(_requestedLookAt + deltaPan * Vector3.forward);}
            if (Input.GetKey(KeyCode.DownArrow)){LookAt(_requestedLookAt + deltaPan * Vector3.back);}
        
            scrollWheel = Input.GetAxis("Mouse ScrollWheel");
            if (scrollWheel != 0.0f) {
                // Each scroll unit moves 5 world units. Clamping and limits are applied in
                // requestDistance.
                requestDistance(_requestedDistance - 5.0f * scrollWheel);
            }
        }

        // Only x and z are compared. The 0.1 threshold means the event fires before the lerp fully
        // settles. This throws if no handler is subscribed.
        if (__waitCameraMove
            && Mathf.Abs(_requestedLookAt.x - _lookAt.x) < _cameraMoveDelta
            && Mathf.Abs(_requestedLookAt.z - _lookAt.z) < _cameraMoveDelta) {
            __waitCameraMove = false;
            ReachedDestination();
            // All handlers are removed after firing, so each subscription is one-shot.
            foreach (System.Delegate del in ReachedDestination.GetInvocationList()) {
                ReachedDestination -= (CameraMovedDelegate)del;
            }
        }
    }
    
    private void requestDistance(float distance) {
        _requestedDistance = Mathf.Clamp(distance, MinDistance, MaxDistance);
        enforceLimits();
    }
    // percent = 0 is min distance, percent = 1 is max distance
    public void RequestDistancePercent(float percent) {
        requestDistance(MinDistance + percent * (MaxDistance - MinDistance));
    }

    // This is used for the double click thing to center on a unit.
    public void FastLookAt(Vector3 lookAt) {
        // With a free camera, double-click centring is ignored entirely.
        if (_boardGameManager.FreeCamera) {
            return ;
        }
        LookAt(lookAt);
        // Jumps the current look-at to the clamped target so there is no pan.
        _lookAt = _requestedLookAt;
    }
    
    /// <summary>
    /// Bypasses the clamp and frustum limits. The values are used as given.
    /// </summary>
    public void Restore(Vector3 lookAt, float distance) {
        _requestedLookAt = lookAt;
        _requestedDistance = distance;
    }
    
    public void LookAt(Vector3 lookAt) {
        _requestedLookAt = lookAt;
        enforceLimits();
    }

    /// <summary>
    /// Temporarily moves the real camera to the requested pose so that ScreenPointToRay works from
    /// the future view. Afterwards it restores the pose, so only _requestedLookAt changes.
    /// </summary>
    private void enforceLimits() {
        Vector3 previousPosition = transform.position;
        Quaternion previousRotation = transform.rotation;
        float normalized = (_requestedDistance - MinDistance) / (MaxDistance - MinDistance);
        Vector3 backward = Vector3.RotateTowards(Vector3.back, Vector3.up,
                    (MaxTilt + (MinTilt - MaxTilt) * (1 - normalized)) * Mathf.Deg2Rad, 0);
        transform.position = _requestedLookAt + backward * _requestedDistance;
        transform.LookAt(_requestedLookAt);

        Vector3 toAddToCameraPosition = Vector3.zero;
        // Frustum correction: on regarde les 4 points-extremums de l'ecran pour savoir
        // si ils visualisent le FrustumLimit. Si non: s'ils visualisent le vide, on corrige la camera en sorte de les mettre
        // sur le bord le plus proche.
        if (FrustumLimit != null) {
            // Each screen corner is paired with the board corner it faces, so bottom-left pairs
            // with bounds.min.
            toAddToCameraPosition += getLookAtCorrectionForFrustum(camera.ScreenPointToRay(new Vector3(0, 0)), FrustumLimit.bounds.min);
            toAddToCameraPosition += getLookAtCorrectionForFrustum(camera.ScreenPointToRay(new Vector3(camera.pixelWidth, camera.pixelHeight)), FrustumLimit.bounds.max);
            toAddToCameraPosition += getLookAtCorrectionForFrustum(camera.ScreenPointToRay(new Vector3(0, camera.pixelHeight)), new Vector3(FrustumLimit.bounds.min.x, 0, FrustumLimit.bounds.max.z));
            toAddToCameraPosition += getLookAtCorrectionForFrustum(camera.ScreenPointToRay(new Vector3(camera.pixelWidth, 0)), new Vector3(FrustumLimit.bounds.max.x, 0, FrustumLimit.bounds.min.z));
        }

        _requestedLookAt += toAddToCameraPosition;

        // Retrieve where we actually want the camera to be for next Update
        transform.position = previousPosition;
        transform.rotation = previousRotation;
    }

    void OnDisable() {
        // Saved on disable so the next Awake can call RestoreCamera with this view.
        GameSingleton.Instance.SaveCamera();
    }
}
