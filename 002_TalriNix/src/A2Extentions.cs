/*
 * Extension methods on GameObject that switch its active state or find a descendant by name,
 * searching inactive objects too.
 */
using UnityEngine;


static public  class A2Extentions {

	static public void activate( this GameObject go )
	{
		go.SetActive(true);
	}

	static public void deactivate( this GameObject go )
	{
		go.SetActive(false);
	}

	/// <summary>
	/// Calls SetActive(true) on go, the same as activate.
	/// </summary>
	static public void activateAllChildren( this GameObject go )
	{
		go.SetActive(true);
	}
	
	/// <summary>
	/// Calls SetActive(false) on go, the same as deactivate.
	/// </summary>
	static public void deactivateAllChildren( this GameObject go )
	{
		go.SetActive(false);
	}
	
	static public void activateChildren( this GameObject go, string child_name )
	{
		// Passing true includes inactive objects, and the array also holds go's own Transform, so
		// go itself can match.
		Transform[] childs = go.GetComponentsInChildren<Transform>(true);
		GameObject obj = null;
		
		for(int i=0;i<childs.Length;++i)
		{
			if(child_name == childs[i].name)
			{
				obj = childs[i].gameObject;
				break;
			}
		}
		
		// Requires a match: obj stays null when no name matches.
		obj.SetActive(true);
	}
	
	static public void deactivateChildren( this GameObject go, string child_name )
	{
		Transform[] childs = go.GetComponentsInChildren<Transform>(true);
		GameObject obj = null;
		
		for(int i=0;i<childs.Length;++i)
		{
			if(child_name == childs[i].name)
			{
				obj = childs[i].gameObject;
				break;
			}
		}
		
		obj.SetActive(false);
	}
	
	/// <summary>
	/// Returns the first object whose name matches, possibly go itself, or null when none does.
	/// </summary>
	static public GameObject getChild( this GameObject go, string child_name )
	{
		
		Transform[] childs = go.GetComponentsInChildren<Transform>(true);
		
		for(int i=0;i<childs.Length;++i)
		{
			if(child_name == childs[i].name)
			{
				return childs[i].gameObject;
			}
		}

		
		return null;
	}
	
	
}
