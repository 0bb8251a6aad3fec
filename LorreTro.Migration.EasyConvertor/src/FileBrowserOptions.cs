/*
 * Bit flags for a file browser; Files | Directories combines to 3, meaning both.
 */
using System;

namespace LorreTro.Migration.EasyConvertor
{
    [Flags]
    internal enum FileBrowserOptions
    {
        None = 0,
        Files = 1,
        Directories = 2
    }
}
