namespace VimApi {
    /// <comment>Specification for a port group on a host.</comment>
    /// <remarks>
    /// A port group aggregates one or multiple ports on a virtual switch.
    /// When specified as part of the port group configuration data object,
    /// the <c>PortGroupConfigSpec</c> determines which physical network
    /// adapters, if any, will be bridged to the virtual network created by the port
    /// group.
    ///
    /// The default network policy for the port group is specified
    /// in the defaultPortPolicy property.
    ///
    /// The <c>HostVirtualSwitchSpec</c> specifies the policy exceptions
    /// for ports on the switch. The policy exceptions are a flat,
    /// pass through, model in the first release of vSphere 5.0.
    /// Downlink port groups do not support the policy exception model.
    /// </remarks>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostPortGroup : DynamicData {
        private string keyField;

        private HostPortGroupPort[] portField;

        private string vswitchField;

        private HostNetworkPolicy computedPolicyField;

        private HostPortGroupSpec specField;

        /// <comment>The port group key.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }

        /// <comment>The list of ports set up on the port group.</comment>
        /// <remarks>
        /// The property is optional in the sense that a port
        /// group may have no active ports at a given time.
        /// </remarks>
        [System.Xml.Serialization.XmlElementAttribute("port", Order=1)]
        public HostPortGroupPort[] port {
            get {
                return this.portField;
            }
            set {
                this.portField = value;
            }
        }

