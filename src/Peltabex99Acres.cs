/*
 * Fetches leads for a date window from a portal that takes an XML query posted as a form field,
 * and forwards each lead to the enquiry service. Load99AcresLeads reads settings, posts the query,
 * then reads the XML reply into a DataSet and posts each lead row through ProcessLead. The order
 * matters because each step uses what the previous one set. Settings and HTTP failures are
 * rethrown; parsing and per-lead failures are only logged. A reply with five inferred tables is
 * read as a lead list, and one with two tables as a message.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Configuration;
using System.Data;
using System.Net;
using System.Xml;
using System.Xml.Serialization;

namespace LeadCaptureTool
{
    public class Peltabex99Acres
    {
        // For logging
        Logger _log;
        // For Dates
        string startDate;
        /// <summary>
        /// startDate and endDate use yyyy-MM-dd HH:mm:ss with a 24-hour clock, so the window keeps
        /// the time of day instead of whole days.
        /// </summary>
        string endDate;
        // Configurations
        string userName;
        /// <summary>
        /// userName and password come from settings and are placed in the XML query as element
        /// text.
        /// </summary>
        string password;
        // For Configurations
        int daysDiff;

        public Peltabex99Acres()
        {
            _log = Logger.GetInstance;
        }

        public void Load99AcresLeads()
        {
            _log.Log(LogType.Info, "LoadCommonFloorLeads Start", "Peltabex99Acres");

            // Check for required configurations before proceeding
            CheckRequiredConfigurationsAndInitialize();

            // First access the leads at the specified url
            string peltabex99LeadsData = Invoke99AcresAPI(startDate, endDate, userName,password);

            // Call Peltabex service to save leads
            ValidateDataAndInsertToDatabase(peltabex99LeadsData);

            _log.Log(LogType.Info, "LoadPeltabex99Acres End", "Peltabex99Acres");
        }

        /// <summary>
        /// To initialize all the configurations from the config file
        /// </summary>
        private void CheckRequiredConfigurationsAndInitialize()
        {
            _log.Log(LogType.Info, "CheckRequiredConfigurationsAndInitialize Start", "Peltabex99Acres");

            try
            {
                _log.Log(LogType.Info, "Loading configuration from config file", "Peltabex99Acres");
                 //Read the configuration from the config file
                userName = ConfigurationManager.AppSettings["99AcresUserName"].Trim();
                password = ConfigurationManager.AppSettings["99AcresPassword"].Trim();
                // A missing setting makes Trim throw on null, and a non-integer day count makes
                // Convert.ToInt32 throw. Both are logged and rethrown, so no request is sent.
                daysDiff = Convert.ToInt32(ConfigurationManager.AppSettings["99AcresDayDiff"].Trim());

                // Initialize date time
                _log.Log(LogType.Info, "Initializing startDate,endDate", "Peltabex99Acres");
                // With daysDiff 2, the window starts exactly 48 hours before now and ends now.
                startDate = DateTime.Now.AddDays(-daysDiff).ToString("yyyy-MM-dd HH:mm:ss");
                endDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            catch (Exception ex)
            {
                _log.Log(LogType.Exception, ex.Message, "Peltabex99Acres");
                throw;
            }

            _log.Log(LogType.Info, "CheckRequiredConfigurationsAndInitialize End", "Peltabex99Acres");
        }

        /// <summary>
        /// To invoke the api to get the leads
        /// </summary>
        /// <returns></returns>        
        /// <param name="startDate">The Starting date of the leads</param>
        /// <param name="endDate">The Ending date of the leads</param>
        private string Invoke99AcresAPI(String startDate, String endDate, string userName,string password)
        {
            _log.Log(LogType.Info, "Invoke99AcresAPI Start", "Peltabex99Acres");

            string peltabex99LeadsData = string.Empty;
            try
            {
                using (var client = new WebClient())
                {
                    // The whole query is one XML document, sent as the value of a single form
                    // field named xml.
                    var values = new System.Collections.Specialized.NameValueCollection
                             {
                             { "xml", "<?xml version='1.0'?><query><user_name>" + userName + "</user_name><pswd>" + password + "</pswd><start_date>" + startDate + "</start_date><end_date>" + endDate + "</end_date></query>" },
                             };

                    client.Headers["User-Agent"] = "Mozilla/4.0 (Compatible; Windows NT 5.1; MSIE 6.0) " +
"(compatible; MSIE 6.0; Windows NT 5.1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";

                    // UploadValues POSTs the collection form-encoded to the configured URL and
                    // returns the raw response bytes. An error status throws WebException.
                    var response = client.UploadValues(ConfigurationManager.AppSettings["99AcresAPIURL"], values);

                    // The response is decoded as UTF-8, so non-ASCII names and remarks are kept.
                    peltabex99LeadsData = Encoding.UTF8.GetString(response);
                }

            }
            catch (Exception ex)
            {
                _log.Log(LogType.Exception, ex.Message, "Peltabex99Acres");
                throw;
            }

            _log.Log(LogType.Info, "Invoke99AcresAPI End", "Peltabex99Acres");

            return peltabex99LeadsData;
        }


        /// <summary>
        /// To process the data to validate before posting to the database.
        /// </summary>
        /// <param name="data">The Data comming from portal</param>
        protected internal void ValidateDataAndInsertToDatabase(string data)
        {
            _log.Log(LogType.Info, "ValidateDataAndInsertToDatabase Start", "Peltabex99Acres");

            try
            {
                // Check if there is any data to proceed
                if (string.IsNullOrEmpty(data.Trim()))
                {
                    _log.Log(LogType.Info, "No data present to proceed", "Peltabex99Acres");
                    return;
                }
                // ProcessLead catches its own errors, so processed equals the lead row count
                // whenever the summary is logged.
                int processed = 0;
                DataSet objSet = new DataSet();

                using (System.IO.StringReader stringReader = new System.IO.StringReader(data))
                using (XmlReader xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                {
                    // ReadXml infers tables from how elements nest, so the table count and order
                    // follow the reply's shape, and the branches below depend on that layout. DTDs
                    // are ignored and no external resource is resolved while reading.
                    objSet.ReadXml(xmlReader);
                }

                // Five tables is the lead-list layout. Table 4 holds one contact row per lead, and
                // table 2 holds the enquiry details for those leads in the same order.
                if (objSet.Tables.Count == 5)
                {
                    DataTable dtLeads = objSet.Tables[4];
                    // Three columns are added to the contact table so ProcessLead can read
                    // project, received time and query text from a single row.
                    dtLeads.Columns.Add("ProjName");
                    dtLeads.Columns.Add("RcvdON");
                    dtLeads.Columns.Add("Remark");

                    // Rows are paired by position, so with three rows in each table, detail row 0
                    // goes to contact row 0, and so on. If table 2 has more rows than table 4,
                    // dtLeads.Rows[cnt] throws and the catch ends the batch before any lead is
                    // posted. If table 2 has fewer rows, the extra contacts keep empty added
                    // columns.
                    for (int cnt = 0; cnt < objSet.Tables[2].Rows.Count; cnt++)
                    {
                        dtLeads.Rows[cnt]["ProjName"] = objSet.Tables[2].Rows[cnt]["ProjName"].ToString();
                        dtLeads.Rows[cnt]["RcvdON"] = objSet.Tables[2].Rows[cnt]["RcvdON"].ToString();
                        dtLeads.Rows[cnt]["Remark"] = objSet.Tables[2].Rows[cnt]["Qryinfo"].ToString();
                    }

                    if (dtLeads.Rows.Count > 0)
                    {
                        foreach (DataRow row in dtLeads.Rows)
                        {
                            processed++;
                            ProcessLead(row);
                        }
                    }

                    _log.Log(LogType.Message, "Summary: [Total Leads: (" +
                        dtLeads.Rows.Count.ToString() + "), Processed: (" +
                        processed + ")]", "Peltabex99Acres");
                }
                else
                {
                    // With two tables, only the message in the first row of the second table is
                    // logged. Any other table count produces neither a summary nor a message.
                    if (objSet.Tables.Count ==2)
                    {
                        _log.Log(LogType.Message, objSet.Tables[1].Rows[0]["message"].ToString().Trim(), "Peltabex99Acres");
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Log(LogType.Exception, ex.Message.ToString(), "Peltabex99Acres");
            }

            _log.Log(LogType.Info, "ValidateDataAndInsertToDatabase End", "Peltabex99Acres");
        }


        /// <summary>
        /// To process the supplied datarow and save the entry in the database
        /// </summary>
        /// <param name="row">The data row</param>
        protected internal void ProcessLead(DataRow row)
        {
            _log.Log(LogType.Info, "ProcessLead Start", "Peltabex99Acres");

            try
            {
                DorviTroEnquiryService.IenqintegrationClient client = new DorviTroEnquiryService.IenqintegrationClient();
                DorviTroEnquiryService.APIEnquiryEntity entity = new DorviTroEnquiryService.APIEnquiryEntity();

                // Contact columns are read by position, not by name: 0 is the name, 1 the email
                // and 2 the mobile. This depends on the element order in the reply.
                entity.Name = row[0].ToString().Trim();
                entity.Mobile = row[2].ToString().Trim();
                entity.Email = row[1].ToString().Trim();
                // Site, Remark and Text1 come from the columns added in
                // ValidateDataAndInsertToDatabase, so ProcessLead needs rows prepared there.
                entity.Site = row["ProjName"].ToString().Trim();
                entity.Source = "99Acres";
                entity.Subsource = "99Acres";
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
                entity.Remark = row["Remark"].ToString().Trim();
                entity.Text1 = row["RcvdON"].ToString().Trim();
                entity.Text2 = string.Empty;
                entity.Text3 = string.Empty;
                entity.Text4 = string.Empty;
                entity.Text5 = string.Empty;
                entity.Portal_ID = string.Empty;

                // The service's IsSucess and ClientMessage are only logged; a rejected lead is not
                // retried.
                DorviTroEnquiryService.EnquiryResponse response =
                    client.RegisterEnquiryPortal(entity);

                _log.Log(LogType.Info, "IsSuccess=" + response.IsSucess.ToString(), "Peltabex99Acres");
                _log.Log(LogType.Message, response.ClientMessage, "Peltabex99Acres");
                client.Close();
            }
            catch (Exception ex)
            {
                // This log reads the same three positions again. A row with fewer than three
                // columns throws from inside this catch, which ends the caller's loop.
                _log.Log(LogType.Message, "Exception occured while processing Lead[Name:" + row[0].ToString() + ", Email:" + row[1].ToString() + " and Phone:" + row[2].ToString() + "]", "Peltabex99Acres");
                _log.Log(LogType.Exception, ex.Message.ToString(), "Peltabex99Acres");
            }


            _log.Log(LogType.Info, "ProcessLead End", "Peltabex99Acres");
        }

    }
}
