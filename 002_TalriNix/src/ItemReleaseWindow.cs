/*
 * Shows a timed notice of items in a small centered window: one item icon per second beside a text
 * that differs when the items were used by an enemy, after which the window removes itself.
 * SetItemsToDisplay supplies the list and enables display, and Update advances the clock and
 * destroys the component once every item has had its second.
 */
using System.Collections.Generic;
using PRIREREN;
using UnityEngine;

public class ItemReleaseWindow : PRIRERENWindow
{
    private List<int> _itemsToDisplay;
	private bool _usedByEnnemy;
	
	private float _timeElapsedSinceStartup;

    private float scale_ = 1f;
    
    public ItemReleaseWindow()
    {
    }
    
    private void Awake()
    {
        _playSoundAtStartup = false;
    }
	
	private void Start()
	{
        if (Screen.width > 1900)
        {
            scale_ = 2;
        }
        else if (Screen.width > 1200)
        {
            scale_ = 1.4f;
        }
        else if (Screen.width > 1000)
        {
            scale_ = 1.2f;
        }

        _skin = _assetHolder.ItemReleaseWindowSkin;
		
		_height = 256 * scale_;
		// Width keeps a 400:256 ratio to height, so at scale 2 the window is 800 wide by 512 high.
		_width = _height * 400f / 256;
		
		_top = (Screen.height - _height) / 2f;
		_left = (Screen.width - _width) / 2f;
	}
	
	
	public override void DrawPRIRERENWindow()
    {
        if (Screen.width > 1900)
        {
            AFontHelper.set_scale_factor(14);
        }
        else if (Screen.width > 1200)
        {
            AFontHelper.set_scale_factor(8);
        }
        else if (Screen.width > 1000)
        {
            AFontHelper.set_scale_factor(4);
        }
        else
        {
            AFontHelper.set_scale_factor(0);
        }

        GUI.skin = _skin;
		GUI.BeginGroup(new Rect(_left, _top, _width, _height), _skin.window);
        itemReleaseWindowDisplay(0);
		GUI.EndGroup();
    }
	
	private void itemReleaseWindowDisplay(int id)
	{
		int left = System.Convert.ToInt32(_width * 14 / 16);
		int top = System.Convert.ToInt32(_height * 15 / 16);
		GUI.BeginGroup(new Rect(_width/16, _height/32, left, top));
		{
			int leftSub = top/2;
			// The icon index is the whole number of seconds elapsed, so three items each show for
			// one second: item 0 from 0 to 1, item 1 from 1 to 2, and item 2 from 2 to 3.
			GUI.DrawTexture(new Rect(0, (top - leftSub) / 2, leftSub, leftSub), Resources.Load("Items/" + _itemsToDisplay[System.Convert.ToInt32(Mathf.Floor(_timeElapsedSinceStartup))].ToString()) as Texture);
            
			int leftSub2 = left - leftSub * 11/10;
			GUI.Label(new Rect(left- leftSub2, 0, leftSub2, top),  LocalizationManager.Instance.GetString((LocalizationID)(_usedByEnnemy?12:11)), AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 18, TextAnchor.MiddleLeft, Color.black, true, true));
			
		}
		GUI.EndGroup();	
	}

	public void SetItemsToDisplay(List<int> itemsToDisplay, bool usedByEnnemy)
	{
        _itemsToDisplay = itemsToDisplay;
		_usedByEnnemy = usedByEnnemy;
		allowDisplay();
	}

	private void Update()
	{
		_timeElapsedSinceStartup += Time.deltaTime;
        
        // Once that index reaches the list length the component destroys itself, so
        // _itemsToDisplay must be set before the first Update runs.
        if ( System.Convert.ToInt32(Mathf.Floor(_timeElapsedSinceStartup)) >= _itemsToDisplay.Count)
        {
            Destroy(this);
        }
	}
}
