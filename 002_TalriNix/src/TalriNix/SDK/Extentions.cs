/*
 * GameObject extension methods that toggle an object's active state or find a descendant by name.
 * The name lookups search the object itself and all of its children, including inactive ones, and
 * act on the first match in the returned order.
 */
namespace  TalriNix.SDK {

	using System;
	using UnityEngine;

	public static class Extentions {
	
		public static void activate(this GameObject go)
		{
			go.SetActive(true);
		}
		
		public static void deactivate(this GameObject go)
		{
			go.SetActive(false);
		}
		
		public static void activateChild(this GameObject go, String child_name)
		{	
			// includeInactive is true so that inactive children can be found and activated. The
			// array also contains the object's own Transform, so a matching root name is affected
			// too.
			Transform[] children = go.GetComponentsInChildren<Transform>(true);			
			for (int i = 0; i < children.Length; ++i) 
			{
				if (child_name == children[i].name) {
					children[i].gameObject.SetActive(true);
					break;
				}			
			}
		}
    	
		public static void deactivateChild(this GameObject go, String child_name)
		{	
			Transform[] children = go.GetComponentsInChildren<Transform>(true);			
			for (int i = 0; i < children.Length; ++i) 
			{				
				if (child_name == children[i].name) {
					children[i].gameObject.SetActive(false);
					break;
				}
			}
		}
		
		public static GameObject getChild(this GameObject go, String child_name)
		{
			Transform[] children = go.GetComponentsInChildren<Transform>(true);			
			for (int i = 0; i < children.Length; ++i) 
			{
				if (child_name == children[i].name) {					
					return children[i].gameObject;
				}			
			}
			
			// Returns null when no object in the hierarchy has the given name.
			return null;
		}
	}

}
