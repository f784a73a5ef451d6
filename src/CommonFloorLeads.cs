/*
 * Fetches a date window of leads from a portal's HTTP API and forwards each one to the enquiry
 * service. LoadCommonFloorLeads runs three steps in a fixed order. It reads settings into the
 * fields, downloads the lead JSON for the window those settings define, then turns the JSON into a
 * DataTable and posts each row through ProcessLead. The first two steps log and rethrow, so a
 * missing setting or a failed download stops the run before any lead is posted. The third step and
 * ProcessLead log and swallow their errors instead.
 */
using System;
using System.Linq;
using System.IO;
using System.Configuration;
using System.Data;
using System.Net;
using Newtonsoft.Json;


namespace LeadCaptureTool
{
    public class CommonFloorLeads
    {
        // For logging
        Logger _log;
        // For Dates
        string startDate;
        /// <summary>
        /// startDate and endDate hold yyyyMMdd strings. They have values only after
        /// CheckRequiredConfigurationsAndInitialize has run.
        /// </summary>
        string endDate;
        // Configurations
        string APIKey;
        /// <summary>
        /// APIKey and clientID are trimmed setting values, sent as the key and id query parameters.
        /// </summary>
        string clientID;
        // For Configurations
        int daysDiff;

        public CommonFloorLeads()
        {
            _log = Logger.GetInstance;
        }

        /// <summary>
        /// Each call uses fields set by the call before it, so the three steps must stay in this
        /// order.
        /// </summary>
        public void LoadCommonFloorLeads()
        {
            _log.Log(LogType.Info, "LoadCommonFloorLeads Start", "CommonFloorLeads");

            // Check for required configurations before proceeding
            CheckRequiredConfigurationsAndInitialize();

            // First access the leads at the specified url
            string commonFloorLeadsData = InvokeCommonFloorAPI(startDate, endDate, APIKey, clientID);

            // Call Peltabex service to save leads
            ValidateDataAndInsertToDatabase(commonFloorLeadsData);

            _log.Log(LogType.Info, "LoadCommonFloorLeads End", "CommonFloorLeads");
        }

        /// <summary>
        /// To initialize all the configurations from the config file
        /// </summary>
        private void CheckRequiredConfigurationsAndInitialize()
        {
            _log.Log(LogType.Info, "CheckRequiredConfigurationsAndInitialize Start", "CommonFloorLeads");

            try
            {
                _log.Log(LogType.Info, "Loading configuration from config file", "CommonFloorLeads");
                // Read the configuration from the config file
                APIKey = ConfigurationManager.AppSettings["CommonFloorAPIKey"].Trim();
                clientID = ConfigurationManager.AppSettings["CommonFloorClientID"].Trim();
                // If a setting is missing, AppSettings gives null and Trim throws. A non-integer
                // day count makes Convert.ToInt32 throw. Either one lands in the catch below and
                // is rethrown, so no request is sent.
                daysDiff = Convert.ToInt32(ConfigurationManager.AppSettings["CommonFloorDayDiff"].Trim());

                // Initialize date time
                _log.Log(LogType.Info, "Initializing startDate,endDate", "CommonFloorLeads");
                // The window is cut to whole days. With daysDiff 7, startDate is the date seven
                // days back and endDate is today's date. With 0, both are today.
                startDate = DateTime.Now.AddDays(-daysDiff).ToString("yyyyMMdd");
                endDate = DateTime.Now.ToString("yyyyMMdd");
            }
            catch (Exception ex)
            {
                _log.Log(LogType.Exception, ex.Message, "CommonFloorLeads");
                throw;
            }

            _log.Log(LogType.Info, "CheckRequiredConfigurationsAndInitialize End", "CommonFloorLeads");
        }

        /// <summary>
        /// To invoke the common floor api to get the leads
        /// </summary>
        /// <returns></returns>
        /// <param name="clientID">The Common Floor ClientID</param>
        /// <param name="key">The Common Floor Api key</param>
        /// <param name="startDate">The Starting date of the leads</param>
        /// <param name="endDate">The Ending date of the leads</param>
        private string InvokeCommonFloorAPI(String startDate, String endDate, string key, string clientID)
        {
            _log.Log(LogType.Info, "InvokeCommonFloorAPI Start", "CommonFloorLeads");

            string commonFloorLeadsData = string.Empty;
            try
            {
                WebClient client = new WebClient();
                // The settings and dates are appended to the CommonFloorAPIURL setting as they
                // are.
                string url = ConfigurationManager.AppSettings["CommonFloorAPIURL"] + "?id=" +
                    clientID + "&key=" + key + "&start=" + startDate + "&end=" + endDate;
                // DownloadString blocks until the whole body arrives. It throws WebException on a
                // network error or an error status, which is logged and rethrown.
                commonFloorLeadsData = client.DownloadString(url);
            }
            catch (Exception ex)
            {
                _log.Log(LogType.Exception, ex.Message, "CommonFloorLeads");
                throw;
            }

            _log.Log(LogType.Info, "InvokeCommonFloorAPI Start", "CommonFloorLeads");

            return commonFloorLeadsData;
        }

