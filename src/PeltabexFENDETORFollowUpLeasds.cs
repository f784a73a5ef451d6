/*
 * Fetches follow-up records from an HTTP API for a window of recent days, once per access key, and
 * registers each record as an enquiry. Configuration sets the key list and the two dates. For each
 * key, the request step returns the raw body, GetDataTableFromJsonString flattens the first JSON
 * array it finds into a table of scalar fields, and ProcessLead maps each row onto an enquiry.
 * Configuration and request errors are logged and rethrown, which stops the remaining keys, while
 * parsing and per-row errors are logged and swallowed.
 */
namespace LeadCaptureTool
{
    using LeadCaptureTool.DorviTroEnquiryService;
    using Newtonsoft.Json;
    using System;
    using System.Configuration;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Net;

    public class PeltabexFENDETORFollowUpLeasds
    {
        private Logger _log;
        private string startDate;
        private string endDate;
        private string APIKey;        
        private int daysDiff;
        public PeltabexFENDETORFollowUpLeasds()
        {
            _log = Logger.GetInstance;
        }
        public void LoadPeltabexFENDETOR()
        {
            _log.Log(LogType.Info, "LoadPeltabexFENDETOR Start", "PeltabexFENDETOR");



            //Check for configurations and intilize variables
            CheckRequiredConfigurationsAndInitialize();
            // NKCRMAPIKey holds one or more keys separated by '#': "a#b" gives two requests, a
            // value without '#' gives one, and an empty segment is still sent as an empty key.
            string[] Keys = APIKey.Split('#');

            // Every key uses the same date window, set once before the loop.
            for (int i = 0; i < Keys.Length; i++)
            {   
                    //Invoke FENDETOR API
                    string strData = InvokeNKCRMAPI(this.startDate, this.endDate,Keys[i].ToString());

                    //Validate the data and send them to the database for the process
                    ValidateDataAndInsertToDatabase(strData);

                    _log.Log(LogType.Info, "LoadPeltabexFENDETOR End", "PeltabexFENDETOR");
            }
        }
        private void CheckRequiredConfigurationsAndInitialize()
        {
            _log.Log(LogType.Info, "CheckRequiredConfigurationsAndInitialize Start", "LoadPeltabexFENDETOR");
            try
            {
                _log.Log(LogType.Info, "Loading configuration from config file", "LoadPeltabexFENDETOR");
                 

                // A missing setting makes Trim throw on null; like a non-numeric FENDETORDiff, it
                // is logged and rethrown before any request.
                this.APIKey = ConfigurationManager.AppSettings["NKCRMAPIKey"].Trim();              
                // FENDETORDiff is a count of days. With 3 and a run on 2024-05-10, the window is
                // 2024-05-07 to 2024-05-10.
                this.daysDiff = Convert.ToInt32(ConfigurationManager.AppSettings["FENDETORDiff"].Trim());


                _log.Log(LogType.Info, "Initializing startDate,endDate", "LoadPeltabexFENDETOR");
                //Initializing times               
                this.startDate = DateTime.Now.AddDays(-this.daysDiff).ToString("yyyy-MM-dd");
                this.endDate = DateTime.Now.ToString("yyyy-MM-dd");               
            }
            catch (Exception ex)
            {
                _log.Log(LogType.Exception, ex.Message, "PeltabexFENDETOR");
                throw;
            }
            _log.Log(LogType.Info, "CheckRequiredConfigurationsAndInitialize End", "PeltabexFENDETOR");
        }
        private string InvokeNKCRMAPI(string startDate, string endDate,string key)
        {
            _log.Log(LogType.Info, "InvokeCommonFloorAPI Start", "PeltabexFENDETOR");
            string strData = string.Empty;
            try
            {                  

                using (WebClient objWeb = new WebClient())
                {
                    // Values are appended to the configured URL as they stand; DownloadString
                    // throws a WebException on error statuses or network failure, which is logged
                    // and rethrown to the key loop.
                    strData = objWeb.DownloadString(ConfigurationManager.AppSettings["FENDETORFollowUpAPIURL"] + "?action=followups&date_from=" + startDate + "&date_to=" + endDate + "&access_key=" + key);
                }

                
            }
            catch (Exception ex)
            {
                _log.Log(LogType.Exception, ex.Message, "PeltabexFENDETOR");
                throw;
            }
            _log.Log(LogType.Info, "InvokeCommonFloorAPI Start", "PeltabexFENDETOR");
            return strData;
        }
        protected internal void ValidateDataAndInsertToDatabase(string data)
        {
            _log.Log(LogType.Info, "ValidateDataAndInsertToDatabase Start", "PeltabexFENDETOR");
            try
            {
                // Empty or whitespace data returns without work; null throws on Trim and is logged
                // by the catch below, as is a parse failure.
                if (string.IsNullOrEmpty(data.Trim()))
                {
                    _log.Log(LogType.Info, "No data present to proceed", "PeltabexFENDETOR");
                    return;
                }
                _log.Log(LogType.Info, "Deserializing data to table format data", "PeltabexFENDETOR");
                DataTable dtLeads = GetDataTableFromJsonString(data);

                Int32 i = 0; 
                foreach (DataRow dr in dtLeads.Rows)
                {
                    // ProcessLead catches its own errors, so Processed counts every row reached
                    // and equals Total whenever the loop finishes.
                    i++;
                    ProcessLead(dr);
                }

                _log.Log(LogType.Message, "Summary: [Total Leads: (" + dtLeads.Rows.Count.ToString() + "), Processed: (" + i.ToString() + ")]", "PeltabexFENDETOR");
            }
            catch (Exception ex)
            {                
                _log.Log(LogType.Exception, ex.Message.ToString(), "PeltabexFENDETOR");
            }

            _log.Log(LogType.Info, "ValidateDataAndInsertToDatabase End", "PeltabexFENDETOR");
        }

