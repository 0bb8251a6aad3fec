/*
 * Describes a synthetic SCSI controller with a fixed channel count, resource kind, subtype and
 * name.
 */
namespace LorreTro.Migration.ManagementModel
{
    /// <summary>
    /// A synthetic SCSI controller.
    /// </summary>
    public sealed class GuestSCSIController : Controller
    {
        public GuestSCSIController()
        {
            // Unlike GuestIDEController, which adds its instance number, every SCSI controller
            // takes the plain ResourceName.
            this.Name = this.ResourceName;
        }

        public override int MaxChannels
        {
            get { return 64; }
        }

        public override ResourceType ResourceType
        {
            get { return ResourceType.ParallelSCSIHBA; }
        }

        public override string ResourceSubtype
        {
            get { return "Microsoft Synthetic SCSI Controller"; }
        }

        public override string ResourceName
        {
            get { return "SCSI Controller"; }
        }
    }
}
