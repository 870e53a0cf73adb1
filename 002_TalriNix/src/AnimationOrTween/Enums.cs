/*
 * Declares the animation and tween enums: which input event fires a trigger, the play direction as
 * -1, 0 or +1, and the enable and disable rules around playback.
 */
using UnityEngine;

namespace AnimationOrTween
{
	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
	
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		/// <summary>
		/// DisableCondition uses the same signs as Direction, so -1 stands for reverse and +1 for
		/// forward in both.
		/// </summary>
		Forward = 1,
	}
	
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
	}
	
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
