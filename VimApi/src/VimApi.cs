#pragma warning disable 1591

namespace VimApi {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public partial class HostInternetScsiHbaIPCapabilities : DynamicData {
        
        private bool addressSettableField;
        
        private bool ipConfigurationMethodSettableField;
        
        private bool subnetMaskSettableField;
        
        private bool defaultGatewaySettableField;
        
        private bool primaryDnsServerAddressSettableField;
        
        private bool alternateDnsServerAddressSettableField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool addressSettable {
            get {
                return this.addressSettableField;
            }
            set {
                this.addressSettableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool ipConfigurationMethodSettable {
            get {
                return this.ipConfigurationMethodSettableField;
            }
            set {
                this.ipConfigurationMethodSettableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool subnetMaskSettable {
            get {
                return this.subnetMaskSettableField;
            }
            set {
                this.subnetMaskSettableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool defaultGatewaySettable {
            get {
                return this.defaultGatewaySettableField;
            }
            set {
                this.defaultGatewaySettableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public bool primaryDnsServerAddressSettable {
            get {
                return this.primaryDnsServerAddressSettableField;
            }
            set {
                this.primaryDnsServerAddressSettableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public bool alternateDnsServerAddressSettable {
            get {
                return this.alternateDnsServerAddressSettableField;
            }
            set {
                this.alternateDnsServerAddressSettableField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public partial class HostInternetScsiHbaAuthenticationProperties : DynamicData {
        
        private bool chapAuthEnabledField;
        
        private string chapNameField;
        
        private string chapSecretField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool chapAuthEnabled {
            get {
                return this.chapAuthEnabledField;
            }
            set {
                this.chapAuthEnabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string chapName {
            get {
                return this.chapNameField;
            }
            set {
                this.chapNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string chapSecret {
            get {
                return this.chapSecretField;
            }
            set {
                this.chapSecretField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public partial class HostInternetScsiHbaAuthenticationCapabilities : DynamicData {
        
        private bool chapAuthSettableField;
        
        private bool krb5AuthSettableField;
        
        private bool srpAuthSettableField;
        
        private bool spkmAuthSettableField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool chapAuthSettable {
            get {
                return this.chapAuthSettableField;
            }
            set {
                this.chapAuthSettableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool krb5AuthSettable {
            get {
                return this.krb5AuthSettableField;
            }
            set {
                this.krb5AuthSettableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool srpAuthSettable {
            get {
                return this.srpAuthSettableField;
            }
            set {
                this.srpAuthSettableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool spkmAuthSettable {
            get {
                return this.spkmAuthSettableField;
            }
            set {
                this.spkmAuthSettableField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public partial class HostInternetScsiHbaDiscoveryProperties : DynamicData {
        
        private bool iSnsDiscoveryEnabledField;
        
        private string iSnsDiscoveryMethodField;
        
        private string iSnsHostField;
        
        private bool slpDiscoveryEnabledField;
        
        private string slpDiscoveryMethodField;
        
        private string slpHostField;
        
        private bool staticTargetDiscoveryEnabledField;
        
        private bool sendTargetsDiscoveryEnabledField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool iSnsDiscoveryEnabled {
            get {
                return this.iSnsDiscoveryEnabledField;
            }
            set {
                this.iSnsDiscoveryEnabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string iSnsDiscoveryMethod {
            get {
                return this.iSnsDiscoveryMethodField;
            }
            set {
                this.iSnsDiscoveryMethodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string iSnsHost {
            get {
                return this.iSnsHostField;
            }
            set {
                this.iSnsHostField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool slpDiscoveryEnabled {
            get {
                return this.slpDiscoveryEnabledField;
            }
            set {
                this.slpDiscoveryEnabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string slpDiscoveryMethod {
            get {
                return this.slpDiscoveryMethodField;
            }
            set {
                this.slpDiscoveryMethodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string slpHost {
            get {
                return this.slpHostField;
            }
            set {
                this.slpHostField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public bool staticTargetDiscoveryEnabled {
            get {
                return this.staticTargetDiscoveryEnabledField;
            }
            set {
                this.staticTargetDiscoveryEnabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public bool sendTargetsDiscoveryEnabled {
            get {
                return this.sendTargetsDiscoveryEnabledField;
            }
            set {
                this.sendTargetsDiscoveryEnabledField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public partial class HostInternetScsiHbaDiscoveryCapabilities : DynamicData {
        
        private bool iSnsDiscoverySettableField;
        
        private bool slpDiscoverySettableField;
        
        private bool staticTargetDiscoverySettableField;
        
        private bool sendTargetsDiscoverySettableField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool iSnsDiscoverySettable {
            get {
                return this.iSnsDiscoverySettableField;
            }
            set {
                this.iSnsDiscoverySettableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool slpDiscoverySettable {
            get {
                return this.slpDiscoverySettableField;
            }
            set {
                this.slpDiscoverySettableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool staticTargetDiscoverySettable {
            get {
                return this.staticTargetDiscoverySettableField;
            }
            set {
                this.staticTargetDiscoverySettableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool sendTargetsDiscoverySettable {
            get {
                return this.sendTargetsDiscoverySettableField;
            }
            set {
                this.sendTargetsDiscoverySettableField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HostBlockHba))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HostInternetScsiHba))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HostFibreChannelHba))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HostParallelScsiHba))]
    public partial class HostHostBusAdapter : DynamicData {
        
        private string keyField;
        
        private string deviceField;
        
        private int busField;
        
        private string statusField;
        
        private string modelField;
        
        private string driverField;
        
        private string pciField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string device {
            get {
                return this.deviceField;
            }
            set {
                this.deviceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int bus {
            get {
                return this.busField;
            }
            set {
                this.busField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string model {
            get {
                return this.modelField;
            }
            set {
                this.modelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string driver {
            get {
                return this.driverField;
            }
            set {
                this.driverField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string pci {
            get {
                return this.pciField;
            }
            set {
                this.pciField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public partial class HostInternetScsiHba : HostHostBusAdapter {
        
        private bool isSoftwareBasedField;
        
        private HostInternetScsiHbaDiscoveryCapabilities discoveryCapabilitiesField;
        
        private HostInternetScsiHbaDiscoveryProperties discoveryPropertiesField;
        
        private HostInternetScsiHbaAuthenticationCapabilities authenticationCapabilitiesField;
        
        private HostInternetScsiHbaAuthenticationProperties authenticationPropertiesField;
        
        private HostInternetScsiHbaIPCapabilities ipCapabilitiesField;
        
        private HostInternetScsiHbaIPProperties ipPropertiesField;
        
        private string iScsiNameField;
        
        private string iScsiAliasField;
        
        private HostInternetScsiHbaSendTarget[] configuredSendTargetField;
        
        private HostInternetScsiHbaStaticTarget[] configuredStaticTargetField;
        
        private int maxSpeedMbField;
        
        private bool maxSpeedMbFieldSpecified;
        
        private int currentSpeedMbField;
        
        private bool currentSpeedMbFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool isSoftwareBased {
            get {
                return this.isSoftwareBasedField;
            }
            set {
                this.isSoftwareBasedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public HostInternetScsiHbaDiscoveryCapabilities discoveryCapabilities {
            get {
                return this.discoveryCapabilitiesField;
            }
            set {
                this.discoveryCapabilitiesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public HostInternetScsiHbaDiscoveryProperties discoveryProperties {
            get {
                return this.discoveryPropertiesField;
            }
            set {
                this.discoveryPropertiesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public HostInternetScsiHbaAuthenticationCapabilities authenticationCapabilities {
            get {
                return this.authenticationCapabilitiesField;
            }
            set {
                this.authenticationCapabilitiesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public HostInternetScsiHbaAuthenticationProperties authenticationProperties {
            get {
                return this.authenticationPropertiesField;
            }
            set {
                this.authenticationPropertiesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public HostInternetScsiHbaIPCapabilities ipCapabilities {
            get {
                return this.ipCapabilitiesField;
            }
            set {
                this.ipCapabilitiesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public HostInternetScsiHbaIPProperties ipProperties {
            get {
                return this.ipPropertiesField;
            }
            set {
                this.ipPropertiesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string iScsiName {
            get {
                return this.iScsiNameField;
            }
            set {
                this.iScsiNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string iScsiAlias {
            get {
                return this.iScsiAliasField;
            }
            set {
                this.iScsiAliasField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("configuredSendTarget", Order=9)]
        public HostInternetScsiHbaSendTarget[] configuredSendTarget {
            get {
                return this.configuredSendTargetField;
            }
            set {
                this.configuredSendTargetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("configuredStaticTarget", Order=10)]
        public HostInternetScsiHbaStaticTarget[] configuredStaticTarget {
            get {
                return this.configuredStaticTargetField;
            }
            set {
                this.configuredStaticTargetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public int maxSpeedMb {
            get {
                return this.maxSpeedMbField;
            }
            set {
                this.maxSpeedMbField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool maxSpeedMbSpecified {
            get {
                return this.maxSpeedMbFieldSpecified;
            }
            set {
                this.maxSpeedMbFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public int currentSpeedMb {
            get {
                return this.currentSpeedMbField;
            }
            set {
                this.currentSpeedMbField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool currentSpeedMbSpecified {
            get {
                return this.currentSpeedMbFieldSpecified;
            }
            set {
                this.currentSpeedMbFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public partial class HostFibreChannelHba : HostHostBusAdapter {
        
        private long portWorldWideNameField;
        
        private long nodeWorldWideNameField;
        
        private FibreChannelPortType portTypeField;
        
        private long speedField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public long portWorldWideName {
            get {
                return this.portWorldWideNameField;
            }
            set {
                this.portWorldWideNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public long nodeWorldWideName {
            get {
                return this.nodeWorldWideNameField;
            }
            set {
                this.nodeWorldWideNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public FibreChannelPortType portType {
            get {
                return this.portTypeField;
            }
            set {
                this.portTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public long speed {
            get {
                return this.speedField;
            }
            set {
                this.speedField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public partial class HostBlockHba : HostHostBusAdapter {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public partial class HostParallelScsiHba : HostHostBusAdapter {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public partial class HostStorageDeviceInfo : DynamicData {
        
        private HostHostBusAdapter[] hostBusAdapterField;
        
        private ScsiLun[] scsiLunField;
        
        private HostScsiTopology scsiTopologyField;
        
        private HostMultipathInfo multipathInfoField;
        
        private bool softwareInternetScsiEnabledField;
        
        [System.Xml.Serialization.XmlElementAttribute("hostBusAdapter", Order=0)]
        public HostHostBusAdapter[] hostBusAdapter {
            get {
                return this.hostBusAdapterField;
            }
            set {
                this.hostBusAdapterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("scsiLun", Order=1)]
        public ScsiLun[] scsiLun {
            get {
                return this.scsiLunField;
            }
            set {
                this.scsiLunField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public HostScsiTopology scsiTopology {
            get {
                return this.scsiTopologyField;
            }
            set {
                this.scsiTopologyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public HostMultipathInfo multipathInfo {
            get {
                return this.multipathInfoField;
            }
            set {
                this.multipathInfoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public bool softwareInternetScsiEnabled {
            get {
                return this.softwareInternetScsiEnabledField;
            }
            set {
                this.softwareInternetScsiEnabledField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public partial class ServiceConsoleReservationInfo : DynamicData {
        
        private long serviceConsoleReservedCfgField;
        
        private long serviceConsoleReservedField;
        
        private long unreservedField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public long serviceConsoleReservedCfg {
            get {
                return this.serviceConsoleReservedCfgField;
            }
            set {
                this.serviceConsoleReservedCfgField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public long serviceConsoleReserved {
            get {
                return this.serviceConsoleReservedField;
            }
            set {
                this.serviceConsoleReservedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public long unreserved {
            get {
                return this.unreservedField;
            }
            set {
                this.unreservedField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public partial class HostHyperThreadScheduleInfo : DynamicData {
        
        private bool availableField;
        
        private bool activeField;
        
        private bool configField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool available {
            get {
                return this.availableField;
            }
            set {
                this.availableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool active {
            get {
                return this.activeField;
            }
            set {
                this.activeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool config {
            get {
                return this.configField;
            }
            set {
                this.configField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public partial class HostConfigInfo : DynamicData {
        
        private ManagedObjectReference hostField;
        
        private AboutInfo productField;
        
        private HostHyperThreadScheduleInfo hyperThreadField;
        
        private ServiceConsoleReservationInfo consoleReservationField;
        
        private HostStorageDeviceInfo storageDeviceField;
        
        private HostFileSystemVolumeInfo fileSystemVolumeField;
        
        private HostNetworkInfo networkField;
        
        private HostVMotionInfo vmotionField;
        
        private HostNetCapabilities capabilitiesField;
        
        private HostNetOffloadCapabilities offloadCapabilitiesField;
        
        private HostServiceInfo serviceField;
        
        private HostFirewallInfo firewallField;
        
        private HostAutoStartManagerConfig autoStartField;
        
        private HostDiagnosticPartition activeDiagnosticPartitionField;
        
        private OptionValue[] optionField;
        
        private OptionDef[] optionDefField;
        
        private string datastorePrincipalField;
        
        private HostSystemResourceInfo systemResourcesField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public ManagedObjectReference host {
            get {
                return this.hostField;
            }
            set {
                this.hostField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public AboutInfo product {
            get {
                return this.productField;
            }
            set {
                this.productField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public HostHyperThreadScheduleInfo hyperThread {
            get {
                return this.hyperThreadField;
            }
            set {
                this.hyperThreadField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public ServiceConsoleReservationInfo consoleReservation {
            get {
                return this.consoleReservationField;
            }
            set {
                this.consoleReservationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public HostStorageDeviceInfo storageDevice {
            get {
                return this.storageDeviceField;
            }
            set {
                this.storageDeviceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public HostFileSystemVolumeInfo fileSystemVolume {
            get {
                return this.fileSystemVolumeField;
            }
            set {
                this.fileSystemVolumeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public HostNetworkInfo network {
            get {
                return this.networkField;
            }
            set {
                this.networkField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public HostVMotionInfo vmotion {
            get {
                return this.vmotionField;
            }
            set {
                this.vmotionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public HostNetCapabilities capabilities {
            get {
                return this.capabilitiesField;
            }
            set {
                this.capabilitiesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public HostNetOffloadCapabilities offloadCapabilities {
            get {
                return this.offloadCapabilitiesField;
            }
            set {
                this.offloadCapabilitiesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public HostServiceInfo service {
            get {
                return this.serviceField;
            }
            set {
                this.serviceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public HostFirewallInfo firewall {
            get {
                return this.firewallField;
            }
            set {
                this.firewallField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public HostAutoStartManagerConfig autoStart {
            get {
                return this.autoStartField;
            }
            set {
                this.autoStartField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public HostDiagnosticPartition activeDiagnosticPartition {
            get {
                return this.activeDiagnosticPartitionField;
            }
            set {
                this.activeDiagnosticPartitionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("option", Order=14)]
        public OptionValue[] option {
            get {
                return this.optionField;
            }
            set {
                this.optionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("optionDef", Order=15)]
        public OptionDef[] optionDef {
            get {
                return this.optionDefField;
            }
            set {
                this.optionDefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public string datastorePrincipal {
            get {
                return this.datastorePrincipalField;
            }
            set {
                this.datastorePrincipalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public HostSystemResourceInfo systemResources {
            get {
                return this.systemResourcesField;
            }
            set {
                this.systemResourcesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public partial class HostAutoStartManagerConfig : DynamicData {
        
        private AutoStartDefaults defaultsField;
        
        private AutoStartPowerInfo[] powerInfoField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public AutoStartDefaults defaults {
            get {
                return this.defaultsField;
            }
            set {
                this.defaultsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("powerInfo", Order=1)]
        public AutoStartPowerInfo[] powerInfo {
            get {
                return this.powerInfoField;
            }
            set {
                this.powerInfoField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public partial class AutoStartDefaults : DynamicData {
        
        private bool enabledField;
        
        private bool enabledFieldSpecified;
        
        private int startDelayField;
        
        private bool startDelayFieldSpecified;
        
        private int stopDelayField;
        
        private bool stopDelayFieldSpecified;
        
        private bool waitForHeartbeatField;
        
        private bool waitForHeartbeatFieldSpecified;
        
        private string stopActionField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool enabledSpecified {
            get {
                return this.enabledFieldSpecified;
            }
            set {
                this.enabledFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int startDelay {
            get {
                return this.startDelayField;
            }
            set {
                this.startDelayField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool startDelaySpecified {
            get {
                return this.startDelayFieldSpecified;
            }
            set {
                this.startDelayFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int stopDelay {
            get {
                return this.stopDelayField;
            }
            set {
                this.stopDelayField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool stopDelaySpecified {
            get {
                return this.stopDelayFieldSpecified;
            }
            set {
                this.stopDelayFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool waitForHeartbeat {
            get {
                return this.waitForHeartbeatField;
            }
            set {
                this.waitForHeartbeatField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool waitForHeartbeatSpecified {
            get {
                return this.waitForHeartbeatFieldSpecified;
            }
            set {
                this.waitForHeartbeatFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string stopAction {
            get {
                return this.stopActionField;
            }
            set {
                this.stopActionField = value;
            }
        }
    }
}

#pragma warning restore 1591
