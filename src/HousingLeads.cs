/*
 * Pulls leads from an HTTP API whose URL and credentials come from app settings, and registers
 * each one through the enquiry service. LoadHousingLeads runs four steps in a fixed order.
 * Configuration fills the date window, time and key fields, and the hash step signs the current
 * time with the key and stores the result in hash. The request step sends all of these as query
 * parameters and returns the raw body, and the last step turns the JSON array into rows, skips
 * rows with masked contact data and passes the rest to ProcessLead. Failures in the first three
 * steps are logged and rethrown, while row and lead failures are logged and swallowed.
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
    using System.Security.Cryptography;
    using System.Text;
    public class HousingLeads
    {
        private Logger _log;
        /// <summary>
        /// Unix epoch in UTC, the common origin for FromUnixTime and GetEpochTime.
        /// </summary>
        private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Filled by CheckRequiredConfigurationsAndInitialize and CalcHMACSHA256Hash, then read by
        /// LoadHousingLeads for the request.
        /// </summary>
        private string startDate;
        private string endDate;
        private string currentTime;
        private string APIKey;
        private string hash;
        private string clientID;
        private int monthsDiff;

        public HousingLeads()
        {
            _log = Logger.GetInstance;
        }
        /// <summary>
        /// The result has Kind Utc; for example, 86400 gives midnight UTC one day after the epoch.
        /// </summary>
        public static DateTime FromUnixTime(long unixTime)
        {
            return epoch.AddSeconds(unixTime);
        }
        /// <summary>
        /// Returns whole seconds since 1970-01-01 UTC as text. For example, 2020-01-01T00:00:00Z
        /// gives "1577836800".
        /// </summary>
        private string GetEpochTime(DateTime dt)
        {
            DateTime dateTime = dt.ToUniversalTime();
            // Integer division drops the sub-second part, so 1.9 seconds gives 1.
            long seconds = (dateTime.Ticks - epoch.Ticks) / TimeSpan.TicksPerSecond;
            return seconds.ToString();
        }
        
        /// <summary>
        /// The hash is computed over currentTime, so configuration must run before hashing, and the
        /// request needs both.
        /// </summary>
        public void LoadHousingLeads()
        {
            _log.Log(LogType.Info, "HousingLeads Start", "HousingLeads");
            	
            //Check for configurations and intilize variables
            CheckRequiredConfigurationsAndInitialize();

            //Compute hash value using hmac sha256 should be passed with key
            CalcHMACSHA256Hash(this.currentTime, this.APIKey);

            //Invoke housing dot com api
            string strData = InvokeHousingDOTcomAPI(this.startDate, this.endDate, this.currentTime, this.hash, this.clientID);

            //Validate the data and send them to the database for the process
            ValidateDataAndInsertToDatabase(strData);

            _log.Log(LogType.Info, "HousingLeads End", "HousingLeads");
        }       
        /// <summary>
        /// A missing setting makes Trim throw on null, and a non-numeric HousingDayDiff makes
        /// Convert.ToInt32 throw; either is logged and rethrown, so no request is sent.
        /// </summary>
        private void CheckRequiredConfigurationsAndInitialize()
        {
            _log.Log(LogType.Info, "CheckRequiredConfigurationsAndInitialize Start", "HousingLeads");
            try
            {
                _log.Log(LogType.Info, "Loading configuration from config file", "HousingLeads");
                //Load configs
                this.APIKey = ConfigurationManager.AppSettings["HousingAPIKey"].Trim();
                this.clientID = ConfigurationManager.AppSettings["HousingClientID"].Trim();
                this.monthsDiff = Convert.ToInt32(ConfigurationManager.AppSettings["HousingDayDiff"].Trim());

                _log.Log(LogType.Info, "Initializing startDate,endDate,currentTime", "HousingLeads");
                //Initializing times               
                this.startDate = GetEpochTime(DateTime.Now.AddMonths(-monthsDiff));
                this.endDate = GetEpochTime(DateTime.Now);
                // currentTime is both the signed message and the current_time query value, so the
                // two must be the same string.
                this.currentTime = GetEpochTime(DateTime.Now);
                _log.Log(LogType.Info, "CheckRequiredConfigurationsAndInitialize End", "HousingLeads");
               
            }
            catch (Exception ex)
            {
                _log.Log(LogType.Exception, ex.Message, "HousingLeads");
                throw;
            }
            _log.Log(LogType.Info, "CheckRequiredConfigurationsAndInitialize End", "HousingLeads");
        }
        /// <summary>
        /// The salt argument is the HMAC key and plaintext is the message; both become bytes
        /// through Encoding.Default.
        /// </summary>
        protected internal void CalcHMACSHA256Hash(string plaintext, string salt)
        {
            _log.Log(LogType.Info, "CalcHMACSHA256Hash Start", "HousingLeads");
                       
            try
            {
                Encoding encoder = Encoding.Default;
                byte[] encodedPlaintext = encoder.GetBytes(plaintext);
                byte[] saltValue = encoder.GetBytes(salt);

                HMACSHA256 hmac = new HMACSHA256(saltValue);

                byte[] rawHmac = hmac.ComputeHash(encodedPlaintext);
                hmac.Dispose();
                // The 32 hash bytes become 64 lowercase hex characters; a byte of 10 becomes 0a.
                this.hash = string.Join("", rawHmac.Select(b => b.ToString("x2")).ToArray());
                _log.Log(LogType.Info, "Hash generated and assigned.", "HousingLeads");
            }
            catch (Exception ex)
            {
                _log.Log(LogType.Exception, ex.Message, "HousingLeads");
                throw;
            }
            _log.Log(LogType.Info, "CalcHMACSHA256Hash End", "HousingLeads");
        }       
        protected internal string InvokeHousingDOTcomAPI(string startDate, string endDate, string currentTime, string hash, string clientID)
        {
            _log.Log(LogType.Info, "InvokeHousingDOTcomAPI Start", "HousingLeads");
            string strData = string.Empty;
            try
            {
               string url = ConfigurationManager.AppSettings["HousingAPIURL"] + "?start_date=" + startDate + "&end_date=" + endDate + "&current_time="
                    + currentTime + "&hash=" + hash + "&id=" + clientID;
                // Only the hash is masked in the logged URL; the dates and client ID appear in
                // full.
                _log.Log(LogType.Info, "InvokeHousingDOTcomAPI: Invoking URL=" + url.Replace("&hash=" + hash, "&hash=****"), "HousingLeads");

               HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
               webRequest.Method = "GET";
                // GetResponse throws a WebException on error statuses or network failure, which is
                // logged and rethrown; the body is read whole as UTF-8.
                using (HttpWebResponse wresponse = (HttpWebResponse)webRequest.GetResponse())
                {
                    Encoding enc = Encoding.GetEncoding("utf-8");
                    StreamReader loResponseStream = new StreamReader(wresponse.GetResponseStream(), enc);
                    strData = loResponseStream.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                _log.Log(LogType.Exception, ex.Message, "HousingLeads");
                throw;
            }
            _log.Log(LogType.Info, "InvokeHousingDOTcomAPI End", "HousingLeads");
            return strData;
        }
        protected internal void ValidateDataAndInsertToDatabase(string data)
        {
            _log.Log(LogType.Info, "ValidateDataAndInsertToDatabase Start", "HousingLeads");
            try
            {
                // Empty or whitespace data returns here; null throws on Trim and is logged by the
                // catch below.
                if (string.IsNullOrEmpty(data.Trim()))
                {
                    _log.Log(LogType.Info, "No data present to proceed", "HousingLeads");
                    return;
                }
                _log.Log(LogType.Info, "Deserializing data to table format data", "HousingLeads");
                // Json.NET expects a top-level array of objects; an integer lead_date becomes an
                // Int64 column, which the long cast in ProcessLead needs.
                DataTable dtLeads = JsonConvert.DeserializeObject<DataTable>(data);
                Int32 mask = 0;
                Int32 i = 0;                
                foreach (DataRow dr in dtLeads.Rows)
                {
                    String email = dr["lead_email"].ToString();
                    String phone = dr["lead_phone"].ToString();
                    // Rows whose email or phone contains five asterisks are counted as masked and
                    // skipped, so 10 rows with 3 masked log Processed 7 and Masked 3.
                    if (email.Trim().Contains("*****") || phone.Trim().Contains("*****"))
                    {
                        mask++;                        
                        _log.Log(LogType.Message, "Invalid data found with Email:"+ email +" and Phone:"+phone, "HousingLeads");
                    }
                    else
                    {
                        // Counts leads handed to ProcessLead, not successful registrations, since
                        // ProcessLead swallows its own failures.
                        i++;
                        ProcessLead(dr);
                    }                   
                }

                _log.Log(LogType.Message, "Summary: [Total Leads: (" + dtLeads.Rows.Count.ToString() + "), Processed: (" + i + ") and Masked:(" + mask + ")]", "HousingLeads");
            }
            catch (Exception ex)
            {                
                // Bad JSON, or a missing lead_email or lead_phone column, is logged without
                // rethrowing, so the summary is skipped but the run ends normally.
                _log.Log(LogType.Exception, ex.Message.ToString(), "HousingLeads");
            }

            _log.Log(LogType.Info, "ValidateDataAndInsertToDatabase End", "HousingLeads");
        }
        /// <summary>
        /// Builds one enquiry from a row and registers it through a new IenqintegrationClient.
        /// Source and Subsource are fixed, project_name goes to Text4, the lead date goes to Text5,
        /// and the other fields are empty. Any failure is logged with the lead's name, email and
        /// phone and not rethrown, so the caller's loop continues.
        /// </summary>
        protected internal void ProcessLead(DataRow row)
        {
            _log.Log(LogType.Info, "ProcessLead Start", "HousingLeads");

            try
            {
                // A missing or non-integer lead_date is caught below with this lead, and the loop
                // goes on to the next.
                DateTime leadDate = FromUnixTime((long)row["lead_date"]);

                IenqintegrationClient IenqClient = new IenqintegrationClient();
                APIEnquiryEntity enquiry = new APIEnquiryEntity();
                enquiry.Name =  row["lead_name"].ToString().Trim();
                enquiry.Mobile = row["lead_phone"].ToString().Trim();
                enquiry.Email = row["lead_email"].ToString().Trim();
                enquiry.Site = string.Empty;
                enquiry.Source = "Housing";
                enquiry.Subsource = "Housing";
                enquiry.TypeOfUnit = string.Empty;
                enquiry.Keyword = string.Empty;                            
                enquiry.MatchType = string.Empty;
                enquiry.Creative = string.Empty;                
                enquiry.Placement = string.Empty;
                enquiry.Model = string.Empty;
                enquiry.CampaignType = string.Empty;
                enquiry.UTM_Source = string.Empty;
                enquiry.UTM_Medium = string.Empty;
                enquiry.GCLID = string.Empty;
                enquiry.Remark = string.Empty;
                enquiry.Text1 = string.Empty;
                enquiry.Text2 = string.Empty;
                enquiry.Text3 = string.Empty;
                enquiry.Text4 = row["project_name"].ToString().Trim();
                // leadDate has Kind Utc, so Text5 is the UTC calendar date, which can differ by a
                // day from the local one.
                enquiry.Text5 = leadDate.ToString("yyyy-MM-dd");
                enquiry.Portal_ID = string.Empty;

                EnquiryResponse IEresponse = IenqClient.RegisterEnquiryPortal(enquiry);
                // The success flag and message are only logged; a failed registration is not
                // retried.
                _log.Log(LogType.Info, "IsSuccess=" + IEresponse.IsSucess, "HousingLeads");
                _log.Log(LogType.Message, IEresponse.ClientMessage, "HousingLeads");
                IenqClient.Close();

            }
            catch (Exception ex)
            {
                _log.Log(LogType.Message, "Exception occured while processing Lead[Name:" + row["lead_name"].ToString() + ", Email:" + row["lead_email"].ToString() + " and Phone:" + row["lead_phone"].ToString() + "]", "HousingLeads");
                _log.Log(LogType.Exception, ex.Message.ToString(), "HousingLeads");
            }

            _log.Log(LogType.Info, "ProcessLead End", "HousingLeads");
        }                     
    }

}
