namespace VimApi {
    using System.Diagnostics;
    using System.ServiceModel;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName="QueryVmfsDatastoreCreateOptions", WrapperNamespace="urn:vim2", IsWrapped=true)]
    internal class QueryVmfsDatastoreCreateOptionsRequest {
        
        [MessageBodyMember(Namespace="urn:vim2", Order=0)]
        public ManagedObjectReference _this;
        
        [MessageBodyMember(Namespace="urn:vim2", Order=1)]
        public string devicePath;
        
        public QueryVmfsDatastoreCreateOptionsRequest() {
        }
        
        public QueryVmfsDatastoreCreateOptionsRequest(ManagedObjectReference _this, string devicePath) {
            this._this = _this;
            this.devicePath = devicePath;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName="QueryVmfsDatastoreExtendOptions", WrapperNamespace="urn:vim2", IsWrapped=true)]
    internal class QueryVmfsDatastoreExtendOptionsRequest {
        
        [MessageBodyMember(Namespace="urn:vim2", Order=0)]
        public ManagedObjectReference _this;
        
        [MessageBodyMember(Namespace="urn:vim2", Order=1)]
        public ManagedObjectReference datastore;
        
        [MessageBodyMember(Namespace="urn:vim2", Order=2)]
        public string devicePath;
        
        public QueryVmfsDatastoreExtendOptionsRequest() {
        }
        
        public QueryVmfsDatastoreExtendOptionsRequest(ManagedObjectReference _this, ManagedObjectReference datastore, string devicePath) {
            this._this = _this;
            this.datastore = datastore;
            this.devicePath = devicePath;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName="AddInternetScsiSendTargets", WrapperNamespace="urn:vim2", IsWrapped=true)]
    internal class AddInternetScsiSendTargetsRequest {
        
        [MessageBodyMember(Namespace="urn:vim2", Order=0)]
        public ManagedObjectReference _this;
        
        [MessageBodyMember(Namespace="urn:vim2", Order=1)]
        public string iScsiHbaDevice;
        
        [MessageBodyMember(Namespace="urn:vim2", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute("targets")]
        public HostInternetScsiHbaSendTarget[] targets;
        
        public AddInternetScsiSendTargetsRequest() {
        }
        
        public AddInternetScsiSendTargetsRequest(ManagedObjectReference _this, string iScsiHbaDevice, HostInternetScsiHbaSendTarget[] targets) {
            this._this = _this;
            this.iScsiHbaDevice = iScsiHbaDevice;
            this.targets = targets;
        }
    }
}
