/*
 * LoadPeltabexFENDETOR reads an access-key list and a day count from settings. For each key, it
 * fetches a JSON lead-status reply for the window and hands it to ValidateDataAndInsertToDatabase.
 * That method flattens the reply with GetDataTableFromJsonString and posts each row through
 * ProcessLead. Settings and download failures are rethrown, so a failed key stops every key after
 * it. Parsing and per-lead failures are only logged, so the next key still runs.
 */
using System;
using System.Linq;
using System.IO;
using System.Configuration;
using System.Data;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace LeadCaptureTool
{
    /// <summary>
    /// Pulls lead-status records from the FENDETOR API for every configured access key and posts each
    /// one to the marketing enquiry service.
    /// </summary>
    public class PeltabexFENDETOR
    {
        //For logging
        Logger _log;

        //For dates
        string startDate;
        /// <summary>
        /// startDate and endDate are whole-day yyyy-MM-dd strings, set once and shared by every
        /// key's request.
        /// </summary>
        string endDate;

        //for configurations
        string APIKey;
        /// <summary>
        /// APIKey holds all access keys in one setting, separated by #.
        /// </summary>
        int daysDiff;

        public PeltabexFENDETOR()
        {
            _log = Logger.GetInstance;
        }
 

        public void LoadPeltabexFENDETOR()
        {
            _log.Log(LogType.Info, "LoadPeltabexFENDETOR Start", "PeltabexFENDETOR");

            CheckRequiredConfigurationsAndInitialize();

            // "k1#k2" splits into two keys and gives two requests. Empty pieces are kept, so "k1#"
            // also sends a request with an empty key. Keys are not trimmed one by one.
            string[] APIKeyList = APIKey.Split('#');

            for (int i = 0; i < APIKeyList.Length; i++)
            {
                // Each key's reply is fully processed before the next key is fetched. An exception
                // from the download leaves the loop and this method.
                string fendetorLeadsData = InvokeNKCRMAPI(startDate, endDate, APIKeyList[i].ToString());
                ValidateDataAndInsertToDatabase(fendetorLeadsData);
                _log.Log(LogType.Info, "LoadPeltabexFENDETOR End", "PeltabexFENDETOR");
            }
        }

        private void CheckRequiredConfigurationsAndInitialize()
        {
            _log.Log(LogType.Info, "CheckRequiredConfigurationsAndInitialize Start", "PeltabexFENDETOR");

            try
            {
                _log.Log(LogType.Info, "Loading configuration from config file", "PeltabexFENDETOR");
                //Read the configuration from the config file
                APIKey = ConfigurationManager.AppSettings["NKCRMAPIKey"].Trim();              
                // A missing setting makes Trim throw on null, and a non-integer day count makes
                // Convert.ToInt32 throw. Both are rethrown, so no request is sent.
                daysDiff = Convert.ToInt32(ConfigurationManager.AppSettings["FENDETORDiff"].Trim());

                _log.Log(LogType.Info, "Initializing startDate,endDate", "PeltabexFENDETOR");
                // With FENDETORDiff 7, the window runs from the date seven days ago through today.
                startDate = DateTime.Now.AddDays(-daysDiff).ToString("yyyy-MM-dd");
                endDate = DateTime.Now.ToString("yyyy-MM-dd");
            }
            catch (Exception ex)
            {
                _log.Log(LogType.Exception, ex.Message, "PeltabexFENDETOR");
                throw;
            }

            _log.Log(LogType.Info, "CheckRequiredConfigurationsAndInitialize End", "PeltabexFENDETOR");

        }

        private string InvokeNKCRMAPI(String startDate, String endDate, string key)
        {
            _log.Log(LogType.Info, "InvokePeltabexNKCRMAPI Start", "PeltabexFENDETOR");

            string fendetorLeadsData = string.Empty;
            try
            {
                using (WebClient client = new WebClient())
                {
                    // The parameters are appended to the FENDETORAPIURL setting as they are.
                    // DownloadString throws WebException on a network or HTTP error, and the catch
                    // logs and rethrows it.
                    fendetorLeadsData = client.DownloadString(ConfigurationManager.AppSettings["FENDETORAPIURL"] + "?action=lead_status&date_from=" + startDate + "&date_to=" + endDate + "&access_key=" + key);
                }
            }
            catch (Exception ex)
            {
                _log.Log(LogType.Exception, ex.Message, "PeltabexFENDETOR");
                throw;
            }

                 _log.Log(LogType.Info, "InvokePeltabexNKCRMAPI Start", "PeltabexFENDETOR");
             
            return fendetorLeadsData;
        }

        /// <summary>
        /// To process the data to validate before posting to the database.
        /// </summary>
        /// <param name="data">The Data comming from portal</param>
        protected internal void ValidateDataAndInsertToDatabase(string data)
        {

            _log.Log(LogType.Info, "ValidateDataAndInsertToDatabase Start", "PeltabexFENDETOR");

            // Parse errors, including a reply with no array, are logged here and not rethrown. So
            // is any exception escaping ProcessLead. The caller then moves on to the next key.
            try
            {
                // Check if there is any data to proceed
                if (string.IsNullOrEmpty(data.Trim()))
                {
                    _log.Log(LogType.Info, "No data present to proceed", "PeltabexFENDETOR");
                    return;
                }

                _log.Log(LogType.Info, "Deserializing data to table format data", "PeltabexFENDETOR");
                DataTable dtLeads =  GetDataTableFromJsonString(data);

                int processed = 0;
                foreach (DataRow row in dtLeads.Rows)
                {
                    processed++;
                    ProcessLead(row);
                }

                _log.Log(LogType.Message, "Summary: [Total Leads: (" + dtLeads.Rows.Count.ToString() + "), Processed: (" + processed.ToString() + ")]", "PeltabexFENDETOR");
            }
            catch (Exception ex)
            {
                _log.Log(LogType.Exception, ex.Message.ToString(), "PeltabexFENDETOR");
            }

            _log.Log(LogType.Info, "ValidateDataAndInsertToDatabase End", "PeltabexFENDETOR");
        }


        public DataTable GetDataTableFromJsonString(String json)
        {        
            // JObject.Parse needs an object at the root; a bare array at the root throws.
            JObject jo = JObject.Parse(json);
            // Descendants walks the tree in document order, so this is the first array at any
            // depth. First throws InvalidOperationException if the reply has no array.
            JToken lead_status = jo.Descendants().Where(x => x is JArray).First();

            JArray filteredJTokenArray = new JArray();
            // Children<JObject> yields only object elements, so plain strings or numbers in the
            // array are skipped.
            JEnumerable<JObject> leadObjects = lead_status.Children<JObject>();
            foreach (JObject val in leadObjects)
            {
                JObject item = new JObject();

                // Only scalar properties are copied. Nested objects and arrays are dropped, so
                // every column holds a simple value. For example, {"DL_ID":5,"tags":[1,2]} becomes
                // {"DL_ID":5}.
                foreach (JProperty prop in val.Properties())
                    if (prop.Value is JValue)
                        item.Add(prop.Name, prop.Value);
                filteredJTokenArray.Add(item);
            }

            // Serializing the filtered array and reading it back lets Json.NET build the table.
            // Property names become column names, so values from different objects line up by
            // name.
            return JsonConvert.DeserializeObject<DataTable>(filteredJTokenArray.ToString());
        }

        /// <summary>
        /// To process the supplied datarow and save the entry in the database
        /// </summary>
        /// <param name="row">The data row</param>
        protected internal void ProcessLead(DataRow row)
        {
            _log.Log(LogType.Info, "ProcessLead Start", "PeltabexFENDETOR");

            try
            {
                DorviTroEnquiryService.IenqintegrationClient client = new DorviTroEnquiryService.IenqintegrationClient();
                DorviTroEnquiryService.APIEnquiryEntity entity = new DorviTroEnquiryService.APIEnquiryEntity();

                // These column names must match the reply's property names. A missing one throws,
                // and the lead is logged only by its exception message.
                entity.Name = row["DL_NAME"].ToString().Trim();
                entity.Mobile = row["DL_MOBILE"].ToString().Trim();
                entity.Email = row["DL_EMAIL"].ToString().Trim();
                entity.Site = row["DL_PROJECT_NAME"].ToString().Trim();
                entity.Source = "FENDETOR";
                entity.Subsource = "Website";
                entity.TypeOfUnit = string.Empty;
                entity.Keyword = string.Empty;
                entity.MatchType = string.Empty;
                entity.Creative = string.Empty;
                entity.Placement = string.Empty;
                entity.Model = string.Empty;
                entity.CampaignType = string.Empty;
                entity.UTM_Source = string.Empty;
                entity.UTM_Medium = "Pull";
                entity.GCLID = string.Empty;
                entity.Remark = row["DL_DEL_COMMENT"].ToString().Trim();
                // STATUS, DL_ID and SENT_ON go into free-text fields, and the project name is sent
                // both as Site and as Text4.
                entity.Text1 = row["STATUS"].ToString().Trim();
                entity.Text2 = row["DL_ID"].ToString().Trim();
                entity.Text3 = "FENDETOR";
                entity.Text4 = row["DL_PROJECT_NAME"].ToString().Trim();
                entity.Text5 = row["SENT_ON"].ToString().Trim();
                entity.Portal_ID = string.Empty;

                // IsSucess and ClientMessage are only logged.
                DorviTroEnquiryService.EnquiryResponse response =
                    client.RegisterEnquiryPortal(entity);

                _log.Log(LogType.Info, "IsSuccess=" + response.IsSucess.ToString(), "PeltabexFENDETOR");
                _log.Log(LogType.Message, response.ClientMessage, "PeltabexFENDETOR");
                client.Close();
            }
            catch (Exception ex)
            {
                _log.Log(LogType.Exception, ex.Message.ToString(), "PeltabexFENDETOR");
            }


            _log.Log(LogType.Info, "ProcessLead End", "PeltabexFENDETOR");
        }
    }
}
