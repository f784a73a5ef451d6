/*
 * Forwards stored leads to per-connection endpoints and records each outcome. LoadFacebookLeads
 * walks the connections, then each connection's leads by form id. For each lead, it loads the
 * lead's field/value rows and the connection's field mapping, and copies the values into the
 * mapping. It then builds a JSON object keyed by the mapping's source names, POSTs it to the
 * connection's URL and writes the result back with UpdateFBLead. All data access goes through
 * FBBL, and the endpoint's reply is read into BaseResponse.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.XPath;
using System.Data;
using System.Net;
using Newtonsoft.Json;

namespace LeadCaptureTool
{
    public class PeltabexFacebookLeads
    {
        Logger _log;

        public PeltabexFacebookLeads()
        {
            _log = Logger.GetInstance;
            _log.Log(LogType.Info, "In Ctor", "PeltabexFacebookLeads");
        }

        public void LoadFacebookLeads()
        {
            try
            {
                _log.Log(LogType.Info, "In LoadFacebookLeads", "PeltabexFacebookLeads");
                FBBL objFBBL = new FBBL();
                // One row per connection gives its post URL, id and form.
                DataSet dsAllConnection = objFBBL.GetAllFBConnectionData();

                if (dsAllConnection != null)
                {
                    // This try covers all connections. An exception outside the per-lead request,
                    // such as a failed lookup or a missing column, stops the remaining connections
                    // and leads.
                    try
                    {
                        string postLeadURL = "";
                        string formId = "";
                        string leadId = "";
                        int connectionId = 0;
                        int returnResult = 0;

                        DataTable FBData;
                        DataTable FBleadData;
                        DataTable FBFieldMapping;

                        // Only the first result set is used. Its rows must have PostLeads_URL,
                        // Connection_Id and Form_Id columns.
                        DataTable FBConnection = dsAllConnection.Tables[0];

                        for (int i = 0; i < FBConnection.Rows.Count; i++)
                        {
                            _log.Log(LogType.Info, "In For loop of fb connection", "PeltabexFacebookLeads");
                            postLeadURL = Convert.ToString(FBConnection.Rows[i]["PostLeads_URL"]);
                            connectionId = Convert.ToInt32(FBConnection.Rows[i]["Connection_Id"]);

                            formId = Convert.ToString(FBConnection.Rows[i]["Form_Id"]);

                            FBData = objFBBL.GetAllLeads(formId);

                            if (FBData != null && FBData.Rows.Count > 0)
                            {
                                _log.Log(LogType.Info, "In For loop of fb leads", "PeltabexFacebookLeads");
                                for (int j = 0; j < FBData.Rows.Count; j++)
                                {
                                    leadId = Convert.ToString(FBData.Rows[j]["Lead_Id"]);

                                    FBleadData = objFBBL.GetAllLeadDetails(leadId);

                                    // The mapping is looked up again for each lead, and the
                                    // matching loop below then writes into it.
                                    FBFieldMapping = objFBBL.GetAllFBConnectionDetails(connectionId);

                                    if (FBleadData.Rows.Count > 0 && FBFieldMapping != null && FBFieldMapping.Rows.Count > 0)
                                    {
                                        for (int k = 0; k < FBleadData.Rows.Count; k++)
                                        {
                                            for (int l = 0; l < FBFieldMapping.Rows.Count; l++)
                                            {
                                                // Each mapping row takes the value of the lead row
                                                // whose Field_Name equals its Destination_Field, and
                                                // the last match wins. An unmatched row keeps the
                                                // Lead_Values it was loaded with. If that value is
                                                // DBNull, Convert.ToString sends it as an empty
                                                // string.
                                                if (Convert.ToString(FBleadData.Rows[k]["Field_Name"]) == Convert.ToString(FBFieldMapping.Rows[l]["Destination_Field"]))
                                                {
                                                    FBFieldMapping.Rows[l]["Lead_Values"] = FBleadData.Rows[k]["Field_Value"];
                                                }
                                            }
                                        }

                                        StringBuilder sb = new StringBuilder();
                                        sb.Append("{");

                                        for (int k = 0; k < FBFieldMapping.Rows.Count; k++)
                                        {
                                            // The JSON is built by hand. Double quotes are
                                            // stripped from values, and the rest of each value is
                                            // escaped as a JSON string; field names are not
                                            // escaped at all.
                                            sb.Append("\"" + Convert.ToString(FBFieldMapping.Rows[k]["Source_Field"]) + "\":" + JsonConvert.ToString(Convert.ToString(FBFieldMapping.Rows[k]["Lead_Values"]).Replace("\"","")));

                                            // Every pair is followed by a comma, including the
                                            // last. The enclosing row-count check guarantees at
                                            // least one pair, so the trailing comma removed below
                                            // is always present.
                                            sb.Append(",");
                                        }

                                        sb.Append("}");

                                        try
                                        {
                                            string strPayload = sb.ToString();
                                            // This removes the comma after the last pair. For
                                            // example, {"a":"1",} becomes {"a":"1"}.
                                            strPayload = strPayload.Remove(strPayload.Length - 2, 1);

                                            _log.Log(LogType.Info, "After Request Payload" + strPayload, "PeltabexFacebookLeads");

                                            // The body is sent as UTF-8 with a JSON content type.
                                            // UploadString throws WebException on an error status,
                                            // and the catch below records it as a failed post.
                                            WebClient wc = new WebClient();
                                            wc.Headers["Content-type"] = "application/json";
                                            wc.Encoding = Encoding.UTF8;
                                            string strResponse = wc.UploadString(postLeadURL, "POST", strPayload);
                                            // Only the IsSucess flag of the parsed reply decides
                                            // success.
                                            BaseResponse objBaseResponse = JsonConvert.DeserializeObject<BaseResponse>(strResponse);

                                            if (objBaseResponse.IsSucess)
                                            {
                                                _log.Log(LogType.Info, "Lead Saved:" + objBaseResponse.ClientMessage, "PeltabexFacebookLeads");
                                                // Is_Lead_Posted 1 with an empty remark marks the
                                                // lead as posted. The failure paths pass 0, with the
                                                // service message or the exception text as the
                                                // remark.
                                                returnResult = objFBBL.UpdateFBLead(connectionId, 1, "", formId, leadId);
                                            }
                                            else
                                            {
                                                _log.Log(LogType.Info, "Client Message" + (string.IsNullOrEmpty(objBaseResponse.ClientMessage) ? "" : objBaseResponse.ClientMessage), "PeltabexFacebookLeads");
                                                returnResult = objFBBL.UpdateFBLead(connectionId, 0, (string.IsNullOrEmpty(objBaseResponse.ClientMessage) ? "" : objBaseResponse.ClientMessage), formId, leadId);
                                            }

                                        }
                                        catch (Exception ex)
                                        {
                                            _log.Log(LogType.Info, "Service Exception:" + ex.Message.ToString(), "PeltabexFacebookLeads");
                                            // A failure while building, sending or reading the
                                            // request is recorded against the lead, and the loop
                                            // goes on. If UpdateFBLead throws here, the exception
                                            // reaches the catch that covers all connections.
                                            returnResult = objFBBL.UpdateFBLead(connectionId, 0, ex.Message.ToString(), formId, leadId);
                                        }
                                    }
                                    else
                                    {
                                        _log.Log(LogType.Info, "Lead Details Or FB Connection Details Not Found", "PeltabexFacebookLeads");
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        _log.Log(LogType.Info, "PostLeadURL:" + ex.Message.ToString(), "PeltabexFacebookLeads");
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Log(LogType.Info,ex.Message, "PeltabexFacebookLeads");
            }
        }
    }

    /// <summary>
    /// Holds the endpoint's JSON reply. It has two flags, IsSuccess and IsSucess, but only IsSucess
    /// is read, so a reply that sets only "IsSuccess" is treated as a failure.
    /// </summary>
    public class BaseResponse
    {
        private bool _IsSuccess;
        private bool _IsSucess;
        private string _ClientMessage;

        public bool IsSuccess
        {
            get { return _IsSuccess; }
            set { _IsSuccess = value; }
        }

        public bool IsSucess
        {
            get { return _IsSucess; }
            set { _IsSucess = value; }
        }

        public string ClientMessage
        {
            get { return _ClientMessage; }
            set { _ClientMessage = value; }
        }
    }

}
