/*
 * Defines the DVD drive resource with a fixed name and fixed subtype strings, and keeps its
 * Connection equal to its HostResource.
 */
namespace LorreTro.Migration.ManagementModel
{
    public sealed class GuestDVDDrive: DiskDrive
    {       
        public GuestDVDDrive()
        {
            this.Name = "DVD Drive";
        }


        public static string GetResourceSubtype()
        {
            return "Microsoft Synthetic DVD Drive";
        }        

        public override string ResourceSubtype
        {
            get
            {
                return GuestDVDDrive.GetResourceSubtype();
            }
        }

        public override string ExtentResourceSubtype
        {
            get
            {
                return "Microsoft Virtual CD/DVD Disk";
            }
        }

        public override ResourceType ResourceType
        {
            get
            {
                return ResourceType.DVDDrive;
            }
        }

        protected override void SetHostResourceCore(string value)
        {
            base.SetHostResourceCore(value);

            // Both setters ignore a value equal to the current one regardless of case. Setting
            // HostResource to a new path leaves the drive Modified, with Connection set to the
            // same path.
            this.Connection = value;
        }
    }
}
