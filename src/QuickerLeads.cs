/*
 * Fetches leads from a Quikr web API for a window that ends now, and registers each lead whose
 * contact details are not masked with an enquiry service. LoadQuickerLeads runs three steps in
 * order: CheckRequiredConfigurationsAndInitialize fills the date, time and key fields from app
 * settings, InvokeQuickerLeads sends them as query parameters in a GET and returns the body, and
 * ValidateDataAndInsertToDatabase parses that JSON into rows and hands each one to ProcessLead.
 * Configuration and HTTP failures are logged and rethrown to the caller, while parse and per-lead
 * failures are logged and swallowed.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using LeadCaptureTool.DorviTroEnquiryService;
using Newtonsoft.Json;
using System.Data;


namespace LeadCaptureTool
{
    /// <summary>
    /// Keeps request settings in instance fields, so the configuration step has to run before
    /// InvokeQuickerLeads reads them.
    /// </summary>
    public class QuickerLeads
    {
        /// <summary>
        /// Shared logger taken from Logger.GetInstance in the constructor and used by every step.
        /// </summary>
        Logger _log;

        string startDate;
        string endDate;

        string startTime;
        string EndTime;

        string APIKey;
        /// <summary>
        /// Length of the lead window in days, read from configuration.
        /// </summary>
        int daysDiff;

        //Constructor
        public QuickerLeads()
        {
            _log = Logger.GetInstance;
        }

        /// <summary>
        /// This is a main entry point to get Leads from the Quikr API
        /// </summary>
        public void LoadQuickerLeads()
        {
            _log.Log(LogType.Info, "QuickerLeads Start", "QuickerLeads");
            CheckRequiredConfigurationsAndInitialize();

            // Receives the fields set by the previous call, so these two lines must stay in this
            // order.
            string responseData = InvokeQuickerLeads(startDate, endDate, startTime, EndTime, APIKey);

            ValidateDataAndInsertToDatabase(responseData);

            _log.Log(LogType.Info, "QuickerLeads End", "QuickerLeads");
        }

        /// <summary>
        /// Both day-difference settings must be present and numeric, and the API key setting must
        /// be present; otherwise Trim or Convert throws, and the catch below logs and rethrows.
        /// </summary>
        private void CheckRequiredConfigurationsAndInitialize()
        {
            _log.Log(LogType.Info, "CheckRequiredConfigurationsAndInitialize Start", "QuickerLeads");
            try
            {
                _log.Log(LogType.Info, "Loading configuration from config file", "QuickerLeads");
                APIKey = (System.Configuration.ConfigurationManager.AppSettings["QuickerLeadsAPIKey"]).Trim();
                daysDiff = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["HousingDayDiff"].Trim());



                _log.Log(LogType.Info, "Initializing startDate,endDate,currentTime", "QuickerLeads");
                // This assignment replaces the value read just above, so it sets the window length
                // used below.
                daysDiff = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["99AcresDayDiff"].Trim());
                _log.Log(LogType.Info, "Initializing startDate,endDate", "QuickerLeads");                
                // Start is now minus daysDiff at the same time of day; with daysDiff 2 and now at
                // 2024-05-10 14:30:00, start is 2024-05-08 and 14:30:00.
                startDate = DateTime.Now.AddDays(-daysDiff).ToString("yyyy-MM-dd");
                endDate   = DateTime.Now.ToString("yyyy-MM-dd");
                // "HH" is the 24-hour hour, so an afternoon time such as 14:30:00 is sent as it is.
                startTime = DateTime.Now.AddDays(-daysDiff).ToString("HH:mm:ss");
                EndTime   = DateTime.Now.ToString("HH:mm:ss");
                _log.Log(LogType.Info, "CheckRequiredConfigurationsAndInitialize End", "QuickerLeads");
            }
            catch (Exception ex)
            {
                _log.Log(LogType.Exception, ex.Message, "QuickerLeads");
                // Rethrowing stops LoadQuickerLeads before any HTTP call is made with incomplete
                // settings.
                throw;
            }

            _log.Log(LogType.Info, "CheckRequiredConfigurationsAndInitialize End", "QuickerLeads");
        }

        /// <summary>
        /// This method is used to Get response from the Quikr WebServices
        /// </summary>
        /// <param name="startDate">Format:yyyy-MM-dd</param>
        /// <param name="endDate">Format:yyyy-MM-dd</param>
        /// <param name="startTime">Format:HH:mm:ss</param>
        /// <param name="EndTime">Format:HH:mm:ss</param>
        /// <param name="APIkey">API key</param>
        /// <returns>Response body</returns>    

        protected internal string InvokeQuickerLeads(string startDate, string endDate, string startTime, string EndTime, string APIkey)
        {
            _log.Log(LogType.Info, "InvokeHousingDOTcomAPI Start", "QuickerLeads");
            string responseData = string.Empty;

            try
            {
                // Values are joined into the query string as they are, without URL encoding.
                string strURL = System.Configuration.ConfigurationManager.AppSettings["QuickerLeadsAPIURL"] + "?key=" + APIkey + "&startDate=" + startDate + "&endDate=" + endDate + "&startTime=" + startTime + "&endTIme=" + EndTime;
                // Hides the key in the logged URL by replacing the key=value text with asterisks.
                _log.Log(LogType.Info, "InvokeQuickerLeads: Invoking URL=" + strURL.Replace("key=" + APIkey, "key=****"), "QuickerLeads");
                System.Net.HttpWebRequest request = (HttpWebRequest)System.Net.WebRequest.Create(strURL);
                request.Method = "GET";

                // GetResponse throws for non-success HTTP status codes, so an error reply reaches
                // the catch rather than being returned as data.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    Encoding enc = System.Text.Encoding.GetEncoding("utf-8");
                    StreamReader loResponseStream = new StreamReader(response.GetResponseStream(), enc);
                    responseData = loResponseStream.ReadToEnd();
                }
            }
            catch (System.Exception ex)
            {
                _log.Log(LogType.Exception, ex.Message, "QuickerLeads");
                // The rethrow means LoadQuickerLeads never reaches the parsing step after a failed
                // request.
                throw;
            }

            _log.Log(LogType.Info, "QuickerLeads End", "QuickerLeads");
            return responseData;
        }


        /// <summary>
        /// This method is used to validate data and pass it to insert method
        /// </summary>
        /// <param name="data"></param>
        protected internal void ValidateDataAndInsertToDatabase(string data)
        {
            // Filters out masked leads, sends the rest to ProcessLead, and logs a count summary.
            _log.Log(LogType.Info, "ValidateDataAndInsertToDatabase Start", "QuickerLeads");

            try
            {
                // Whitespace-only data returns early; a null argument makes Trim throw, which the
                // catch below logs.
                if (string.IsNullOrEmpty(data.Trim()))
                {
                    _log.Log(LogType.Info, "No data present to proceed", "QuickerLeads");
                    return;
                }
                _log.Log(LogType.Info, "Deserializing data to table format data", "QuickerLeads");
                // Newtonsoft builds the table from a JSON array of objects, taking its columns
                // from the property names.
                DataTable table = JsonConvert.DeserializeObject<DataTable>(data);


                int maskedLeads = 0;
                int processedLeads = 0;


                string Email;
                string Phone;
                // A row missing any of the lead_email or lead_phone columns throws here, which
                // ends the loop for all remaining rows.
                foreach (DataRow row in table.Rows)
                {
                    Email = row["lead_email"].ToString();
                    Phone = row["lead_phone"].ToString();
                    // A run of five asterisks in either field marks the lead as masked, so a phone
                    // such as 98*****210 is counted and skipped.
                    if (Email.Trim().Contains("*****") || Phone.Trim().Contains("*****"))
                    {
                        maskedLeads++;
                        _log.Log(LogType.Message, "Invalid data found with Email:" + Email + " and Phone:" + Phone, "QuickerLeads");
                        continue;
                    }

                    processedLeads++;
                    ProcessLead(row);

                }

                // Total equals processed plus masked when every row is reached.
                _log.Log(LogType.Message, "Summary: [Total Leads: (" + table.Rows.Count.ToString() + "), Processed: (" + processedLeads + ") and Masked:(" + maskedLeads + ")]", "HousingLeads");

            }
            catch (System.Exception ex)
            {
                // Errors are logged and not rethrown, so the caller carries on after a parse
                // failure.
                _log.Log(LogType.Exception, ex.Message.ToString(), "HousingLeads");
            }

            _log.Log(LogType.Info, "ValidateDataAndInsertToDatabase End", "QuickerLeads");
        }


        /// <summary>
        /// Maps one row to an enquiry request and registers it, logging the service's success flag
        /// and message.
        /// </summary>
        protected internal void ProcessLead(DataRow row)
        {
            _log.Log(LogType.Info, "ProcessLead Start", "QuickerLeads");
            try
            {
                // A new service client is created for each lead and closed after the call.
                IenqintegrationClient client = new IenqintegrationClient();
                APIEnquiryEntity req = new APIEnquiryEntity();

                req.Name = row["lead_name"].ToString().Trim();                
                req.Mobile = row["lead_phone"].ToString().Trim();
                req.Email  =  row["lead_email"].ToString().Trim();          
                
                                
                // Fields that carry no Quikr data are sent as empty strings rather than null.
                req.Site                =  string.Empty;
                req.Source              =  "Quikr";
                req.Subsource           =  "Quikr";
                req.TypeOfUnit          = string.Empty;
                req.Keyword             =  string.Empty;
                req.MatchType           =  string.Empty;
                req.Creative            =  string.Empty;
                req.Placement           =  string.Empty;
                req.Model              =   string.Empty;
                req.CampaignType        =   string.Empty;
                req.UTM_Source          =  string.Empty;
                req.UTM_Medium          =  string.Empty;
                req.GCLID               =   string.Empty;
                req.Remark              =  string.Empty;
                req.Text1               =  string.Empty;
                req.Text2               =  string.Empty;
                req.Text3               =  string.Empty;
                // Text4 is the only free-text field filled, and it carries the project name.
                req.Text4               =   row["project_name"].ToString().Trim();
                req.Portal_ID           =  string.Empty;

                // The reply's IsSucess and ClientMessage are only logged; the outcome does not
                // change the counts in the caller.
                EnquiryResponse response = client.RegisterEnquiryPortal(req);
                _log.Log(LogType.Info, "IsSuccess=" + response.IsSucess, "QuickerLeads");
                _log.Log(LogType.Message, response.ClientMessage, "QuickerLeads");
                client.Close();
            }
            catch (System.Exception ex)
            {

                // Catching here keeps one failed lead from stopping the loop over the others.
                _log.Log(LogType.Message, "Exception occured while processing Lead[Name:" + row["lead_name"].ToString() + ", Email:" + row["lead_email"].ToString() + " and Phone:" + row["lead_phone"].ToString() + "]", "HousingLeads");
                _log.Log(LogType.Exception, ex.Message.ToString(), "HousingLeads");
            }
            _log.Log(LogType.Info, "ProcessLead End", "QuickerLeads");
        }
    }
}
