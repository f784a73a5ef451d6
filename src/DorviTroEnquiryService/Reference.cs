namespace LeadCaptureTool.DorviTroEnquiryService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="APIEnquiryEntity", Namespace="http://schemas.datacontract.org/2004/07/EntityFramework")]
    public partial class APIEnquiryEntity : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Adset_NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CampaignTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Campaign_NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CreativeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EmailField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Enquiry_IdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string GCLIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string KeywordField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MatchTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MobileField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ModelField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PlacementField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Portal_IDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RemarkField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SiteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SourceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SubsourceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Text1Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Text2Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Text3Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Text4Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Text5Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TypeOfUnitField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UTM_MediumField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UTM_SourceField;
        
        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;
        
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
        public string Adset_Name {
            get {
                return this.Adset_NameField;
            }
            set {
                if ((object.ReferenceEquals(this.Adset_NameField, value) != true)) {
                    this.Adset_NameField = value;
                    this.RaisePropertyChanged("Adset_Name");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CampaignType {
            get {
                return this.CampaignTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.CampaignTypeField, value) != true)) {
                    this.CampaignTypeField = value;
                    this.RaisePropertyChanged("CampaignType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Campaign_Name {
            get {
                return this.Campaign_NameField;
            }
            set {
                if ((object.ReferenceEquals(this.Campaign_NameField, value) != true)) {
                    this.Campaign_NameField = value;
                    this.RaisePropertyChanged("Campaign_Name");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Creative {
            get {
                return this.CreativeField;
            }
            set {
                if ((object.ReferenceEquals(this.CreativeField, value) != true)) {
                    this.CreativeField = value;
                    this.RaisePropertyChanged("Creative");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Email {
            get {
                return this.EmailField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailField, value) != true)) {
                    this.EmailField = value;
                    this.RaisePropertyChanged("Email");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Enquiry_Id {
            get {
                return this.Enquiry_IdField;
            }
            set {
                if ((object.ReferenceEquals(this.Enquiry_IdField, value) != true)) {
                    this.Enquiry_IdField = value;
                    this.RaisePropertyChanged("Enquiry_Id");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string GCLID {
            get {
                return this.GCLIDField;
            }
            set {
                if ((object.ReferenceEquals(this.GCLIDField, value) != true)) {
                    this.GCLIDField = value;
                    this.RaisePropertyChanged("GCLID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Keyword {
            get {
                return this.KeywordField;
            }
            set {
                if ((object.ReferenceEquals(this.KeywordField, value) != true)) {
                    this.KeywordField = value;
                    this.RaisePropertyChanged("Keyword");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MatchType {
            get {
                return this.MatchTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.MatchTypeField, value) != true)) {
                    this.MatchTypeField = value;
                    this.RaisePropertyChanged("MatchType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Mobile {
            get {
                return this.MobileField;
            }
            set {
                if ((object.ReferenceEquals(this.MobileField, value) != true)) {
                    this.MobileField = value;
                    this.RaisePropertyChanged("Mobile");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Model {
            get {
                return this.ModelField;
            }
            set {
                if ((object.ReferenceEquals(this.ModelField, value) != true)) {
                    this.ModelField = value;
                    this.RaisePropertyChanged("Model");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Placement {
            get {
                return this.PlacementField;
            }
            set {
                if ((object.ReferenceEquals(this.PlacementField, value) != true)) {
                    this.PlacementField = value;
                    this.RaisePropertyChanged("Placement");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Portal_ID {
            get {
                return this.Portal_IDField;
            }
            set {
                if ((object.ReferenceEquals(this.Portal_IDField, value) != true)) {
                    this.Portal_IDField = value;
                    this.RaisePropertyChanged("Portal_ID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Remark {
            get {
                return this.RemarkField;
            }
            set {
                if ((object.ReferenceEquals(this.RemarkField, value) != true)) {
                    this.RemarkField = value;
                    this.RaisePropertyChanged("Remark");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Site {
            get {
                return this.SiteField;
            }
            set {
                if ((object.ReferenceEquals(this.SiteField, value) != true)) {
                    this.SiteField = value;
                    this.RaisePropertyChanged("Site");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Source {
            get {
                return this.SourceField;
            }
            set {
                if ((object.ReferenceEquals(this.SourceField, value) != true)) {
                    this.SourceField = value;
                    this.RaisePropertyChanged("Source");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Subsource {
            get {
                return this.SubsourceField;
            }
            set {
                if ((object.ReferenceEquals(this.SubsourceField, value) != true)) {
                    this.SubsourceField = value;
                    this.RaisePropertyChanged("Subsource");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Text1 {
            get {
                return this.Text1Field;
            }
            set {
                if ((object.ReferenceEquals(this.Text1Field, value) != true)) {
                    this.Text1Field = value;
                    this.RaisePropertyChanged("Text1");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Text2 {
            get {
                return this.Text2Field;
            }
            set {
                if ((object.ReferenceEquals(this.Text2Field, value) != true)) {
                    this.Text2Field = value;
                    this.RaisePropertyChanged("Text2");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Text3 {
            get {
                return this.Text3Field;
            }
            set {
                if ((object.ReferenceEquals(this.Text3Field, value) != true)) {
                    this.Text3Field = value;
                    this.RaisePropertyChanged("Text3");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Text4 {
            get {
                return this.Text4Field;
            }
            set {
                if ((object.ReferenceEquals(this.Text4Field, value) != true)) {
                    this.Text4Field = value;
                    this.RaisePropertyChanged("Text4");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Text5 {
            get {
                return this.Text5Field;
            }
            set {
                if ((object.ReferenceEquals(this.Text5Field, value) != true)) {
                    this.Text5Field = value;
                    this.RaisePropertyChanged("Text5");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TypeOfUnit {
            get {
                return this.TypeOfUnitField;
            }
            set {
                if ((object.ReferenceEquals(this.TypeOfUnitField, value) != true)) {
                    this.TypeOfUnitField = value;
                    this.RaisePropertyChanged("TypeOfUnit");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UTM_Medium {
            get {
                return this.UTM_MediumField;
            }
            set {
                if ((object.ReferenceEquals(this.UTM_MediumField, value) != true)) {
                    this.UTM_MediumField = value;
                    this.RaisePropertyChanged("UTM_Medium");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UTM_Source {
            get {
                return this.UTM_SourceField;
            }
            set {
                if ((object.ReferenceEquals(this.UTM_SourceField, value) != true)) {
                    this.UTM_SourceField = value;
                    this.RaisePropertyChanged("UTM_Source");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
                PropertyChanged = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler PropertyChanged2;
                do {
                    PropertyChanged2 = PropertyChanged;
                    System.ComponentModel.PropertyChangedEventHandler PropertyChanged3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(PropertyChanged2, value)));
                    PropertyChanged = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, PropertyChanged3, PropertyChanged2);
                }
                while ((PropertyChanged != PropertyChanged2));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
                PropertyChanged = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler PropertyChanged2;
                do {
                    PropertyChanged2 = PropertyChanged;
                    System.ComponentModel.PropertyChangedEventHandler PropertyChanged3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(PropertyChanged2, value)));
                    PropertyChanged = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, PropertyChanged3, PropertyChanged2);
                }
                while ((PropertyChanged != PropertyChanged2));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedEvent;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="BaseResponse", Namespace="http://schemas.datacontract.org/2004/07/DorviTroServicesResponse")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(LeadCaptureTool.DorviTroEnquiryService.IntegrationResponse))]
    public partial class BaseResponse : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ClientMessageField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSuccessField;
        
        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;
        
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
        public bool IsSuccess {
            get {
                return this.IsSuccessField;
            }
            set {
                if ((this.IsSuccessField.Equals(value) != true)) {
                    this.IsSuccessField = value;
                    this.RaisePropertyChanged("IsSuccess");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
                PropertyChanged = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler PropertyChanged2;
                do {
                    PropertyChanged2 = PropertyChanged;
                    System.ComponentModel.PropertyChangedEventHandler PropertyChanged3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(PropertyChanged2, value)));
                    PropertyChanged = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, PropertyChanged3, PropertyChanged2);
                }
                while ((PropertyChanged != PropertyChanged2));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
                PropertyChanged = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler PropertyChanged2;
                do {
                    PropertyChanged2 = PropertyChanged;
                    System.ComponentModel.PropertyChangedEventHandler PropertyChanged3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(PropertyChanged2, value)));
                    PropertyChanged = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, PropertyChanged3, PropertyChanged2);
                }
                while ((PropertyChanged != PropertyChanged2));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedEvent;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="IntegrationResponse", Namespace="http://schemas.datacontract.org/2004/07/DorviTroServicesResponse")]
    public partial class IntegrationResponse : LeadCaptureTool.DorviTroEnquiryService.BaseResponse {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private LeadCaptureTool.DorviTroEnquiryService.IntegrationDetails[] ResultField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public LeadCaptureTool.DorviTroEnquiryService.IntegrationDetails[] Result {
            get {
                return this.ResultField;
            }
            set {
                if ((object.ReferenceEquals(this.ResultField, value) != true)) {
                    this.ResultField = value;
                    this.RaisePropertyChanged("Result");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="IntegrationDetails", Namespace="http://schemas.datacontract.org/2004/07/DorviTroAPIEntity")]
    public partial class IntegrationDetails : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Call_IdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Customer_NoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Physical_NoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Virtual_NoField;
        
        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;
        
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
        public string Call_Id {
            get {
                return this.Call_IdField;
            }
            set {
                if ((object.ReferenceEquals(this.Call_IdField, value) != true)) {
                    this.Call_IdField = value;
                    this.RaisePropertyChanged("Call_Id");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Customer_No {
            get {
                return this.Customer_NoField;
            }
            set {
                if ((object.ReferenceEquals(this.Customer_NoField, value) != true)) {
                    this.Customer_NoField = value;
                    this.RaisePropertyChanged("Customer_No");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Physical_No {
            get {
                return this.Physical_NoField;
            }
            set {
                if ((object.ReferenceEquals(this.Physical_NoField, value) != true)) {
                    this.Physical_NoField = value;
                    this.RaisePropertyChanged("Physical_No");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Virtual_No {
            get {
                return this.Virtual_NoField;
            }
            set {
                if ((object.ReferenceEquals(this.Virtual_NoField, value) != true)) {
                    this.Virtual_NoField = value;
                    this.RaisePropertyChanged("Virtual_No");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
                PropertyChanged = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler PropertyChanged2;
                do {
                    PropertyChanged2 = PropertyChanged;
                    System.ComponentModel.PropertyChangedEventHandler PropertyChanged3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(PropertyChanged2, value)));
                    PropertyChanged = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, PropertyChanged3, PropertyChanged2);
                }
                while ((PropertyChanged != PropertyChanged2));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
                PropertyChanged = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler PropertyChanged2;
                do {
                    PropertyChanged2 = PropertyChanged;
                    System.ComponentModel.PropertyChangedEventHandler PropertyChanged3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(PropertyChanged2, value)));
                    PropertyChanged = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, PropertyChanged3, PropertyChanged2);
                }
                while ((PropertyChanged != PropertyChanged2));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedEvent;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
