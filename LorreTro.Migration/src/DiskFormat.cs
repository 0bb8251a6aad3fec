namespace LorreTro.Migration
{
	/// <summary>
	/// Virtual disk formats. The parts of the engine grew up with different names for the same
	/// format, so those names share one value.
	/// </summary>
	public enum DiskFormat
	{
		VMDKFlat,
		VDKFlat = VMDKFlat,
		VMDK = VMDKFlat,
		VMDKSparse,
		VHDzeroedThick,
		VHDFlat,
		VHD = VHDFlat,
		Vhd = VHDFlat,
		VHDDynamic,
		VhdStaticMicrosoft = VHDDynamic,
		VHDXFixed,
		VHDx = VHDXFixed,
		Vhdx = VHDXFixed,
		VHDXDynamic,
		VHDxDynamic = VHDXDynamic,
		VhdxStaticMicrosoft = VHDXDynamic
	}
}