        /// <comment>The virtual switch this port group is associated with.</comment>
        /// <remarks>The property refers to a <c>HostVirtualSwitch</c> by its device name.</remarks>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string vswitch {
            get {
                return this.vswitchField;
            }
            set {
                this.vswitchField = value;
            }
        }

        /// <comment>The network policy in effect on the port group.</comment>
        /// <remarks>The computed policy is calculated by combining the specified network default policy for the host and the policy exceptions. Policy exceptions do not apply to downlink port groups.</remarks>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public HostNetworkPolicy computedPolicy {
            get {
                return this.computedPolicyField;
            }
            set {
                this.computedPolicyField = value;
            }
        }

        /// <comment>Specification for the port group.</comment>
        /// <remarks>
        /// When you create a new port group, its configuration is specified with
        /// the <c>HostPortGroupSpec</c> object. 
        /// 
        /// The <c>HostPortGroupSpec</c> object includes two policies: one for security, another for traffic shaping. If there is no set policy, the port group uses the policy of the virtual switch.
        /// </remarks>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public HostPortGroupSpec spec {
            get {
                return this.specField;
            }
            set {
                this.specField = value;
            }
        }
    }

    /// <comment>This class represents the configuration of a virtual switch.</comment>
    /// <remarks>
    /// The configuration includes network resolution, a
    /// list of ports, and the network adapter bridge.
    /// </remarks>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostVirtualSwitch : DynamicData {
        private string nameField;

        private string keyField;

        private int numPortsField;

        private int numPortsAvailableField;

        private string[] portgroupField;

        private string[] pnicField;

        private HostVirtualSwitchSpec specField;

        /// <comment>The device name for the virtual switch.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        /// <comment>The key to identify the virtual switch.</comment>
        /// <remarks>The value for the key property is the value of the name property.</remarks>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }

        /// <comment>The number of logical ports on the virtual switch.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int numPorts {
            get {
                return this.numPortsField;
            }
            set {
                this.numPortsField = value;
            }
        }

        /// <comment>The number of current available logical ports on the virtual switch.</comment>
        /// <remarks>
        /// The value for numPortsAvailable
        /// is calculated by subtracting the number of used ports
        /// and reserved ports from the numPorts total.
        /// It may be possible to increase this number by destroying
        /// port groups and using unclaimed physical network adapters.
        /// The value for numPorts can exceed the specified value depending
        /// on the actual physical limitations of the host.
        /// </remarks>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int numPortsAvailable {
            get {
                return this.numPortsAvailableField;
            }
            set {
                this.numPortsAvailableField = value;
            }
        }

        /// <comment>The set of port groups associated with this virtual switch.</comment>
        /// <remarks>
        /// The names must be used with the portgroup
        /// property of HostVirtualNic.
        /// </remarks>
        [System.Xml.Serialization.XmlElementAttribute("portgroup", Order=4)]
        public string[] portgroup {
            get {
                return this.portgroupField;
            }
            set {
                this.portgroupField = value;
            }
        }

        /// <comment>The set of physical network adapters associated with this virtual switch.</comment>
        /// <remarks>
        /// The names are device names such as "vmnic0" and "vmnic1",
        /// and must be used with the pnic property of PhysicalNic.
        /// </remarks>
        [System.Xml.Serialization.XmlElementAttribute("pnic", Order=5)]
        public string[] pnic {
            get {
                return this.pnicField;
            }
            set {
                this.pnicField = value;
            }
        }

        /// <comment>The specification of the virtual switch.</comment>
        /// <remarks>The switch configuration specifies the default network policy and virtual switch policy exceptions.</remarks>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public HostVirtualSwitchSpec spec {
            get {
                return this.specField;
            }
            set {
                this.specField = value;
            }
        }
    }

    /// <comment>This data object type describes the networking configuration for a host.</comment>
    /// <remarks>
    /// The configuration includes virtual switches, port groups, physical network adapters, and DNS configurations.
    /// 
    /// A field that has an implicit default has a default value that's used when the client does not provide a value for the field. The valid conditions (mode) and the implied default, or the action of the system, when the mode is not specified, is covered in the description of each field (implicit default and required).
    /// </remarks>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostNetworkInfo : DynamicData {
        private HostVirtualSwitch[] vswitchField;

        private HostPortGroup[] portgroupField;

        private PhysicalNic[] pnicField;

        private HostVirtualNic[] vnicField;

        private HostVirtualNic[] consoleVnicField;

        private HostDnsConfig dnsConfigField;

        private HostIpRouteConfig ipRouteConfigField;

        private HostIpRouteConfig consoleIpRouteConfigField;

        /// <comment>The set of virtual switch configurations in effect on the host.</comment>
        [System.Xml.Serialization.XmlElementAttribute("vswitch", Order=0)]
        public HostVirtualSwitch[] vswitch {
            get {
                return this.vswitchField;
            }
            set {
                this.vswitchField = value;
            }
        }

        /// <comment>The set of port group configurations in effect on the virtual switch.</comment>
        [System.Xml.Serialization.XmlElementAttribute("portgroup", Order=1)]
        public HostPortGroup[] portgroup {
            get {
                return this.portgroupField;
            }
            set {
                this.portgroupField = value;
            }
        }

        /// <comment>The set of physical network adapters on the host.</comment>
        /// <remarks>This reflects the physical network adapters available on the host, listed by PCI device ID.</remarks>
        [System.Xml.Serialization.XmlElementAttribute("pnic", Order=2)]
        public PhysicalNic[] pnic {
            get {
                return this.pnicField;
            }
            set {
                this.pnicField = value;
            }
        }

        /// <comment>The set of virtual network adapters on the host.</comment>
        [System.Xml.Serialization.XmlElementAttribute("vnic", Order=3)]
        public HostVirtualNic[] vnic {
            get {
                return this.vnicField;
            }
            set {
                this.vnicField = value;
            }
        }

        /// <comment>The set of virtual network adapters used for service console.</comment>
        [System.Xml.Serialization.XmlElementAttribute("consoleVnic", Order=4)]
        public HostVirtualNic[] consoleVnic {
            get {
                return this.consoleVnicField;
            }
            set {
                this.consoleVnicField = value;
            }
        }

        /// <comment>The DNS client configuration.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public HostDnsConfig dnsConfig {
            get {
                return this.dnsConfigField;
            }
            set {
                this.dnsConfigField = value;
            }
        }

        /// <comment>The IP route configuration.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public HostIpRouteConfig ipRouteConfig {
            get {
                return this.ipRouteConfigField;
            }
            set {
                this.ipRouteConfigField = value;
            }
        }

        /// <comment>The IP route configuration for the service console.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public HostIpRouteConfig consoleIpRouteConfig {
            get {
                return this.consoleIpRouteConfigField;
            }
            set {
                this.consoleIpRouteConfigField = value;
            }
        }
    }

    /// <comment>Aggregation structure, defines the volume and the directory under which the file system is mounted.</comment>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostFileSystemMountInfo : DynamicData {
        private HostMountInfo mountInfoField;

        private HostFileSystemVolume volumeField;

        /// <comment>Where is the volume mounted and what is the access mode on it.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public HostMountInfo mountInfo {
            get {
                return this.mountInfoField;
            }
            set {
                this.mountInfoField = value;
            }
        }

        /// <comment>The file system volume.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public HostFileSystemVolume volume {
            get {
                return this.volumeField;
            }
            set {
                this.volumeField = value;
            }
        }
    }

    /// <comment>Mount information</comment>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostMountInfo : DynamicData {
        private string pathField;

        private string accessModeField;

        /// <comment>Path of the directory where the file system is mounted.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string path {
            get {
                return this.pathField;
            }
            set {
                this.pathField = value;
            }
        }

        /// <comment>Access mode.</comment>
        /// <remarks>
        /// The possible values are listed in HostMountMode,
        /// "readWrite" or "readOnly".
        /// </remarks>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string accessMode {
            get {
                return this.accessModeField;
            }
            set {
                this.accessModeField = value;
            }
        }
    }

    /// <comment>Volume level information about file system.</comment>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HostLocalFileSystemVolume))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HostVmfsVolume))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HostNasVolume))]
    public class HostFileSystemVolume : DynamicData {
        private string typeField;

        private string nameField;

        private long capacityField;

        /// <comment>Type of volume.</comment>
        /// <remarks>
        /// Possible values , see HostFileSystemVolumeFileSystemType.
        /// This is mandatory.
        /// </remarks>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }

        /// <comment>Label of volume.</comment>
        /// <remarks>
        /// Mandatory, is the label for local VMFS volumes,
        /// empty for other local non-VMFS volume and for NAS it is
        /// the local display name mapped to the NAS volume.
        /// </remarks>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        /// <comment>Capacity of the volume in bytes.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public long capacity {
            get {
                return this.capacityField;
            }
            set {
                this.capacityField = value;
            }
        }
    }

    /// <comment>Defines a VMFS volume, the majorVersion tells if this is VMFS-2 or VMFS-3.</comment>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostVmfsVolume : HostFileSystemVolume {
        private int blockSizeMbField;

        private int maxBlocksField;

        private int majorVersionField;

        private string versionField;

        private string uuidField;

        private HostScsiDiskPartition[] extentField;

        private bool vmfsUpgradableField;

        /// <comment>The size of the file block in this file system.</comment>
        /// <remarks>In MB.</remarks>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int blockSizeMb {
            get {
                return this.blockSizeMbField;
            }
            set {
                this.blockSizeMbField = value;
            }
        }

        /// <comment>The maximal number of file blocks.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int maxBlocks {
            get {
                return this.maxBlocksField;
            }
            set {
                this.maxBlocksField = value;
            }
        }

        /// <comment>The major version of the file system.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int majorVersion {
            get {
                return this.majorVersionField;
            }
            set {
                this.majorVersionField = value;
            }
        }

        /// <comment>The exact version of the file system.</comment>
        /// <remarks>
        /// This is a read-only field generated by the system for
        /// the VMFS volumes, the possible values are vmfs-2.xx or vmfs-3.xx.
        /// </remarks>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }

        /// <comment>Universally unique identifier associated with this VMFS volume.</comment>
        /// <remarks>This is a read-only field generated by the system.</remarks>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string uuid {
            get {
                return this.uuidField;
            }
            set {
                this.uuidField = value;
            }
        }

        /// <comment>SCSI partitions on which this file system resides.</comment>
        [System.Xml.Serialization.XmlElementAttribute("extent", Order=5)]
        public HostScsiDiskPartition[] extent {
            get {
                return this.extentField;
            }
            set {
                this.extentField = value;
            }
        }

        /// <comment>True if an upgrade is possible; false otherwise.</comment>
        /// <remarks>This is a read-only field generated by the system.</remarks>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public bool vmfsUpgradable {
            get {
                return this.vmfsUpgradableField;
            }
            set {
                this.vmfsUpgradableField = value;
            }
        }
    }

    /// <comment>Aggregation structure that defines a local volume.</comment>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostLocalFileSystemVolume : HostFileSystemVolume {
        private string deviceField;

        /// <comment>The device path of the volume.</comment>
        /// <remarks>For example, /vmfs/devices/disks/vmhba0:1:0:0.</remarks>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string device {
            get {
                return this.deviceField;
            }
            set {
                this.deviceField = value;
            }
        }
    }

    /// <comment>Aggregation of a NAS volume with NAS specific information.</comment>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostNasVolume : HostFileSystemVolume {
        private string remoteHostField;

        private string remotePathField;

        /// <comment>Name or IP address of the NAS file server.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string remoteHost {
            get {
                return this.remoteHostField;
            }
            set {
                this.remoteHostField = value;
            }
        }

        /// <comment>Path exported by the file server.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string remotePath {
            get {
                return this.remotePathField;
            }
            set {
                this.remotePathField = value;
            }
        }
    }

    /// <comment>List of volumes that are mounted (accessible) on a host.</comment>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostFileSystemVolumeInfo : DynamicData {
        private string[] volumeTypeListField;

        private HostFileSystemMountInfo[] mountInfoField;

        /// <comment>List of volume types.</comment>
        /// <remarks>
        /// An implementation of the host file system may
        /// choose to support diferent volume types, the possible values are listed for
        /// the type member for HostFileSystemVolume.
        /// </remarks>
        [System.Xml.Serialization.XmlElementAttribute("volumeTypeList", Order=0)]
        public string[] volumeTypeList {
            get {
                return this.volumeTypeListField;
            }
            set {
                this.volumeTypeListField = value;
            }
        }

        /// <comment>List of volume and mount directory pairs.</comment>
        [System.Xml.Serialization.XmlElementAttribute("mountInfo", Order=1)]
        public HostFileSystemMountInfo[] mountInfo {
            get {
                return this.mountInfoField;
            }
            set {
                this.mountInfoField = value;
            }
        }
    }

    /// <comment>Defines the current policy for a specific logical unit.</comment>
    /// <remarks>A client can change the policy through an optional ReconfigureMultipathPath parameter. The policy changes are persitent across system reboots.</remarks>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HostMultipathInfoFixedLogicalUnitPolicy))]
    public class HostMultipathInfoLogicalUnitPolicy : DynamicData {
        private string policyField;

        /// <comment>The path selection policy.</comment>
        /// <remarks>The path selection options are listed in HostMultipathInfoPathSelectionPolicy. This value is a string.</remarks>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string policy {
            get {
                return this.policyField;
            }
            set {
                this.policyField = value;
            }
        }
    }

    /// <comment>The fixed multipath policy, indicates the "preferable" path is the unique active path used to access a specific logical unit.</comment>
    /// <remarks>If that path is broken, all other enabled paths are attempted. If none works, an IO failure is indicated.</remarks>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostMultipathInfoFixedLogicalUnitPolicy : HostMultipathInfoLogicalUnitPolicy {
        private string preferField;

        /// <comment>The preferable path.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string prefer {
            get {
                return this.preferField;
            }
            set {
                this.preferField = value;
            }
        }
    }

    /// <comment>Defines an existing path.</comment>
    /// <remarks>Each path has different status at a given point in time. The clients can choose to disable or enable a path through an optional ReconfigureMultipathPath parameter.</remarks>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostMultipathInfoPath : DynamicData {
        private string keyField;

        private string nameField;

        private string pathStateField;

        private string adapterField;

        private string lunField;

        private HostTargetTransport transportField;

        /// <comment>The path identifier.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }

        /// <comment>The peripheral device name.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        /// <comment>The path state.</comment>
        /// <remarks>
        /// The path state is one of the states listed in HostMultipathStateInfoPathState.
        /// </remarks>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string pathState {
            get {
                return this.pathStateField;
            }
            set {
                this.pathStateField = value;
            }
        }

        /// <comment>The host bus adapter identifier.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string adapter {
            get {
                return this.adapterField;
            }
            set {
                this.adapterField = value;
            }
        }

        /// <comment>The logical unit number.</comment>
        /// <remarks>
        /// The value is the SCSI logical unit number (SCSI-LUN) assigned
        /// by the storage provider, and represents the transport-relative address
        /// of the logical unit. As defined by <i>SAM4</i>, this is a 64-bit
        /// number. The address method is contained in the most significant bits
        /// (15-14) and is indicated by one of the values defined in the
        /// HostScsiTopologyLunAddressingMethod enumeration. The bus
        /// number is contained in bits 13-8 as well as identified by the
        /// method. The least significant 8 bits contain the actual lun number.
        /// </remarks>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string lun {
            get {
                return this.lunField;
            }
            set {
                this.lunField = value;
            }
        }

        /// <comment>Additional transport-specific information about the storage transport.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public HostTargetTransport transport {
            get {
                return this.transportField;
            }
            set {
                this.transportField = value;
            }
        }
    }

    /// <comment>Properties common to all types SCSI transports, including all transport-related information is Internet SCSI, parallel SCSI, Fibre Channel and block adapters.</comment>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HostBlockAdapterTargetTransport))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HostFibreChannelTargetTransport))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HostInternetScsiTargetTransport))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HostParallelScsiTargetTransport))]
    public class HostTargetTransport : DynamicData {
    }

    /// <comment>The class defines the sotrage access transport specific information for the Internet SCSI.</comment>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostInternetScsiTargetTransport : HostTargetTransport {
        private string iScsiNameField;

        private string iScsiAliasField;

        private string[] addressField;

        /// <comment>iSCSI name for this initiator.</comment>
        /// <remarks>
        /// This is the iqn formatted canonical name associated with this SCSI target.
        /// iSCSI name is a combination of the type, date, naming authority and unique identifier.
        /// See IETF rfc3720 section 3.2.6 for more details.
        /// </remarks>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string iScsiName {
            get {
                return this.iScsiNameField;
            }
            set {
                this.iScsiNameField = value;
            }
        }

        /// <comment>Proposed iSCSI name for an initiator.</comment>
        /// <remarks>
        /// This is it a free form text supplied by storage administrator for debugging purposes.
        /// iSCSI alias is up to 255 bytes of text. See IETF rfc3720 section 3.2.6.2 for more details.
        /// </remarks>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string iScsiAlias {
            get {
                return this.iScsiAliasField;
            }
            set {
                this.iScsiAliasField = value;
            }
        }

        /// <comment>List of IP addresses (and TCP port numbers) that resolve to this target.</comment>
        /// <remarks>
        /// An array of IP address string in a host:port format.
        /// Every host address  is an IP address (and optional TCP port number)
        /// that resolves to this same iSCSI device.
        /// In other words, multiple IP addresses provide multiple connection
        /// schemes to access the same storage.
        /// </remarks>
        [System.Xml.Serialization.XmlElementAttribute("address", Order=2)]
        public string[] address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
    }

    /// <comment>Fibre Channel transport.</comment>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostFibreChannelTargetTransport : HostTargetTransport {
        private long portWorldWideNameField;

        private long nodeWorldWideNameField;

        /// <comment>Port WWN.</comment>
        /// <remarks>
        /// World Wide Name are the Fibre Channel standard composed by 64 bit value.
        /// Top 12 bits are a constant prefix followed by 48 bit unique in one of two formats.
        /// The Name-Identifiers are defined in ANSI INCITS 346-2001 Fibre Channel Name Services (FC-GS-3)
        /// and Fibre Channel Fabric Generic Requirements (FC-FLA).
        /// </remarks>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public long portWorldWideName {
            get {
                return this.portWorldWideNameField;
            }
            set {
                this.portWorldWideNameField = value;
            }
        }

        /// <comment>Node WWN.</comment>
        /// <remarks>
        /// World Wide Name are the Fibre Channel standard composed by 64 bit value.
        /// Top 12 bits are a constant prefix followed by 48 bit unique in one of two formats.
        /// The Name-Identifiers are defined in ANSI INCITS 346-2001 Fibre Channel Name Services (FC-GS-3)
        /// and Fibre Channel Fabric Generic Requirements (FC-FLA).
        /// </remarks>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public long nodeWorldWideName {
            get {
                return this.nodeWorldWideNameField;
            }
            set {
                this.nodeWorldWideNameField = value;
            }
        }
    }

    /// <comment>The class represents additional transport information for the block adapter transport.</comment>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostBlockAdapterTargetTransport : HostTargetTransport {
    }

    /// <comment>The class represents additional transport information for the Paralel SCSI protocol.</comment>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostParallelScsiTargetTransport : HostTargetTransport {
    }

    /// <comment>Logical unit information.</comment>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostMultipathInfoLogicalUnit : DynamicData {
        private string keyField;

        private string idField;

        private string lunField;

        private HostMultipathInfoPath[] pathField;

        private HostMultipathInfoLogicalUnitPolicy policyField;

        /// <comment>The logical unit identifier.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }

        /// <comment>SCSI identifier</comment>
        /// <remarks>The peripheral device identifier, one of the identifiers exported by the peripheral device.</remarks>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        /// <comment>The logical unit number.</comment>
        /// <remarks>
        /// The value is the SCSI logical unit number (SCSI-LUN) assigned
        /// by the storage provider, and represents the transport-relative address
        /// of the logical unit. As defined by <i>SAM4</i>, this is a 64-bit
        /// number. The address method is contained in the most significant bits
        /// (15-14) and is indicated by one of the values defined in the
        /// HostScsiTopologyLunAddressingMethod enumeration. The bus
        /// number is contained in bits 13-8 as well as identified by the
        /// method. The least significant 8 bits contain the actual lun number.
        /// </remarks>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string lun {
            get {
                return this.lunField;
            }
            set {
                this.lunField = value;
            }
        }

        /// <comment>The set of paths defined for the this logical unit.</comment>
        [System.Xml.Serialization.XmlElementAttribute("path", Order=3)]
        public HostMultipathInfoPath[] path {
            get {
                return this.pathField;
            }
            set {
                this.pathField = value;
            }
        }

        /// <comment>item about multipathing.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public HostMultipathInfoLogicalUnitPolicy policy {
            get {
                return this.policyField;
            }
            set {
                this.policyField = value;
            }
        }
    }

    /// <comment>Enhancement of the HostStorageDeviceInfo structure.</comment>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostMultipathInfo : DynamicData {
        private HostMultipathInfoLogicalUnit[] lunField;

        /// <comment>Set of mappings of LUN to paths.</comment>
        [System.Xml.Serialization.XmlElementAttribute("lun", Order=0)]
        public HostMultipathInfoLogicalUnit[] lun {
            get {
                return this.lunField;
            }
            set {
                this.lunField = value;
            }
        }
    }

    /// <comment>A data object that defines the target scan results.</comment>
    /// <remarks>This is equivalent to the HostScsiDisk, with a target element between the adapter and LUN elements.</remarks>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostScsiTopologyLun : DynamicData {
        private string keyField;

        private int lunField;

        private string scsiLunField;

        /// <comment>LUN identifier.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }

        /// <comment>Logical unit number.</comment>
        /// <remarks>
        /// The value is the SCSI logical unit number (SCSI-LUN) assigned by the storage provider, and represents the
        /// transport-relative address of the logical unit.
        /// As defined by SAM4, this is a 64-bit number.
        /// The address method contained in the most significant bits (15-14),
        /// and is indicated by one of the values defined in the HostScsiTopologyLunAddressingMethod
        /// enumeration. The bus number is contained in bits 13-8 as well as identified by the method.
        /// The least significant 8 bits contain the actual lun number.
        /// </remarks>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int lun {
            get {
                return this.lunField;
            }
            set {
                this.lunField = value;
            }
        }

        /// <comment>The SCSI-3 logical unit number (SCSI-LUN) encoded in the PRES canonical address encoding.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string scsiLun {
            get {
                return this.scsiLunField;
            }
            set {
                this.scsiLunField = value;
            }
        }
    }

    /// <comment>This structure defines each target on every scanned adapter.</comment>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostScsiTopologyTarget : DynamicData {
        private string keyField;

        private int targetField;

        private HostScsiTopologyLun[] lunField;

        private HostTargetTransport transportField;

        /// <comment>Target identifier</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }

        /// <comment>Transport-relative target address for this target.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int target {
            get {
                return this.targetField;
            }
            set {
                this.targetField = value;
            }
        }

        /// <comment>Logical units discovered on the scan of this target.</comment>
        [System.Xml.Serialization.XmlElementAttribute("lun", Order=2)]
        public HostScsiTopologyLun[] lun {
            get {
                return this.lunField;
            }
            set {
                this.lunField = value;
            }
        }

        /// <comment>Additional transport-specific information, such as the port world wide name.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public HostTargetTransport transport {
            get {
                return this.transportField;
            }
            set {
                this.transportField = value;
            }
        }
    }

    /// <comment>This structure defines each SCSI adapter on the host.</comment>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostScsiTopologyInterface : DynamicData {
        private string keyField;

        private string adapterField;

        private HostScsiTopologyTarget[] targetField;

        /// <comment>Adapter identification string</comment>
        /// <remarks>The key contains the device name of the adater participated in the discovery.</remarks>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }

        /// <comment>Host SCSI Adapter.</comment>
        /// <remarks>The adapter member holds a string key to refer the actual adapter detail information.</remarks>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string adapter {
            get {
                return this.adapterField;
            }
            set {
                this.adapterField = value;
            }
        }

        /// <comment>Targets on this adapter.</comment>
        /// <remarks>An array of results for target scanning operations.</remarks>
        [System.Xml.Serialization.XmlElementAttribute("target", Order=2)]
        public HostScsiTopologyTarget[] target {
            get {
                return this.targetField;
            }
            set {
                this.targetField = value;
            }
        }
    }

    /// <comment>This data object type keeps the scan results performed by the storage provider</comment>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostScsiTopology : DynamicData {
        private HostScsiTopologyInterface[] adapterField;

        /// <comment>Discoverd SCSI adapters.</comment>
        [System.Xml.Serialization.XmlElementAttribute("adapter", Order=0)]
        public HostScsiTopologyInterface[] adapter {
            get {
                return this.adapterField;
            }
            set {
                this.adapterField = value;
            }
        }
    }

    /// <comment>Internet SCSI-specific information on a static target or on a send target of an Internet SCSI host bus adapter.</comment>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostInternetScsiHbaStaticTarget : DynamicData {
        private string addressField;

        private int portField;

        private bool portFieldSpecified;

        private string iScsiNameField;

        /// <comment>IP address where the storage system is listening.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }

        /// <comment>Port number where storage system is listening.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int port {
            get {
                return this.portField;
            }
            set {
                this.portField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool portSpecified {
            get {
                return this.portFieldSpecified;
            }
            set {
                this.portFieldSpecified = value;
            }
        }

        /// <comment>The storage system's iSCSI name.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string iScsiName {
            get {
                return this.iScsiNameField;
            }
            set {
                this.iScsiNameField = value;
            }
        }
    }

    /// <comment>Send target information for Internet SCSI host bus adapters.</comment>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostInternetScsiHbaSendTarget : DynamicData {
        private string addressField;

        private int portField;

        private bool portFieldSpecified;

        /// <comment>IP address.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }

        /// <comment>Port number from the HBA</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int port {
            get {
                return this.portField;
            }
            set {
                this.portField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool portSpecified {
            get {
                return this.portFieldSpecified;
            }
            set {
                this.portFieldSpecified = value;
            }
        }
    }

    /// <comment>Internet SCSI-specific information pertaining to IP configuration of the Internet SCSI host bus adapter.</comment>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostInternetScsiHbaIPProperties : DynamicData {
        private string macField;

        private string addressField;

        private bool dhcpConfigurationEnabledField;

        private string subnetMaskField;

        private string defaultGatewayField;

        private string primaryDnsServerAddressField;

        private string alternateDnsServerAddressField;

        /// <comment>MAC address.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string mac {
            get {
                return this.macField;
            }
            set {
                this.macField = value;
            }
        }

        /// <comment>IP address.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }

        /// <comment>True if DHCP is enabled; false otherwise.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool dhcpConfigurationEnabled {
            get {
                return this.dhcpConfigurationEnabledField;
            }
            set {
                this.dhcpConfigurationEnabledField = value;
            }
        }

        /// <comment>Mask for subnet.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string subnetMask {
            get {
                return this.subnetMaskField;
            }
            set {
                this.subnetMaskField = value;
            }
        }

        /// <comment>Default gateway address.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string defaultGateway {
            get {
                return this.defaultGatewayField;
            }
            set {
                this.defaultGatewayField = value;
            }
        }

        /// <comment>Primary DNS server.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string primaryDnsServerAddress {
            get {
                return this.primaryDnsServerAddressField;
            }
            set {
                this.primaryDnsServerAddressField = value;
            }
        }

        /// <comment>Alternate DNS server.</comment>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string alternateDnsServerAddress {
            get {
                return this.alternateDnsServerAddressField;
            }
            set {
                this.alternateDnsServerAddressField = value;
            }
        }
    }
}
