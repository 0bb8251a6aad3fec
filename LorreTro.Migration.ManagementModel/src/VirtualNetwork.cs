namespace LorreTro.Migration.ManagementModel
{
    /// <summary>
    /// A host's virtual switch.
    /// </summary>
    public sealed class VirtualNetwork
    {
        private readonly VirtualNetworkBindingInfo bindingInfo;

        public VirtualNetwork(string name, VirtualNetworkBindingInfo bindingInfo)
        {
            this.Name = name;
            this.bindingInfo = bindingInfo;
        }

        public string Name { get; private set; }

        /// <summary>
        /// Null for a private network, which is bound to nothing.
        /// </summary>
        public VirtualNetworkBindingInfo GetBindingInfo()
        {
            return this.bindingInfo;
        }

        /// <summary>
        /// What the switch is bound to.
        /// </summary>
        public sealed class VirtualNetworkBindingInfo
        {
            public VirtualNetworkBindingInfo(VPortConnectionType connectionType)
            {
                this.ConnectionType = connectionType;
            }

            public VPortConnectionType ConnectionType { get; private set; }
        }
    }
}
