using System.Globalization;

namespace LorreTro.Migration.ManagementModel
{
    /// <summary>
    /// An emulated IDE controller with its two channels.
    /// </summary>
    public sealed class GuestIDEController : Controller
    {
        public override int MaxChannels
        {
            get { return 2; }
        }

        public override ResourceType ResourceType
        {
            get { return ResourceType.IDEController; }
        }

        public override string ResourceSubtype
        {
            get { return "Microsoft Emulated IDE Controller"; }
        }

        public override string ResourceName
        {
            get { return "IDE Controller"; }
        }

        /// <summary>
        /// Names the controller after its place on the bus, e.g. 1 gives "IDE Controller 1".
        /// </summary>
        public void SetNameForInstance(int instance)
        {
            this.Name = string.Format(CultureInfo.InvariantCulture, "{0} {1}", this.ResourceName, instance);
        }
    }
}
