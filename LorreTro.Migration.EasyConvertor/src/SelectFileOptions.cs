/*
 * Combinable flags; SelectFile | SelectDirectory gives 3, allowing either kind.
 */
using System;

namespace LorreTro.Migration.EasyConvertor
{
    [Flags]
    internal enum SelectFileOptions
    {
        None = 0,
        SelectFile = 1,
        SelectDirectory = 2
    }
}
