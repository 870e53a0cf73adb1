/*
 * Two puzzle sound situations: a strike and a death.
 */
using PRIREREN.Effects;

using UnityEngine;

namespace PRIREREN.Enums
{
    public enum PuzzleSoundContext
    {
        Strike,
        Death
    }
}
