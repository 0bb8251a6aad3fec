/*
 * Holds a guest's BIOS boot order and NumLock setting as plain values.
 */
namespace LorreTro.Migration.ManagementModel
{
    public sealed  class BIOS
    {
        public short[] BootOrder { get; set; }

        public bool NumLock { get; set; }
    }
}
