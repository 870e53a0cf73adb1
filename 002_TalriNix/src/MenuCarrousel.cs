/*
 * Spins a carousel of five slots around the y axis and tracks which civilization faces the front.
 * OnGUI only does hit-testing: it sets _hoveredElement to 1 for the centre, 2 for the left button
 * or 3 for the right button, and Update reads that value. Update turns drags into angular speed
 * and lets the speed decay otherwise. It maps the angle to one of five 72° sectors to set
 * _selectedCiv, steers a coasting spin to that sector's centre, and plays a sound when the front
 * sector changes. A short click on a side button runs coTurnCarrousel, which turns exactly one
 * slot.
 */
using UnityEngine;
using System;
using System.Collections;
using PRIREREN;
using Enums = PRIREREN.Enums;

public class MenuCarrousel : MonoBehaviour
{
	public GUISkin CarrouselInterface;
	public float SlowingFactor = 2.0f;
	public float CharacterClickedRotationDuration = 0.15f;
	public float GrabbingSpeedMultiplicator = 1f;
	
	/// <summary>
	/// The carousel starts at -2100°/s, so it opens with a fast spin that decays and settles on a
	/// sector.
	/// </summary>
	private float _angularSpeed = -1050.0f * 2;
	private bool _clicked;
	private bool _isGrabbing;
	private Vector2 _lastMousePosition = new Vector2();
	private Vector2 _lastClickPosition = new Vector2();
	private Vector2 _lastUnclickPosition = new Vector2();
	
	// Disables right clicks and multiple rotations at the same click
	private bool _coRotationEngaged;
	
	private Enums.CivilizationType _selectedCiv = 0;
	private Enums.CivilizationType _lastHoveredCiv;
	
	private AssetHolder _assetHolder;
	
	/// <summary>
	/// Indexed by the integer value of a CivilizationType. Update and OnDisable read it as that
	/// civilization's resting angle, and the entries are 72° apart.
	/// </summary>
	private static int[] _middleAngle = {0, 144, 72, 216, 288};
	
