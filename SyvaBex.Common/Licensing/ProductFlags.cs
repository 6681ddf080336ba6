/*
 * Single-bit product flags; ContactManager | Accounting is 9, and 0 holds no product.
 */
using System;

namespace SyvaBex.Common.Licensing
{
    [Flags]
    public enum ProductFlags
    {
        Invalid = 0,
        ContactManager = 1,
        ProductManager = 2,
        DocumentManager = 4,
        Accounting = 8,
        AccountingEx = 16,
        XNotepad = 32
    }
}
