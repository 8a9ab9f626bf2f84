/*
 * Serializable three-step severity scale, ordered None (0), Warning (1), Error (2).
 */
using System;

namespace Mk5LibCom.COP
{
    [Serializable]
    public enum COPCheckLevel
    {
        None = 0,
        Warning = 1,
        Error = 2
    }
}