        /// <summary>
        /// Parses a top-level JSON object and takes the first array among its descendants, in
        /// depth-first document order. Each object in that array becomes a row holding only its
        /// scalar properties, and nested objects and arrays are dropped. For example,
        /// {"data":[{"SLNO":1,"TAGS":[]}]} gives one row with only SLNO. A top level that is not an
        /// object, or a document with no array, throws.
        /// </summary>
        public DataTable GetDataTableFromJsonString(String json)
        {
            var jo = Newtonsoft.Json.Linq.JObject.Parse(json);
            var data = jo.Descendants().Where(d => d is Newtonsoft.Json.Linq.JArray).First();
            Newtonsoft.Json.Linq.JArray filteredJTokenArray = new Newtonsoft.Json.Linq.JArray();

            // Children<JObject> skips array elements that are not objects, such as bare strings or
            // numbers.
            foreach (Newtonsoft.Json.Linq.JObject jo2 in data.Children<Newtonsoft.Json.Linq.JObject>())
            {
                Newtonsoft.Json.Linq.JObject joTemp = new Newtonsoft.Json.Linq.JObject();
                foreach (Newtonsoft.Json.Linq.JProperty jp in jo2.Properties())
                {
                    if (jp.Value is Newtonsoft.Json.Linq.JValue)
                    {

                            joTemp.Add(jp.Name, jp.Value);
                        
                    }
                }
                filteredJTokenArray.Add(joTemp);
            }

            return JsonConvert.DeserializeObject<DataTable>(filteredJTokenArray.ToString());
        }
        /// <summary>
        /// Maps one row onto an enquiry and registers it through a new IenqintegrationClient. A
        /// missing column such as REMARKS throws ArgumentException, which is logged here, so only
        /// this row is lost.
        /// </summary>
        protected internal void ProcessLead(DataRow row)
        {

            _log.Log(LogType.Info, "ProcessLead Start", "PeltabexFENDETOR");
            try
            {

                IenqintegrationClient IenqClient = new IenqintegrationClient();
                APIEnquiryEntity enquiry = new APIEnquiryEntity();
                enquiry.Name =  row["CUSTOMER_NAME"].ToString().Trim();
                enquiry.Mobile = row["CUSTOMER_MOBILE"].ToString().Trim();
                enquiry.Email = row["CUSTOMER_EMAIL"].ToString().Trim();
                enquiry.Site = row["PROJECT_NAME"].ToString().Trim();
                enquiry.Source = row["SUBREFERENCE_NAME"].ToString().Trim();
                enquiry.Subsource = row["REFERENCE_NAME"].ToString().Trim();
                enquiry.TypeOfUnit = string.Empty;
                enquiry.Keyword = string.Empty;                            
                enquiry.MatchType = string.Empty;
                enquiry.Creative = string.Empty;                
                enquiry.Placement = string.Empty;
                enquiry.Model = string.Empty;
                enquiry.CampaignType = string.Empty;
                enquiry.UTM_Source = string.Empty;
                // UTM_Medium is Pull and Text3 is NKCRMF for every follow-up enquiry, and
                // ACTION_DATE goes to Text5 as trimmed text, exactly as received.
                enquiry.UTM_Medium = "Pull";
                enquiry.GCLID = string.Empty;
                enquiry.Remark = row["REMARKS"].ToString().Trim();
                enquiry.Text1 = "";
                enquiry.Text2 = row["SLNO"].ToString().Trim();
                enquiry.Text3 = "NKCRMF";
                enquiry.Text4 = row["LOCATION_NAME"].ToString().Trim();
                enquiry.Text5 = row["ACTION_DATE"].ToString().Trim();
                enquiry.Portal_ID = string.Empty;

                EnquiryResponse IEresponse = IenqClient.RegisterEnquiryPortal(enquiry);
                _log.Log(LogType.Info, "IsSuccess=" + IEresponse.IsSucess, "PeltabexFENDETOR");
                _log.Log(LogType.Message, IEresponse.ClientMessage, "PeltabexFENDETOR");
                IenqClient.Close();

            }
            catch (Exception ex)
            {
                _log.Log(LogType.Exception, ex.Message.ToString(), "PeltabexFENDETOR");
            }

            _log.Log(LogType.Info, "ProcessLead End", "PeltabexFENDETOR");
        }       
    }

}