        /// <summary>
        /// To process the data to validate before posting to the database.
        /// </summary>
        /// <param name="data">The Data comming from portal</param>
        protected internal void ValidateDataAndInsertToDatabase(string data)
        {
            _log.Log(LogType.Info, "ValidateDataAndInsertToDatabase Start", "CommonFloorLeads");

            // One try covers parsing and the row loop, and its catch only logs. A parse failure,
            // or an exception escaping ProcessLead, ends the batch here without reaching the
            // caller. Whitespace-only data counts as empty.
            try
            {
                // Check if there is any data to proceed
                if (string.IsNullOrEmpty(data.Trim()))
                {
                    _log.Log(LogType.Info, "No data present to proceed", "CommonFloorLeads");
                    return;
                }

                _log.Log(LogType.Info, "Deserializing data to table format data", "CommonFloorLeads");
                // Json.NET expects a JSON array of objects. Each object becomes a row and each
                // property name becomes a column. JSON nulls become DBNull, which ProcessLead's
                // ToString calls turn into empty strings.
                DataTable dtLeads =
                        JsonConvert.DeserializeObject<DataTable>(data);

                // ProcessLead catches its own errors, so processed equals Rows.Count whenever the
                // summary line is reached.
                int processed = 0;
                foreach (DataRow row in dtLeads.Rows)
                {
                    processed++;
                    ProcessLead(row);
                }

                _log.Log(LogType.Message, "Summary: [Total Leads: (" +
                    dtLeads.Rows.Count.ToString() + "), Processed: (" +
                    processed + ")]", "CommonFloorLeads");
            }
            catch (Exception ex)
            {
                _log.Log(LogType.Exception, ex.Message.ToString(), "CommonFloorLeads");
            }

            _log.Log(LogType.Info, "ValidateDataAndInsertToDatabase End", "CommonFloorLeads");

        }

        /// <summary>
        /// To process the supplied datarow and save the entry in the database
        /// </summary>
        /// <param name="row">The data row</param>
        protected internal void ProcessLead(DataRow row)
        {
            _log.Log(LogType.Info, "ProcessLead Start", "CommonFloorLeads");

            try
            {
                // A new service client is created for every lead and closed after its call.
                DorviTroEnquiryService.IenqintegrationClient client = new DorviTroEnquiryService.IenqintegrationClient();
                DorviTroEnquiryService.APIEnquiryEntity entity = new DorviTroEnquiryService.APIEnquiryEntity();

                // Six portal columns are read by name: contact_name, contact_mobile,
                // contact_email, details, project_or_locality_name and shared_on. Every other
                // field is fixed text or empty. If a column is absent, row[...] throws and the
                // lead goes to the catch.
                entity.Name = row["contact_name"].ToString().Trim();
                entity.Mobile = row["contact_mobile"].ToString().Trim();
                entity.Email = row["contact_email"].ToString().Trim();
                entity.Site = string.Empty;
                entity.Source = "CommonFloor";
                entity.Subsource = "CommonFloor";
                entity.TypeOfUnit = string.Empty;
                entity.Keyword = string.Empty;
                entity.MatchType = string.Empty;
                entity.Creative = string.Empty;
                entity.Placement = string.Empty;
                entity.Model = string.Empty;
                entity.CampaignType = string.Empty;
                entity.UTM_Source = string.Empty;
                entity.UTM_Medium = string.Empty;
                entity.GCLID = string.Empty;
                entity.Remark = row["details"].ToString().Trim();
                entity.Text1 = string.Empty;
                entity.Text2 = string.Empty;
                entity.Text3 = string.Empty;
                entity.Text4 = row["project_or_locality_name"].ToString().Trim();
                entity.Text5 = row["shared_on"].ToString().Trim(); 
                entity.Portal_ID = string.Empty;

                // RegisterEnquiryPortal is a blocking call. Its IsSucess flag and ClientMessage
                // are only logged, so a rejected lead is not retried.
                DorviTroEnquiryService.EnquiryResponse response =
                    client.RegisterEnquiryPortal(entity);

                _log.Log(LogType.Info, "IsSuccess=" + response.IsSucess.ToString(), "CommonFloorLeads");
                _log.Log(LogType.Message, response.ClientMessage, "CommonFloorLeads");
                client.Close();
            }
            catch (Exception ex)
            {
            // This log reads the contact columns again. If one of them is missing, it throws from
            // inside the catch, and the exception ends the batch in
            // ValidateDataAndInsertToDatabase.
            _log.Log(LogType.Message, "Exception occured while processing Lead[Name:" + row["contact_name"].ToString() + ", Email:" + row["contact_email"].ToString() + " and Phone:" + row["contact_mobile"].ToString() + "]", "CommonFloorLeads");
                _log.Log(LogType.Exception, ex.Message.ToString(), "CommonFloorLeads");
            }

            _log.Log(LogType.Info, "ProcessLead End", "CommonFloorLeads");
        }

    }
}
