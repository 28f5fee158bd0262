/*
 * Flag set of unit interaction kinds, with power-of-two values so they can combine.
 */
using System;

namespace Render.AI
{
    [Flags]
    public enum UnitInteractType
    {
        None = 0,
        Tease = 1,
        Quarrel = 2,
        Brawl = 4,
    }
}
