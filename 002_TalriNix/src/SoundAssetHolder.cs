using System;
using System.Reflection;
using UnityEngine;
using PRIREREN.Enums;

/// <summary>
/// Inspector-filled fight sounds: for each civilisation the clips of each sub-unit class, and the
/// clips of each monster. Each set holds several clips per puzzle context and one is drawn at
/// random; a set left empty gives no clip.
/// </summary>
public class SoundAssetHolder : MonoBehaviour
{
	[Serializable]
	public class ContextualSounds
	{
		public AudioClip[] Strike;
		public AudioClip[] Death;
		
		public AudioClip GetRandomSound(PuzzleSoundContext context)
		{
			AudioClip[] clips = context == PuzzleSoundContext.Strike ? Strike : Death;
			if (clips == null || clips.Length == 0)
			{
				return null;
			}
			return clips[UnityEngine.Random.Range(0, clips.Length)];
		}
	}
	
	/// <summary>
	/// One field per sub-unit class, named after the class: a sub-unit takes the field of its own
	/// class or, failing that, of the nearest base class (every hero and general takes
	/// Personnage). Ship holds the sounds of naval fights.
	/// </summary>
	[Serializable]
	public class CivilizationSounds
	{
		public ContextualSounds Infanterie;
		public ContextualSounds Tir;
		public ContextualSounds Cavalerie;
		public ContextualSounds Eclaireur;
		public ContextualSounds Artillerie;
		public ContextualSounds Pretre;
		public ContextualSounds Mythique;
		public ContextualSounds Special;
		public ContextualSounds Assassin;
		public ContextualSounds Personnage;
		public ContextualSounds Ship;
	}
	
	[Serializable]
	public class MonsterSounds : ContextualSounds
	{
		/// <summary>
		/// A monster is known by the region it lives in.
		/// </summary>
		public int Region;
	}
	
	/// <summary>
	/// Indexed by (int)CivilizationType.
	/// </summary>
	public CivilizationSounds[] Civilizations;
	
	public MonsterSounds[] Monsters;
	
	public AudioClip GetRandomContextualSoundForSubUnit(CivilizationType civilization, Type subUnitType, PuzzleSoundContext context)
	{
		if (Civilizations == null || (int)civilization >= Civilizations.Length || Civilizations[(int)civilization] == null)
		{
			return null;
		}
		for (Type type = subUnitType; type != null; type = type.BaseType)
		{
			FieldInfo field = typeof(CivilizationSounds).GetField(type.Name);
			if (field != null)
			{
				ContextualSounds sounds = field.GetValue(Civilizations[(int)civilization]) as ContextualSounds;
				return sounds == null ? null : sounds.GetRandomSound(context);
			}
		}
		return null;
	}
	
	public AudioClip GetRandomContextualSoundForMonster(int region, PuzzleSoundContext context)
	{
		if (Monsters != null)
		{
			foreach (MonsterSounds sounds in Monsters)
			{
				if (sounds != null && sounds.Region == region)
				{
					return sounds.GetRandomSound(context);
				}
			}
		}
		return null;
	}
}
