namespace LeadCaptureTool.DorviTroEnquiryService {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EnquiryResponse", Namespace="http://schemas.datacontract.org/2004/07/DorviTroServicesResponse")]
    [System.SerializableAttribute()]
    public partial class EnquiryResponse : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ClientMessageField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Enquiry_NoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSucessField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int idField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientMessage {
            get {
                return this.ClientMessageField;
            }
            set {
                if ((object.ReferenceEquals(this.ClientMessageField, value) != true)) {
                    this.ClientMessageField = value;
                    this.RaisePropertyChanged("ClientMessage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Enquiry_No {
            get {
                return this.Enquiry_NoField;
            }
            set {
                if ((object.ReferenceEquals(this.Enquiry_NoField, value) != true)) {
                    this.Enquiry_NoField = value;
                    this.RaisePropertyChanged("Enquiry_No");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsSucess {
            get {
                return this.IsSucessField;
            }
            set {
                if ((this.IsSucessField.Equals(value) != true)) {
                    this.IsSucessField = value;
                    this.RaisePropertyChanged("IsSucess");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int id {
            get {
                return this.idField;
            }
            set {
                if ((this.idField.Equals(value) != true)) {
                    this.idField = value;
                    this.RaisePropertyChanged("id");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
