namespace LorreTro.Migration.ManagementModel
{
    /// <summary>
    /// A guest's network adapter: its MAC address and the switch it plugs into.
    /// </summary>
    public sealed class NetworkAdapter : Resource
    {
        public string Name { get; set; }

        /// <summary>
        /// The MAC address, with or without colons.
        /// </summary>
        public string Address { get; set; }

        public bool IsStaticMacAddress { get; set; }

        public string VirtualSwitchName { get; set; }

        public override ResourceType ResourceType
        {
            get { return ResourceType.EthernetAdapter; }
        }

        public override string ResourceSubtype
        {
            get { return "Microsoft Synthetic Ethernet Port"; }
        }
    }
}
