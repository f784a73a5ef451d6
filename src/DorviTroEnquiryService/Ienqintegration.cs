namespace LeadCaptureTool.DorviTroEnquiryService {
    using System.ServiceModel;
    
    
    /// <summary>
    /// Communication contract for the enquiry service.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DorviTroEnquiryService.Ienqintegration")]
    public interface Ienqintegration {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Ienqintegration/GetVersion", ReplyAction="http://tempuri.org/Ienqintegration/GetVersionResponse")]
        string GetVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Ienqintegration/RegisterEnquiryPortalForIsha", ReplyAction="http://tempuri.org/Ienqintegration/RegisterEnquiryPortalForIshaResponse")]
        EnquiryResponse RegisterEnquiryPortalForIsha(string objEnquiry);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Ienqintegration/RegisterEnquiryData", ReplyAction="http://tempuri.org/Ienqintegration/RegisterEnquiryDataResponse")]
        EnquiryResponse RegisterEnquiryData(string objEnquiry);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Ienqintegration/RegisterEnquiryPortal", ReplyAction="http://tempuri.org/Ienqintegration/RegisterEnquiryPortalResponse")]
        EnquiryResponse RegisterEnquiryPortal(APIEnquiryEntity enquiry);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Ienqintegration/RegisterEnquiry", ReplyAction="http://tempuri.org/Ienqintegration/RegisterEnquiryResponse")]
        EnquiryResponse RegisterEnquiry(string Name, string Email, string Mobile, string Site, string Source, string Subsource, string TypeOfUnit, string Keyword, string MatchType, string Creative, string Placement, string Model, string CampaignType, string UTM_Source, string UTM_Medium, string GCLID, string Remark, string Text1, string Text2, string Text3, string Text4, string Text5, string Portal_ID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Ienqintegration/RegisterEnquiryV1", ReplyAction="http://tempuri.org/Ienqintegration/RegisterEnquiryV1Response")]
        EnquiryResponse RegisterEnquiryV1(string objEnquiry);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Ienqintegration/RegisterTestEnquiry", ReplyAction="http://tempuri.org/Ienqintegration/RegisterTestEnquiryResponse")]
        EnquiryResponse RegisterTestEnquiry(string objEnquiry);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Ienqintegration/GetCallDetails", ReplyAction="http://tempuri.org/Ienqintegration/GetCallDetailsResponse")]
        IntegrationResponse GetCallDetails(string objData);
    }
}
