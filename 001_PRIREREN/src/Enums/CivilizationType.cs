/*
 * Seven civilization kinds, including Monster and Barbare, as enum constants.
 */
using UnityEngine;

namespace PRIREREN.Enums
{
    public enum CivilizationType
    {
        Rome,
        Carthage,
        Egypte,
        Grece,
        Perse,
        Monster,
        Barbare
    }
}
