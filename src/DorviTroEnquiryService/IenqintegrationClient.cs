namespace LeadCaptureTool.DorviTroEnquiryService {
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class IenqintegrationClient : System.ServiceModel.ClientBase<Ienqintegration>, Ienqintegration {
        public IenqintegrationClient() {
        }
        
        public IenqintegrationClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public IenqintegrationClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public IenqintegrationClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public IenqintegrationClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string GetVersion() {
            return base.Channel.GetVersion();
        }
        
        public EnquiryResponse RegisterEnquiryPortalForIsha(string objEnquiry) {
            return base.Channel.RegisterEnquiryPortalForIsha(objEnquiry);
        }
        
        public EnquiryResponse RegisterEnquiryData(string objEnquiry) {
            return base.Channel.RegisterEnquiryData(objEnquiry);
        }
        
        public EnquiryResponse RegisterEnquiryPortal(APIEnquiryEntity enquiry) {
            return base.Channel.RegisterEnquiryPortal(enquiry);
        }
        
        public EnquiryResponse RegisterEnquiry(string Name, string Email, string Mobile, string Site, string Source, string Subsource, string TypeOfUnit, string Keyword, string MatchType, string Creative, string Placement, string Model, string CampaignType, string UTM_Source, string UTM_Medium, string GCLID, string Remark, string Text1, string Text2, string Text3, string Text4, string Text5, string Portal_ID) {
            return base.Channel.RegisterEnquiry(Name, Email, Mobile, Site, Source, Subsource, TypeOfUnit, Keyword, MatchType, Creative, Placement, Model, CampaignType, UTM_Source, UTM_Medium, GCLID, Remark, Text1, Text2, Text3, Text4, Text5, Portal_ID);
        }
        
        public EnquiryResponse RegisterEnquiryV1(string objEnquiry) {
            return base.Channel.RegisterEnquiryV1(objEnquiry);
        }
        
        public EnquiryResponse RegisterTestEnquiry(string objEnquiry) {
            return base.Channel.RegisterTestEnquiry(objEnquiry);
        }
        
        public IntegrationResponse GetCallDetails(string objData) {
            return base.Channel.GetCallDetails(objData);
        }
    }
}
