namespace VimApi {
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AddAuthorizationRole", WrapperNamespace="urn:vim2", IsWrapped=true)]
    internal class AddAuthorizationRoleRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:vim2", Order=0)]
        public VimApi.ManagedObjectReference _this;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:vim2", Order=1)]
        public string name;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:vim2", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute("privIds")]
        public string[] privIds;
        
        public AddAuthorizationRoleRequest() {
        }
        
        public AddAuthorizationRoleRequest(VimApi.ManagedObjectReference _this, string name, string[] privIds) {
            this._this = _this;
            this.name = name;
            this.privIds = privIds;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AddAuthorizationRoleResponse", WrapperNamespace="urn:vim2", IsWrapped=true)]
    internal class AddAuthorizationRoleResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:vim2", Order=0)]
        public int returnval;
        
        public AddAuthorizationRoleResponse() {
        }
        
        public AddAuthorizationRoleResponse(int returnval) {
            this.returnval = returnval;
        }
    }
}
