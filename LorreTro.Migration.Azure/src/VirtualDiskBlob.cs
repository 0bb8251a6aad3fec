namespace LorreTro.Migration.Azure
{
    /// <summary>
    /// A virtual disk uploaded to Azure storage: the blob it lives in and the disk it becomes.
    /// </summary>
    public sealed class VirtualDiskBlob
    {
        public int SizeInGB { get; set; }

        public string DiskName { get; set; }

        public string BlobName { get; set; }
    }
}
