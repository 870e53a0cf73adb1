/*
 * Lets the player press, drag and drop a unit marker across the board collider. OnMouseDown raises
 * Clicked and records the grab offset. OnMouseDrag sets Moving, after which Update follows the
 * single touch along the board while Dragging permits. OnMouseUp raycasts again and calls Dropped,
 * whose result decides whether moving continues. The static _movingUnit lets one visual move at a
 * time and forwards releases landing on other visuals to it.
 */
using System.Collections.Generic;
using UnityEngine;
using PRIREREN;

public class UnitVisual : VisualBase
{
    #region Constants

    #endregion

    #region Types

    /// <summary>
    /// Records the region a drag started from; the subclasses add a recruited unit, a recruited
    /// general, or the sub-units to split off.
    /// </summary>
    public class DropData
    {
        private int _sourceRegion;

        public DropData(int sourceRegion)
        {
            _sourceRegion = sourceRegion;
        }

        public int SourceRegion
        {
            get { return _sourceRegion; }
        }
    }

    public class RecruitDropData : DropData
    {
        private Unit _recruitedUnit;

        public RecruitDropData(int recruitRegion, Unit recruitedUnit)
            : base(recruitRegion)
        {
            _recruitedUnit = recruitedUnit;
        }

        public Unit RecruitedUnit
        {
            get { return _recruitedUnit; }
        }
    }

    public class VDLMDropData : DropData
    {
        private Army _recruitedGeneral;

        public VDLMDropData(int VDLMRegion, Army recruitedGeneral)
            : base(VDLMRegion)
        {
            _recruitedGeneral = recruitedGeneral;
        }

        public Army RecruitedGeneral
        {
            get { return _recruitedGeneral; }
        }
    }

    public class SplitDropData : DropData
    {
        private Unit _parentUnit;
        private List<SubUnit> _subUnitsToSplit;

        public SplitDropData(int sourceRegion, Unit parentUnit, List<SubUnit> subUnitsToSplit)
            : base(sourceRegion)
        {
            _parentUnit = parentUnit;
            _subUnitsToSplit = subUnitsToSplit;
        }

        public Unit ParentUnit
        {
            get { return _parentUnit; }
        }

        public List<SubUnit> SubUnitsToSplit
        {
            get { return _subUnitsToSplit; }
        }
    }

    public class DebugDropData : DropData
    {
        public DebugDropData(int sourceRegion)
            : base(sourceRegion)
        {
        }
    }


    public delegate bool UnitVisualDropHandler(UnitVisual visual, bool hasHit, Vector2 uv);
    public delegate bool UnitVisualDragHandler(UnitVisual visual, Vector2 uv);
    public delegate void UnitVisualRecentringHandler(Unit unit, bool selectUnit);
    public delegate void UnitVisualSelectionHandler(UnitVisual sender);

    #endregion

    #region Instance Variables

    /// <summary>
    /// Shared by all instances and taken from the first BoardVisual found during the first Awake.
    /// </summary>
    private static Collider _dragConstraint;

    /// <summary>
    /// Offset from the pressed point to the marker, added to later ray origins so the marker keeps
    /// its position relative to the finger.
    /// </summary>
    private Vector3 _hitOffset;
    private Unit _unit;
    private DropData _currentDropData;
    private BoardGameManager _boardGameManager;
    private float _lastClickTime;
    private bool _moving;
    private static UnitVisual _movingUnit;
    private GUIManager gui_manager_;

    #endregion

    #region Events

    public event UnitVisualDragHandler Dragging;
    public event UnitVisualDropHandler Dropped;
    public event UnitVisualSelectionHandler Clicked;
    public event UnitVisualRecentringHandler DoubleClicked;

    #endregion

    #region Properties

    public Unit Unit
    {
        get { return _unit; }
        set { _unit = value; }
    }

    public bool Moving
    {
        get { return _moving; }
        set 
        { 
            _moving = value;
            // Setting true claims the static slot; setting false clears it whichever visual held
            // it.
            _movingUnit = _moving ? this : null;
        }
    }
    public DropData CurrentDropData
    {
        get { return _currentDropData; }
        set { _currentDropData = value; }
    }

    #endregion


