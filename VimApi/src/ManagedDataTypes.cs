using System.CodeDom.Compiler;

namespace VimApi
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VmToolsUpgradeFault))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VmConfigFault))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RawDiskNotSupported))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VirtualHardwareCompatibilityIssue))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VirtualHardwareVersionNotSupported))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NumVirtualCpusNotSupported))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NotEnoughCpus))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NotEnoughLogicalCpus))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UncustomizableGuest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DiskNotSupported))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IDEDiskNotSupported))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DeviceNotSupported))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SharedBusControllerNotSupported))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RemoteDeviceNotSupported))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NotSupportedHost))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PhysCompatRDMNotSupported))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CpuIncompatible))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CpuCompatibilityUnknown))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UnsupportedVmxLocation))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UnsupportedDatastore))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RuleViolation))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidVmConfig))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UnsupportedGuest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TooManyDevices))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidDeviceSpec))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MissingController))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidDeviceOperation))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidDeviceBacking))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidController))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DisallowedDiskModeChange))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DeviceNotFound))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidFormat))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidSnapshotFormat))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidDiskFormat))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GenericVmConfigFault))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CannotAccessVmComponent))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CannotAccessVmDevice))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CannotAccessVmDisk))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RDMPointsToInaccessibleDisk))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CannotAccessNetwork))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VMOnVirtualIntranet))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LegacyNetworkInterfaceInUse))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DestinationSwitchFull))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CannotAccessVmConfig))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UserNotFound))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ToolsUnavailable))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Timedout))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TaskInProgress))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SnapshotFault))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TooManySnapshotLevels))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SnapshotIncompatibleDeviceInVm))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MultipleSnapshotsNotSupported))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MemorySnapshotOnIndependentDisk))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FilesystemQuiesceFault))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ApplicationQuiesceFault))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ResourceInUse))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RemoveFailed))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OutOfBounds))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NotFound))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NoDiskFound))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MigrationFault))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WillModifyConfigCpuRequirements))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VMotionProtocolIncompatible))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VMotionInterfaceIssue))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VMotionNotSupported))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VMotionNotLicensed))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VMotionNotConfigured))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VMotionLinkDown))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VMotionLinkCapacityLow))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UncommittedUndoableDisk))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SuspendedRelocateNotSupported))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SnapshotRevertIssue))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SnapshotCopyNotSupported))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ReadOnlyDisksWithLegacyDestination))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RDMNotPreserved))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NoGuestHeartbeat))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MismatchedVMotionNetworkNames))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MismatchedNetworkPolicies))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DisallowedMigrationDeviceAttached))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DatacenterMismatch))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CannotModifyConfigCpuRequirements))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AffinityConfigured))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LogBundlingFailed))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LicenseServerUnavailable))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidState))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NoActiveHostInCluster))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidPowerState))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidName))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidLogin))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidLocale))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidLicense))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidFolder))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidDatastore))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidDatastorePath))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InaccessibleDatastore))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DatastoreNotWritableOnHost))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InsufficientResourcesFault))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidResourcePoolStructureFault))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InsufficientMemoryResourcesFault))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InsufficientHostCapacityFault))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InsufficientFailoverResourcesFault))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InsufficientCpuResourcesFault))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HostConnectFault))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TooManyHosts))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VimFault))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NoPermissionOnHost))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NoHost))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AlreadyConnected))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AlreadyBeingManaged))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AgentInstallFailed))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HostConfigFault))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PlatformConfigFault))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NoVirtualNic))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NoGateway))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FileFault))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NoDiskSpace))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NetworkCopyFault))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IncorrectFileType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FileNotWritable))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FileNotFound))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FileLocked))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FileAlreadyExists))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CannotDeleteFile))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CannotAccessFile))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DuplicateName))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DasConfigFault))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CustomizationFault))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VolumeEditorError))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UnexpectedCustomizationFault))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RDMNotSupported))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NoDisksToCustomize))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MountError))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MissingWindowsCustResources))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MissingLinuxCustResources))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LinuxVolumeNotClean))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IpHostnameGeneratorError))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CannotDecryptPasswords))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ConcurrentAccess))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CannotAccessLocalSource))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AuthMinimumAdminPermission))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AlreadyUpgraded))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AlreadyExists))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RuntimeFault))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DatabaseError))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SystemError))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SecurityError))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NoPermission))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RequestCanceled))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NotSupported))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NotImplemented))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NotEnoughLicenses))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VmLimitLicense))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ManagedObjectNotFound))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MethodNotFound))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidArgument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IncompatibleSetting))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HostCommunication))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HostNotReachable))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HostNotConnected))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidCollectorVersion))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:vim2")]
    public class MethodFault
    {

        private string dynamicTypeField;

        private DynamicProperty[] dynamicPropertyField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string dynamicType
        {
            get
            {
                return this.dynamicTypeField;
            }
            set
            {
                this.dynamicTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("dynamicProperty", Order = 1)]
        public DynamicProperty[] dynamicProperty
        {
            get
            {
                return this.dynamicPropertyField;
            }
            set
            {
                this.dynamicPropertyField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DatabaseError))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IncompatibleSetting))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HostCommunication))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HostNotReachable))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HostNotConnected))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NotImplemented))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SystemError))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SecurityError))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NoPermission))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RequestCanceled))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NotSupported))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidArgument))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NotEnoughLicenses))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VmLimitLicense))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ManagedObjectNotFound))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MethodNotFound))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:vim2")]
    public class RuntimeFault : MethodFault
    {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:vim2")]
    public class DynamicProperty
    {

        private string nameField;

        private object valField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public object val
        {
            get
            {
                return this.valField;
            }
            set
            {
                this.valField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:vim2")]
    public class HostDiskMappingOption : DynamicData
    {

        private HostDiskMappingPartitionOption[] physicalPartitionField;

        private string nameField;

        [System.Xml.Serialization.XmlElementAttribute("physicalPartition", Order = 0)]
        public HostDiskMappingPartitionOption[] physicalPartition
        {
            get
            {
                return this.physicalPartitionField;
            }
            set
            {
                this.physicalPartitionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:vim2")]
    public class HostDiskMappingPartitionOption : DynamicData
    {

        private string nameField;

        private string fileSystemField;

        private long capacityInKbField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string fileSystem
        {
            get
            {
                return this.fileSystemField;
            }
            set
            {
                this.fileSystemField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public long capacityInKb
        {
            get
            {
                return this.capacityInKbField;
            }
            set
            {
                this.capacityInKbField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:vim2")]
    public class HostDiskMappingInfo : DynamicData
    {

        private HostDiskMappingPartitionInfo physicalPartitionField;

        private string nameField;

        private bool exclusiveField;

        private bool exclusiveFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public HostDiskMappingPartitionInfo physicalPartition
        {
            get
            {
                return this.physicalPartitionField;
            }
            set
            {
                this.physicalPartitionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public bool exclusive
        {
            get
            {
                return this.exclusiveField;
            }
            set
            {
                this.exclusiveField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool exclusiveSpecified
        {
            get
            {
                return this.exclusiveFieldSpecified;
            }
            set
            {
                this.exclusiveFieldSpecified = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:vim2")]
    public class HostDiskMappingPartitionInfo : DynamicData
    {

        private string nameField;

        private string fileSystemField;

        private long capacityInKbField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string fileSystem
        {
            get
            {
                return this.fileSystemField;
            }
            set
            {
                this.fileSystemField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public long capacityInKb
        {
            get
            {
                return this.capacityInKbField;
            }
            set
            {
                this.capacityInKbField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:vim2")]
    public class VirtualMachineSnapshotTree : DynamicData
    {

        private ManagedObjectReference snapshotField;

        private ManagedObjectReference vmField;

        private string nameField;

        private string descriptionField;

        private System.DateTime createTimeField;

        private VirtualMachinePowerState stateField;

        private bool quiescedField;

        private VirtualMachineSnapshotTree[] childSnapshotListField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public ManagedObjectReference snapshot
        {
            get
            {
                return this.snapshotField;
            }
            set
            {
                this.snapshotField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public ManagedObjectReference vm
        {
            get
            {
                return this.vmField;
            }
            set
            {
                this.vmField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public string description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        public System.DateTime createTime
        {
            get
            {
                return this.createTimeField;
            }
            set
            {
                this.createTimeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 5)]
        public VirtualMachinePowerState state
        {
            get
            {
                return this.stateField;
            }
            set
            {
                this.stateField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 6)]
        public bool quiesced
        {
            get
            {
                return this.quiescedField;
            }
            set
            {
                this.quiescedField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("childSnapshotList", Order = 7)]
        public VirtualMachineSnapshotTree[] childSnapshotList
        {
            get
            {
                return this.childSnapshotListField;
            }
            set
            {
                this.childSnapshotListField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:vim2")]
    public class ManagedObjectReference
    {

        private string typeField;

        private string valueField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:vim2")]
    public class VirtualMachineSnapshotInfo : DynamicData
    {

        private ManagedObjectReference currentSnapshotField;

        private VirtualMachineSnapshotTree[] rootSnapshotListField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public ManagedObjectReference currentSnapshot
        {
            get
            {
                return this.currentSnapshotField;
            }
            set
            {
                this.currentSnapshotField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("rootSnapshotList", Order = 1)]
        public VirtualMachineSnapshotTree[] rootSnapshotList
        {
            get
            {
                return this.rootSnapshotListField;
            }
            set
            {
                this.rootSnapshotListField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:vim2")]
    public class GuestInfo : DynamicData
    {

        private VirtualMachineToolsStatus toolsStatusField;

        private bool toolsStatusFieldSpecified;

        private string toolsVersionField;

        private string guestIdField;

        private string guestFamilyField;

        private string guestFullNameField;

        private string hostNameField;

        private string ipAddressField;

        private GuestNicInfo[] netField;

        private GuestDiskInfo[] diskField;

        private GuestScreenInfo screenField;

        private string guestStateField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public VirtualMachineToolsStatus toolsStatus
        {
            get
            {
                return this.toolsStatusField;
            }
            set
            {
                this.toolsStatusField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool toolsStatusSpecified
        {
            get
            {
                return this.toolsStatusFieldSpecified;
            }
            set
            {
                this.toolsStatusFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string toolsVersion
        {
            get
            {
                return this.toolsVersionField;
            }
            set
            {
                this.toolsVersionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public string guestId
        {
            get
            {
                return this.guestIdField;
            }
            set
            {
                this.guestIdField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public string guestFamily
        {
            get
            {
                return this.guestFamilyField;
            }
            set
            {
                this.guestFamilyField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        public string guestFullName
        {
            get
            {
                return this.guestFullNameField;
            }
            set
            {
                this.guestFullNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 5)]
        public string hostName
        {
            get
            {
                return this.hostNameField;
            }
            set
            {
                this.hostNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 6)]
        public string ipAddress
        {
            get
            {
                return this.ipAddressField;
            }
            set
            {
                this.ipAddressField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("net", Order = 7)]
        public GuestNicInfo[] net
        {
            get
            {
                return this.netField;
            }
            set
            {
                this.netField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("disk", Order = 8)]
        public GuestDiskInfo[] disk
        {
            get
            {
                return this.diskField;
            }
            set
            {
                this.diskField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 9)]
        public GuestScreenInfo screen
        {
            get
            {
                return this.screenField;
            }
            set
            {
                this.screenField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 10)]
        public string guestState
        {
            get
            {
                return this.guestStateField;
            }
            set
            {
                this.guestStateField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("svcutil", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:vim2")]
    public class GuestNicInfo : DynamicData
    {

        private string networkField;

        private string[] ipAddressField;

        private string macAddressField;

        private bool connectedField;

        private int deviceConfigIdField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string network
        {
            get
            {
                return this.networkField;
            }
            set
            {
                this.networkField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("ipAddress", Order = 1)]
        public string[] ipAddress
        {
            get
            {
                return this.ipAddressField;
            }
            set
            {
                this.ipAddressField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public string macAddress
        {
            get
            {
                return this.macAddressField;
            }
            set
            {
                this.macAddressField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public bool connected
        {
            get
            {
                return this.connectedField;
            }
            set
            {
                this.connectedField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        public int deviceConfigId
        {
            get
            {
                return this.deviceConfigIdField;
            }
            set
            {
                this.deviceConfigIdField = value;
            }
        }
    }
}
