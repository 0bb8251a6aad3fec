namespace VimApi {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostConnectSpec : DynamicData {
        
        private string hostNameField;
        
        private int portField;
        
        private bool portFieldSpecified;
        
        private string userNameField;
        
        private string passwordField;
        
        private ManagedObjectReference vmFolderField;
        
        private bool forceField;
        
        private string vimAccountNameField;
        
        private string vimAccountPasswordField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string hostName {
            get {
                return this.hostNameField;
            }
            set {
                this.hostNameField = value;
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string userName {
            get {
                return this.userNameField;
            }
            set {
                this.userNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public ManagedObjectReference vmFolder {
            get {
                return this.vmFolderField;
            }
            set {
                this.vmFolderField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public bool force {
            get {
                return this.forceField;
            }
            set {
                this.forceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string vimAccountName {
            get {
                return this.vimAccountNameField;
            }
            set {
                this.vimAccountNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string vimAccountPassword {
            get {
                return this.vimAccountPasswordField;
            }
            set {
                this.vimAccountPasswordField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CustomFieldStringValue))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class CustomFieldValue : DynamicData {
        
        private int keyField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class CustomFieldStringValue : CustomFieldValue {
        
        private string valueField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class VirtualMachineConfigSummary : DynamicData {
        
        private string nameField;
        
        private bool templateField;
        
        private string vmPathNameField;
        
        private int memorySizeMBField;
        
        private bool memorySizeMBFieldSpecified;
        
        private int cpuReservationField;
        
        private bool cpuReservationFieldSpecified;
        
        private int memoryReservationField;
        
        private bool memoryReservationFieldSpecified;
        
        private int numCpuField;
        
        private bool numCpuFieldSpecified;
        
        private int numEthernetCardsField;
        
        private bool numEthernetCardsFieldSpecified;
        
        private int numVirtualDisksField;
        
        private bool numVirtualDisksFieldSpecified;
        
        private string uuidField;
        
        private string guestIdField;
        
        private string guestFullNameField;
        
        private string annotationField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool template {
            get {
                return this.templateField;
            }
            set {
                this.templateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string vmPathName {
            get {
                return this.vmPathNameField;
            }
            set {
                this.vmPathNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int memorySizeMB {
            get {
                return this.memorySizeMBField;
            }
            set {
                this.memorySizeMBField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool memorySizeMBSpecified {
            get {
                return this.memorySizeMBFieldSpecified;
            }
            set {
                this.memorySizeMBFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public int cpuReservation {
            get {
                return this.cpuReservationField;
            }
            set {
                this.cpuReservationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cpuReservationSpecified {
            get {
                return this.cpuReservationFieldSpecified;
            }
            set {
                this.cpuReservationFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public int memoryReservation {
            get {
                return this.memoryReservationField;
            }
            set {
                this.memoryReservationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool memoryReservationSpecified {
            get {
                return this.memoryReservationFieldSpecified;
            }
            set {
                this.memoryReservationFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int numCpu {
            get {
                return this.numCpuField;
            }
            set {
                this.numCpuField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool numCpuSpecified {
            get {
                return this.numCpuFieldSpecified;
            }
            set {
                this.numCpuFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public int numEthernetCards {
            get {
                return this.numEthernetCardsField;
            }
            set {
                this.numEthernetCardsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool numEthernetCardsSpecified {
            get {
                return this.numEthernetCardsFieldSpecified;
            }
            set {
                this.numEthernetCardsFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public int numVirtualDisks {
            get {
                return this.numVirtualDisksField;
            }
            set {
                this.numVirtualDisksField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool numVirtualDisksSpecified {
            get {
                return this.numVirtualDisksFieldSpecified;
            }
            set {
                this.numVirtualDisksFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string uuid {
            get {
                return this.uuidField;
            }
            set {
                this.uuidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string guestId {
            get {
                return this.guestIdField;
            }
            set {
                this.guestIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string guestFullName {
            get {
                return this.guestFullNameField;
            }
            set {
                this.guestFullNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public string annotation {
            get {
                return this.annotationField;
            }
            set {
                this.annotationField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class VirtualMachineQuickStats : DynamicData {
        
        private int overallCpuUsageField;
        
        private bool overallCpuUsageFieldSpecified;
        
        private int guestMemoryUsageField;
        
        private bool guestMemoryUsageFieldSpecified;
        
        private int hostMemoryUsageField;
        
        private bool hostMemoryUsageFieldSpecified;
        
        private ManagedEntityStatus guestHeartbeatStatusField;
        
        private int distributedCpuEntitlementField;
        
        private bool distributedCpuEntitlementFieldSpecified;
        
        private int distributedMemoryEntitlementField;
        
        private bool distributedMemoryEntitlementFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int overallCpuUsage {
            get {
                return this.overallCpuUsageField;
            }
            set {
                this.overallCpuUsageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool overallCpuUsageSpecified {
            get {
                return this.overallCpuUsageFieldSpecified;
            }
            set {
                this.overallCpuUsageFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int guestMemoryUsage {
            get {
                return this.guestMemoryUsageField;
            }
            set {
                this.guestMemoryUsageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool guestMemoryUsageSpecified {
            get {
                return this.guestMemoryUsageFieldSpecified;
            }
            set {
                this.guestMemoryUsageFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int hostMemoryUsage {
            get {
                return this.hostMemoryUsageField;
            }
            set {
                this.hostMemoryUsageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hostMemoryUsageSpecified {
            get {
                return this.hostMemoryUsageFieldSpecified;
            }
            set {
                this.hostMemoryUsageFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public ManagedEntityStatus guestHeartbeatStatus {
            get {
                return this.guestHeartbeatStatusField;
            }
            set {
                this.guestHeartbeatStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public int distributedCpuEntitlement {
            get {
                return this.distributedCpuEntitlementField;
            }
            set {
                this.distributedCpuEntitlementField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool distributedCpuEntitlementSpecified {
            get {
                return this.distributedCpuEntitlementFieldSpecified;
            }
            set {
                this.distributedCpuEntitlementFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public int distributedMemoryEntitlement {
            get {
                return this.distributedMemoryEntitlementField;
            }
            set {
                this.distributedMemoryEntitlementField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool distributedMemoryEntitlementSpecified {
            get {
                return this.distributedMemoryEntitlementFieldSpecified;
            }
            set {
                this.distributedMemoryEntitlementFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class VirtualMachineGuestSummary : DynamicData {
        
        private string guestIdField;
        
        private string guestFullNameField;
        
        private VirtualMachineToolsStatus toolsStatusField;
        
        private bool toolsStatusFieldSpecified;
        
        private string hostNameField;
        
        private string ipAddressField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string guestId {
            get {
                return this.guestIdField;
            }
            set {
                this.guestIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string guestFullName {
            get {
                return this.guestFullNameField;
            }
            set {
                this.guestFullNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public VirtualMachineToolsStatus toolsStatus {
            get {
                return this.toolsStatusField;
            }
            set {
                this.toolsStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool toolsStatusSpecified {
            get {
                return this.toolsStatusFieldSpecified;
            }
            set {
                this.toolsStatusFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string hostName {
            get {
                return this.hostNameField;
            }
            set {
                this.hostNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string ipAddress {
            get {
                return this.ipAddressField;
            }
            set {
                this.ipAddressField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class VirtualMachineQuestionInfo : DynamicData {
        
        private string idField;
        
        private string textField;
        
        private ChoiceOption choiceField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public ChoiceOption choice {
            get {
                return this.choiceField;
            }
            set {
                this.choiceField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class VirtualMachineRuntimeInfo : DynamicData {
        
        private ManagedObjectReference hostField;
        
        private VirtualMachineConnectionState connectionStateField;
        
        private VirtualMachinePowerState powerStateField;
        
        private bool toolsInstallerMountedField;
        
        private System.DateTime suspendTimeField;
        
        private bool suspendTimeFieldSpecified;
        
        private System.DateTime bootTimeField;
        
        private bool bootTimeFieldSpecified;
        
        private long suspendIntervalField;
        
        private bool suspendIntervalFieldSpecified;
        
        private VirtualMachineQuestionInfo questionField;
        
        private long memoryOverheadField;
        
        private bool memoryOverheadFieldSpecified;
        
        private int maxCpuUsageField;
        
        private bool maxCpuUsageFieldSpecified;
        
        private int maxMemoryUsageField;
        
        private bool maxMemoryUsageFieldSpecified;
        
        private int numMksConnectionsField;
        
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
        public VirtualMachineConnectionState connectionState {
            get {
                return this.connectionStateField;
            }
            set {
                this.connectionStateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public VirtualMachinePowerState powerState {
            get {
                return this.powerStateField;
            }
            set {
                this.powerStateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool toolsInstallerMounted {
            get {
                return this.toolsInstallerMountedField;
            }
            set {
                this.toolsInstallerMountedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public System.DateTime suspendTime {
            get {
                return this.suspendTimeField;
            }
            set {
                this.suspendTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool suspendTimeSpecified {
            get {
                return this.suspendTimeFieldSpecified;
            }
            set {
                this.suspendTimeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public System.DateTime bootTime {
            get {
                return this.bootTimeField;
            }
            set {
                this.bootTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool bootTimeSpecified {
            get {
                return this.bootTimeFieldSpecified;
            }
            set {
                this.bootTimeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public long suspendInterval {
            get {
                return this.suspendIntervalField;
            }
            set {
                this.suspendIntervalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool suspendIntervalSpecified {
            get {
                return this.suspendIntervalFieldSpecified;
            }
            set {
                this.suspendIntervalFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public VirtualMachineQuestionInfo question {
            get {
                return this.questionField;
            }
            set {
                this.questionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public long memoryOverhead {
            get {
                return this.memoryOverheadField;
            }
            set {
                this.memoryOverheadField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool memoryOverheadSpecified {
            get {
                return this.memoryOverheadFieldSpecified;
            }
            set {
                this.memoryOverheadFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public int maxCpuUsage {
            get {
                return this.maxCpuUsageField;
            }
            set {
                this.maxCpuUsageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool maxCpuUsageSpecified {
            get {
                return this.maxCpuUsageFieldSpecified;
            }
            set {
                this.maxCpuUsageFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public int maxMemoryUsage {
            get {
                return this.maxMemoryUsageField;
            }
            set {
                this.maxMemoryUsageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool maxMemoryUsageSpecified {
            get {
                return this.maxMemoryUsageFieldSpecified;
            }
            set {
                this.maxMemoryUsageFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public int numMksConnections {
            get {
                return this.numMksConnectionsField;
            }
            set {
                this.numMksConnectionsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class VirtualMachineSummary : DynamicData {
        
        private ManagedObjectReference vmField;
        
        private VirtualMachineRuntimeInfo runtimeField;
        
        private VirtualMachineGuestSummary guestField;
        
        private VirtualMachineConfigSummary configField;
        
        private VirtualMachineQuickStats quickStatsField;
        
        private ManagedEntityStatus overallStatusField;
        
        private CustomFieldValue[] customValueField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public ManagedObjectReference vm {
            get {
                return this.vmField;
            }
            set {
                this.vmField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public VirtualMachineRuntimeInfo runtime {
            get {
                return this.runtimeField;
            }
            set {
                this.runtimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public VirtualMachineGuestSummary guest {
            get {
                return this.guestField;
            }
            set {
                this.guestField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public VirtualMachineConfigSummary config {
            get {
                return this.configField;
            }
            set {
                this.configField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public VirtualMachineQuickStats quickStats {
            get {
                return this.quickStatsField;
            }
            set {
                this.quickStatsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public ManagedEntityStatus overallStatus {
            get {
                return this.overallStatusField;
            }
            set {
                this.overallStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("customValue", Order=6)]
        public CustomFieldValue[] customValue {
            get {
                return this.customValueField;
            }
            set {
                this.customValueField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostListSummaryQuickStats : DynamicData {
        
        private int overallCpuUsageField;
        
        private bool overallCpuUsageFieldSpecified;
        
        private int overallMemoryUsageField;
        
        private bool overallMemoryUsageFieldSpecified;
        
        private int distributedCpuFairnessField;
        
        private bool distributedCpuFairnessFieldSpecified;
        
        private int distributedMemoryFairnessField;
        
        private bool distributedMemoryFairnessFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int overallCpuUsage {
            get {
                return this.overallCpuUsageField;
            }
            set {
                this.overallCpuUsageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool overallCpuUsageSpecified {
            get {
                return this.overallCpuUsageFieldSpecified;
            }
            set {
                this.overallCpuUsageFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int overallMemoryUsage {
            get {
                return this.overallMemoryUsageField;
            }
            set {
                this.overallMemoryUsageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool overallMemoryUsageSpecified {
            get {
                return this.overallMemoryUsageFieldSpecified;
            }
            set {
                this.overallMemoryUsageFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int distributedCpuFairness {
            get {
                return this.distributedCpuFairnessField;
            }
            set {
                this.distributedCpuFairnessField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool distributedCpuFairnessSpecified {
            get {
                return this.distributedCpuFairnessFieldSpecified;
            }
            set {
                this.distributedCpuFairnessFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int distributedMemoryFairness {
            get {
                return this.distributedMemoryFairnessField;
            }
            set {
                this.distributedMemoryFairnessField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool distributedMemoryFairnessSpecified {
            get {
                return this.distributedMemoryFairnessFieldSpecified;
            }
            set {
                this.distributedMemoryFairnessFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostConfigSummary : DynamicData {
        
        private string nameField;
        
        private int portField;
        
        private AboutInfo productField;

        private bool vmotionEnabledField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int port {
            get {
                return this.portField;
            }
            set {
                this.portField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public AboutInfo product {
            get {
                return this.productField;
            }
            set {
                this.productField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public bool vmotionEnabled {
            get {
                return this.vmotionEnabledField;
            }
            set {
                this.vmotionEnabledField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostRuntimeInfo : DynamicData {

        private HostSystemConnectionState connectionStateField;

        private bool inMaintenanceModeField;

        private System.DateTime bootTimeField;
        
        private bool bootTimeFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public HostSystemConnectionState connectionState {
            get {
                return this.connectionStateField;
            }
            set {
                this.connectionStateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool inMaintenanceMode {
            get {
                return this.inMaintenanceModeField;
            }
            set {
                this.inMaintenanceModeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public System.DateTime bootTime {
            get {
                return this.bootTimeField;
            }
            set {
                this.bootTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool bootTimeSpecified {
            get {
                return this.bootTimeFieldSpecified;
            }
            set {
                this.bootTimeFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostHardwareSummary : DynamicData {
        
        private string vendorField;
        
        private string modelField;
        
        private string uuidField;
        
        private long memorySizeField;
        
        private string cpuModelField;
        
        private int cpuMhzField;
        
        private short numCpuPkgsField;
        
        private short numCpuCoresField;
        
        private short numCpuThreadsField;
        
        private int numNicsField;
        
        private int numHBAsField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string vendor {
            get {
                return this.vendorField;
            }
            set {
                this.vendorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string model {
            get {
                return this.modelField;
            }
            set {
                this.modelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string uuid {
            get {
                return this.uuidField;
            }
            set {
                this.uuidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public long memorySize {
            get {
                return this.memorySizeField;
            }
            set {
                this.memorySizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string cpuModel {
            get {
                return this.cpuModelField;
            }
            set {
                this.cpuModelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public int cpuMhz {
            get {
                return this.cpuMhzField;
            }
            set {
                this.cpuMhzField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public short numCpuPkgs {
            get {
                return this.numCpuPkgsField;
            }
            set {
                this.numCpuPkgsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public short numCpuCores {
            get {
                return this.numCpuCoresField;
            }
            set {
                this.numCpuCoresField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public short numCpuThreads {
            get {
                return this.numCpuThreadsField;
            }
            set {
                this.numCpuThreadsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public int numNics {
            get {
                return this.numNicsField;
            }
            set {
                this.numNicsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public int numHBAs {
            get {
                return this.numHBAsField;
            }
            set {
                this.numHBAsField = value;
            }
        }
    }
}
