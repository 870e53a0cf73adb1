/*
 * Sends an analytics event to the native layer. The event name, and the parameters when present,
 * are written into native strings through IntPtrExW and passed to Natives.analyticsTrack. Those
 * strings are released after the call.
 */
namespace TalriNix.SDK.Utils
{
	using System;

	public class Analytics
	{
		
		public static void track(String event_name, String event_params = null)
		{
			IntPtrExW ptr_event_name;
			
			ptr_event_name = new IntPtrExW();
			ptr_event_name.allocateString(event_name);
			
			// Null or empty parameters are passed as IntPtr.Zero, so no second native string is
			// allocated.
			if (String.IsNullOrEmpty(event_params)) {
				Natives.analyticsTrack(ptr_event_name.ptr(), IntPtr.Zero);
			} else {
				IntPtrExW ptr_event_params;
				
				ptr_event_params = new IntPtrExW();
				ptr_event_params.allocateString(event_params);
				
				Natives.analyticsTrack(ptr_event_name.ptr(), ptr_event_params.ptr());
				ptr_event_params.release();
			}
			
			ptr_event_name.release();
		}
		
	}
	
}
