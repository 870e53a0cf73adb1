// The blank assets of the host's scenes: a serialized field that a scene would have filled (texture,
// skin, clip, font, material, shader, prefab, arrays of them) and that is still null gets the same
// kind of blank placeholder, by reflection over the project's components.
using System;
using System.Collections.Generic;
using System.Reflection;
using PRIREREN.Enums;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Blanks
{
	/// <summary>Array sizes by "Class.field", where the scripts need another length than the default.</summary>
	public static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>();

	/// <summary>The inside of a prefab by "Class.field" (children, components), where the scripts look into it.</summary>
	public static readonly Dictionary<string, Action<GameObject>> Shapes = new Dictionary<string, Action<GameObject>>();

	// Most arrays are indexed by civilization.
	static readonly int DefaultSize = Enum.GetValues(typeof(CivilizationType)).Length;

	// Prefabs are not in a scene: they sit under this inactive object (Find and FindObjectOfType do not
	// see them) and Instantiate makes live copies. Made once a field, kept across loads.
	static GameObject s_Prefabs;
	static readonly Dictionary<string, Object> s_Made = new Dictionary<string, Object>();

	/// <summary>Fills the null serialized fields of a component of the project's own.</summary>
	public static void Fill(MonoBehaviour component)
	{
		Assembly game = typeof(AssetHolder).Assembly;
		for (Type t = component.GetType(); t != null && t.Assembly == game; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!(f.IsPublic || Array.Exists(f.GetCustomAttributes(false), a => a.GetType().Name == "SerializeField")) || f.IsNotSerialized || f.IsInitOnly || f.GetValue(component) != null)
					continue;
				object value = Blank(component, t.Name + "." + f.Name, f.FieldType);
				if (value != null) f.SetValue(component, value);
			}
	}

	static object Blank(MonoBehaviour owner, string key, Type type)
	{
		if (type == typeof(string)) return string.Empty;
		if (type.IsArray)
		{
			Type element = type.GetElementType();
			bool asset = IsAsset(element);
			if (!asset && !element.IsValueType) return null;
			int size;
			if (!Sizes.TryGetValue(key, out size)) size = DefaultSize;
			Array array = Array.CreateInstance(element, size);
			if (asset)
				for (int i = 0; i < size; i++) array.SetValue(Asset(key + "[" + i + "]", element, key), i);
			return array;
		}
		// A part of the object itself (an AudioSource, a collider): the engine's kind is added when missing.
		if (typeof(Component).IsAssignableFrom(type))
		{
			Component c = owner.GetComponent(type);
			if (c == null && type.Namespace == "UnityEngine" && !type.IsAbstract) c = owner.gameObject.AddComponent(type);
			return c;
		}
		return IsAsset(type) ? Asset(key, type, key) : null;
	}

	static bool IsAsset(Type type)
	{
		return typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type);
	}

	static Object Asset(string key, Type type, string shapeKey)
	{
		Object made;
		if (s_Made.TryGetValue(key, out made) && made != null) return made;
		if (type == typeof(GameObject))
		{
			if (s_Prefabs == null)
			{
				s_Prefabs = new GameObject("(host prefabs)");
				s_Prefabs.SetActive(false);
				Object.DontDestroyOnLoad(s_Prefabs);
			}
			GameObject prefab = new GameObject();
			prefab.transform.parent = s_Prefabs.transform;
			Action<GameObject> shape;
			if (Shapes.TryGetValue(shapeKey, out shape)) shape(prefab);
			foreach (MonoBehaviour mb in prefab.GetComponentsInChildren<MonoBehaviour>(true)) Fill(mb);
			made = prefab;
		}
		else if (type.IsAssignableFrom(typeof(Texture2D)))
			made = new Texture2D(64, 64);
		else if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
			made = (Object)Activator.CreateInstance(type);
		else
			return null;
		made.name = key.Substring(key.IndexOf('.') + 1);
		s_Made[key] = made;
		return made;
	}
}