	public float AngularSpeed {
		get {
			// Reports 5 during a button turn, 0 while the user drags, and the internal speed
			// otherwise.
			return (_coRotationEngaged) ? 5f : ((_isGrabbing) ? 0f : _angularSpeed);
		}
	}
	public Enums.CivilizationType SelectedCiv {
		get {
			return _selectedCiv;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		_selectedCiv = Enums.CivilizationType.Rome;
		_assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
		
		if(_assetHolder == null)
		{
			throw new Exception("[MenuCarrousel] no assetHolder found");
		}
		
		_lastHoveredCiv = Enums.CivilizationType.Rome;
	}
	void OnDisable()
	{
		// When the object is disabled it stops spinning and snaps exactly to the selected
		// civilization's angle.
		_angularSpeed = 0;
		gameObject.transform.rotation = 
			Quaternion.AngleAxis(_middleAngle[(int)_selectedCiv], Vector3.up);
	}
	
	int _hoveredElement;
	
	void OnGUI()
	{	
		int height = Screen.height;
		// Lays out a 4:3 area sized from the screen height. At 1366x768 the area is 1024 wide and
		// starts at (1366-1024)/4 = 85.
		int width = height * 4 / 3;
		
		GUI.BeginGroup(new Rect((Screen.width - width) / 4, 0, width, height));
		
		int topWidth = width * 161 / 256;
		int topHeight = height * 72 / 128;
		
		
		// In multiplayer the inner group starts at 4/128 of the width instead of 14/128.
		GUI.BeginGroup(new Rect(width * ((_isInMultiplayer)? 4 : 14) / 128, 
			height * 23 / 128, topWidth, topHeight));
		
		// Reset on every call, so the value is 0 when the mouse is outside the group.
		_hoveredElement = 0;
		
		int smallRectHeight = topHeight * 10 / 16;
		int smallRectWidth = topWidth * 5 / 16;
		
		Rect leftButton = new Rect(0, (topHeight - smallRectHeight) / 2, 
			smallRectWidth, smallRectHeight);
		Rect rightButton = new Rect(topWidth - smallRectWidth, (topHeight - smallRectHeight) / 2, 
			smallRectWidth, smallRectHeight);
		
		
		// The later button checks overwrite this one, so the side buttons take precedence inside
		// the central rectangle.
		if(new Rect(0, 0, topWidth, topHeight).Contains(Event.current.mousePosition) && 
			!leftButton.Contains(Event.current.mousePosition) &&
			!rightButton.Contains(Event.current.mousePosition)) {
			_hoveredElement = 1;
		}
		if(leftButton.Contains(Event.current.mousePosition)) {
			_hoveredElement = 2;
		}
		if(rightButton.Contains(Event.current.mousePosition)) {
			_hoveredElement = 3;
		}
		
		GUI.EndGroup();
		
		GUI.EndGroup();
	}
	
	// Update is called once per frame
	void Update ()
	{
		float t = Time.deltaTime;
		// The speed is applied before this frame's input is handled, so any change made below
		// takes effect on the next frame.
		gameObject.transform.Rotate(new Vector3(0, 1, 0), _angularSpeed * t);
		
		Vector2 mousePosition = Input.mousePosition;
		
		if(Input.GetMouseButtonDown(0))
		{
			_lastClickPosition = Input.mousePosition;
			_clicked = true;
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			_lastUnclickPosition = Input.mousePosition;
			Vector2 clickDifference = _lastClickPosition - _lastUnclickPosition;
			// A press counts as a click only if the mouse moved less than 10 px between press and
			// release, and no button turn is running. The left button turns clockwise and the
			// right button counter-clockwise.
			if(clickDifference.magnitude < 10 && !_coRotationEngaged)
			{
				if(_hoveredElement == 2)
				{
					StartCoroutine(coTurnCarrousel(CharacterClickedRotationDuration, true));
				}
				if(_hoveredElement == 3)
				{
					StartCoroutine(coTurnCarrousel(CharacterClickedRotationDuration, false));
				}
			}
			
			_isGrabbing = false;
			_clicked = false;
		}
		
		// This fires whenever the button is held over any element, and the spin stops while it is
		// held. On the side buttons, grabbing starts only after the mouse has moved more than 10
		// px, so short clicks stay clicks. The centre grabs at once.
		if(((_hoveredElement == 2 || _hoveredElement == 3) && _clicked) || 
			(_hoveredElement == 1 && _clicked))
		{
			_angularSpeed = 0;
			if(((_hoveredElement == 2 || _hoveredElement == 3) && 
					(_lastClickPosition - mousePosition).magnitude > 10) || 
				_hoveredElement == 1)
			{
				if(!_coRotationEngaged)
				{
					_isGrabbing = true;
				}
			}
		}
		
		if(_isGrabbing)
		{
			// While grabbing, the speed is the horizontal mouse movement since the last frame
			// times the multiplier. Moving right makes the speed negative.
			_angularSpeed = (_lastMousePosition.x - mousePosition.x) * GrabbingSpeedMultiplicator;
		}
		else
		{
			// Proportional decay: each frame removes speed*SlowingFactor*dt. At factor 2 and dt
			// 0.016, that is about 3.2% per frame.
			_angularSpeed -= (_angularSpeed * SlowingFactor) * t;
		}
		_lastMousePosition = mousePosition;
		
		int y = 0;
		float angle = 0;
		int oldY = Convert.ToInt32(gameObject.transform.eulerAngles.y);
		
		if(_isGrabbing)
		{
			angle = gameObject.transform.eulerAngles.y;
		}
		else
		{
			// With that decay the carousel would still travel about speed/SlowingFactor degrees,
			// so this is the predicted stopping angle. For example, 100°/s at factor 2 stops about
			// 50° further on.
			angle = gameObject.transform.eulerAngles.y + _angularSpeed / SlowingFactor;
		}
		
		y = Convert.ToInt32(angle);
		
		if(y < 0)
		{
			// Folds negative angles into [0,360). For example, -30 gives 330 and -360 gives 0.
			y = (360 - Math.Abs(y) % 360) % 360;
		}
		else
		{
			y = y % 360;
		}
		if(oldY < 0)
		{
			oldY = (360 - Math.Abs(oldY) % 360) % 360;
		}
		else
		{
			oldY = oldY % 360;
		}
		
		
		int staticTarget = 0;
		
		// Each sector is 72° wide and centred on 72, 144, 216, 288 or 0. Rome's sector wraps past
		// 0, so its target is 360 or 0 on whichever side y lies, and the steering never goes the
		// long way round.
		if(y >= 36 && y < 108) 
		{
			_selectedCiv = Enums.CivilizationType.Egypte;
			staticTarget = _middleAngle[(int)_selectedCiv];
		}
		if(y >= 108 && y < 180) 
		{
			_selectedCiv = Enums.CivilizationType.Carthage;
			staticTarget = _middleAngle[(int)_selectedCiv];
		}
		if(y >= 180 && y < 252) 
		{
			_selectedCiv = Enums.CivilizationType.Grece;
			staticTarget = _middleAngle[(int)_selectedCiv];
		}
		if(y >= 252 && y < 324) 
		{
			_selectedCiv = Enums.CivilizationType.Perse;
			staticTarget = _middleAngle[(int)_selectedCiv];
		}		
		if((y >= 324 && y < 360)||(y >= 0 && y < 36))
		{
			_selectedCiv = Enums.CivilizationType.Rome;
			staticTarget = y >= 324 && y < 360 ? 360 : 0;
		}
		
		// While coasting above 2°/s, the stopping point is moved to the sector centre. The speed
		// is then reset so that speed/SlowingFactor covers the remaining distance, keeping its
		// sign. For example, with y=50, speed 100 and factor 2: angle 100 lies in Egypte's sector
		// (target 72), so angle becomes 72 and speed becomes 22*2 = 44.
		if(!_isGrabbing && Mathf.Abs(_angularSpeed) > 2f)
		{
			angle += (staticTarget - y);
			_angularSpeed = Mathf.Abs(angle - gameObject.transform.eulerAngles.y) 
				* (_angularSpeed / Mathf.Abs(_angularSpeed)) * SlowingFactor;
		}
		
		// Uses the current angle, not the predicted one, so the sound follows the slot actually
		// passing the front.
		Enums.CivilizationType currHoveredCiv = Enums.CivilizationType.Rome;
		
		if(oldY >= 36 && oldY < 108) 
		{
			currHoveredCiv = Enums.CivilizationType.Egypte;
		}
		if(oldY >= 108 && oldY < 180) 
		{
			currHoveredCiv = Enums.CivilizationType.Carthage;
		}
		if(oldY >= 180 && oldY < 252) 
		{
			currHoveredCiv = Enums.CivilizationType.Grece;
		}
		if(oldY >= 252 && oldY < 324) 
		{
			currHoveredCiv = Enums.CivilizationType.Perse;
		}		
		if((oldY >= 324 && oldY < 360)||(oldY >= 0 && oldY < 36))
		{
			currHoveredCiv = Enums.CivilizationType.Rome;
		}
		
		if(_lastHoveredCiv != currHoveredCiv)
		{
			// Plays once each time the front sector changes, at the saved sound volume.
			_assetHolder.audio.PlayOneShot(_assetHolder.SoundCharacterCarrouselSelector, 
				SaveManager.Instance.SoundVolume);
		}
		
		_lastHoveredCiv = currHoveredCiv;
		
		foreach(Transform child in gameObject.transform)
		{
			// Each child faces world -z every frame, so the children do not turn with the parent.
			child.LookAt(child.position + new Vector3(0,0,-1));
		}
	}	
	
	IEnumerator coTurnCarrousel(float duration, bool clockwise)
	{
		_coRotationEngaged = true;
		
		_angularSpeed = 0;
		
		// Moves one 72° slot. Counter-clockwise: 100 goes to 144, and 300 goes to 0, which is
		// stored as 360. Clockwise: 100 goes to 72, 144 goes to 72, and 0 gives -72, which becomes
		// 288.
		int currentAngle = Convert.ToInt32(gameObject.transform.eulerAngles.y) % 360;
		int desiredAngle;
		if(!clockwise)
		{
			desiredAngle = ((currentAngle/72) + 1) * 72 % 360;
			if(desiredAngle == 0)
			{
				desiredAngle = 360;
			}
		}
		else
		{
			desiredAngle = (((currentAngle + 71) / 72) - 1) * 72 % 360;	
			if(desiredAngle < 0)
			{
				desiredAngle = 360 + desiredAngle;
			}
		}
		
		bool hasPerformedRotation = false;
		// Multiplying by -1 in the clockwise case lets one "reached or passed" comparison work in
		// both directions.
		int rotationDirectionMultiplier = (clockwise)? -1 : 1;
		do
		{
			int previousAngleValue = Convert.ToInt32(gameObject.transform.eulerAngles.y);
			// Steps 72*dt/duration degrees each frame, so one slot takes `duration` seconds (0.15
			// by default).
			gameObject.transform.Rotate(new Vector3(0, 1, 0), 
					(72 * Time.deltaTime * rotationDirectionMultiplier) / duration);
		
			// eulerAngles wraps between 359 and 0. These checks spot that jump when the target is
			// 360 or 0, because there the plain comparison below would not trigger.
			if(!clockwise && desiredAngle == 360 && previousAngleValue > 
				Convert.ToInt32(gameObject.transform.eulerAngles.y) % 360)
			{
				hasPerformedRotation = true;
			}
			else if(clockwise && desiredAngle == 0 && previousAngleValue < 
				Convert.ToInt32(gameObject.transform.eulerAngles.y) % 360)
			{
				hasPerformedRotation = true;
			}
			
			if(rotationDirectionMultiplier * gameObject.transform.eulerAngles.y >= 
				rotationDirectionMultiplier * desiredAngle || hasPerformedRotation)
			{
				// Rotates back by the overshoot so the carousel lands exactly on the target angle.
				gameObject.transform.Rotate(new Vector3(0, 1, 0), 
				-rotationDirectionMultiplier * 
					((gameObject.transform.eulerAngles.y - desiredAngle) * 
					rotationDirectionMultiplier));
			}
			
			yield return new WaitForEndOfFrame();
		}
		while(Convert.ToInt32(rotationDirectionMultiplier * gameObject.transform.eulerAngles.y) < 
			Convert.ToInt32(rotationDirectionMultiplier * desiredAngle) && !hasPerformedRotation);
		
		// Clearing the flag lets clicks start new turns and lets grabbing resume.
		_coRotationEngaged = false;
		
		yield return new WaitForEndOfFrame();
	}
		                 
	bool _isInMultiplayer;
	/// <summary>
	/// Only changes the OnGUI group offset; nothing in this class clears it.
	/// </summary>
	public void SetMultiplayerFlagForPosition()
	{
		_isInMultiplayer = true;
	}
}
