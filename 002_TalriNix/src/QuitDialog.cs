/*
 * Forwards a quit-confirmation request and its bool callback to native code.
 */
using UnityEngine;
using TalriNix.SDK;

public class QuitDialog
{
	public delegate void QuitDialogDelegate(bool result);
	
	public static void show(QuitDialogDelegate callback)
	{
		Natives.showQuitDialog(callback);
	}
}
