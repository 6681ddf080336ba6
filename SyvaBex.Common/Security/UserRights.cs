/*
 * Right bits; Connect | Insert | Update gives 7, and Admin is its own bit 16.
 */
using System;

namespace SyvaBex.Common.Security
{
    [Flags]
    public enum UserRights
    {
        None = 0,
        Connect = 1,
        Insert = 2,
        Update = 4,
        Delete = 8,
        Admin = 16
    }
}
