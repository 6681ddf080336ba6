/*
 * Bit flags for license terms; ActivationRequired | Expires gives 3, None gives 0.
 */
using System;

namespace SyvaBex.Common.Licensing
{
    [Flags]
    public enum LicenseFlags
    {
        None = 0,
        ActivationRequired = 1,
        Expires = 2
    }
}
