/*
 * Declares HeroAnimator as a MonoBehaviour component with no fields or methods.
 */
using System;
using PRIREREN;
using UnityEngine;
using Object = UnityEngine.Object;

public class HeroAnimator : MonoBehaviour
{
	
}
