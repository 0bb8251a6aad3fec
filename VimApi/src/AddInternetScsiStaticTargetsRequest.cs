namespace VimApi {
    using System.Diagnostics;
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AddInternetScsiStaticTargets", WrapperNamespace="urn:vim2", IsWrapped=true)]
    internal class AddInternetScsiStaticTargetsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:vim2", Order=0)]
        public ManagedObjectReference _this;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:vim2", Order=1)]
        public string iScsiHbaDevice;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:vim2", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute("targets")]
        public HostInternetScsiHbaStaticTarget[] targets;
        
        public AddInternetScsiStaticTargetsRequest() {
        }
        
        public AddInternetScsiStaticTargetsRequest(ManagedObjectReference _this, string iScsiHbaDevice, HostInternetScsiHbaStaticTarget[] targets) {
            this._this = _this;
            this.iScsiHbaDevice = iScsiHbaDevice;
            this.targets = targets;
        }
    }
}