    void Awake()
    {
        _boardGameManager = FindObjectOfType(typeof(BoardGameManager)) as BoardGameManager;
        if (_dragConstraint == null)
        {
            BoardVisual board = FindObjectOfType(typeof(BoardVisual)) as BoardVisual;
            _dragConstraint = board.collider;
        }
    }

    void Start()
    {
        gui_manager_ = GameObject.Find( "GUIManager" ).GetComponent<GUIManager>();
    }

    void OnMouseDown()
    {
        if (gui_manager_.IsTouchLocked) return;
        if (_boardGameManager.IsDragging()) return;
        // Awake does not enable interaction, so a unit ignores presses until something sets
        // InteractionEnabled.
        if (!CanInteract) return;
		if (_moving) return;
		
        float time = Time.time;

        if (Clicked != null) Clicked(this);
        _lastClickTime = time;

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();
        // On a miss, _hitOffset keeps the value from the previous press.
        if(collider.Raycast(ray, out hit, float.PositiveInfinity))
        {
            _hitOffset = transform.position - hit.point;
        }
     }

     public void DoMouseUp()
     {
        OnMouseUp();
     }

     float timer_ = 0.0f;
     float timer_start_time_ = 0.0f;

     /// <summary>
     /// Ignores releases for one second of real time, so Time.timeScale has no effect; the
     /// countdown advances only inside OnMouseUp.
     /// </summary>
     public void lockTouchForSec()
     {
        timer_start_time_ = Time.realtimeSinceStartup;
        timer_ = 1.0f;
     }

    void OnMouseUp()
    {
        if( timer_ > 0.0f )
        {
            // Subtracts the real time elapsed since the previous check; a release is ignored only
            // while time remains on the lock.
            timer_ -= Time.realtimeSinceStartup - timer_start_time_;
            timer_start_time_ = Time.realtimeSinceStartup;
            if( timer_ > 0.0f ) return;
        }
		
        if (gui_manager_.IsTouchLocked) return;

        // A release landing on another visual is passed to the moving one, so the drag still
        // completes.
        if( _movingUnit != null && _movingUnit != this )
        {
            _movingUnit.DoMouseUp();
            return;
        }
        _movingUnit = null;


        if (!Moving) return;

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        ray.origin += _hitOffset;
        RaycastHit hit = new RaycastHit();
        bool hasHit = _dragConstraint.Raycast(ray, out hit, float.PositiveInfinity);

        if (Dropped != null)
        {
            // A true result ends moving and false keeps the marker following. With several
            // subscribers, only the last handler's return value counts.
            Moving = !Dropped(this, hasHit, hit.textureCoord);
        }
        else
            Moving = false;
    }

    void OnMouseDrag()
    {
        if (gui_manager_.IsTouchLocked) return;
        // A drag starts only with exactly one touch.
        if (Input.touches.Length != 1 || gui_manager_.IsTouchLocked) return;
        if (_movingUnit != null) return;
        if (!Moving && _boardGameManager.IsDragging()) return;
        // A unit without movement points cannot start moving; a null Unit skips this check.
        if( Unit != null ) if (Unit.MovementPoints <= 0) return;       // When a unit hasn't movement point left, allow to show the move just do not allow to move
        if (!CanInteract) return;

        Moving = true;
    }

    void Update()
    {
        if (Input.touches.Length == 1 && _moving)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            ray.origin += _hitOffset;
            RaycastHit hit = new RaycastHit();

            if (_dragConstraint.Raycast(ray, out hit, float.PositiveInfinity))
            {
                if (Dragging == null || Dragging(this, hit.textureCoord))
                {
                    // Lifts the marker 0.05 above the board; a false result from Dragging leaves
                    // it in place that frame.
                    transform.position = hit.point + 0.05f * Vector3.up;
                }
            }
        }
    }

    public void AbortVisualMoving()
    {
        // Interaction is re-enabled even when the visual is not moving.
        InteractionEnabled = true;

        if (!_moving) return;       
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);         // No snap, no action, whatsoever
        ray.origin += _hitOffset;

        RaycastHit hit = new RaycastHit();
        // Reports no hit; hit is never filled by a raycast.
        if (Dropped != null)
        {
            Moving = !Dropped(this, false, hit.textureCoord);
        }
        else
            Moving = false;
    }
}
