// Stands in for the PeltabexFB database of SQL Server: its tables, held in memory as loaded from a
// data file (stubs/data/PeltabexFB.json), and the five procedures that FBDL calls. State lives as
// long as the stand-in runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace LeadCaptureStubs
{
    public class PeltabexFB
    {
        /// <summary>What a procedure returns: a result set (Columns null when none) and the rows it affected.</summary>
        public class Result
        {
            public string[] Columns;
            public List<JToken[]> Rows = new List<JToken[]>();
            public int RowsAffected;
        }

        private readonly object padlock = new object();

        public readonly JObject Tables;

        public PeltabexFB(string file)
        {
            Tables = JObject.Parse(File.ReadAllText(file));
            Tables["FB_Connection_Attempt"] = new JArray();
        }

        /// <summary>Runs a procedure; an output parameter's new value is written back into parameters.</summary>
        public Result Run(string procedure, Dictionary<string, object> parameters)
        {
            lock (padlock)
            {
                switch (procedure)
                {
                    case "SP_GetAllFBConnectionData":
                        return Select("FB_Connection", row => true, "Connection_Id", "Form_Id", "PostLeads_URL");
                    case "SP_GetAllFBLeads":
                        return Select("FB_Lead", row => (string)row["Form_Id"] == Convert.ToString(parameters["@Form_Id"]) && (int)row["Is_Lead_Posted"] == 0, "Lead_Id");
                    case "SP_GetAllFBLeadDetails":
                        return Select("FB_Lead_Details", row => (string)row["Lead_Id"] == Convert.ToString(parameters["@Lead_Id"]), "Field_Name", "Field_Value");
                    case "SP_GetAllFBConnectionDetailsData":
                        return Select("FB_Connection_Details", row => (int)row["Connection_Id"] == Convert.ToInt32(parameters["@Connection_Id"]), "Source_Field", "Destination_Field", "Lead_Values");
                    case "SP_UpdateFB_Connection_Attempt":
                        return RecordAttempt(parameters);
                    default:
                        throw new ArgumentException("Could not find stored procedure '" + procedure + "'.");
                }
            }
        }

        private Result Select(string table, Func<JObject, bool> where, params string[] columns)
        {
            Result result = new Result { Columns = columns };
            foreach (JObject row in Tables[table].Children<JObject>().Where(where))
            {
                result.Rows.Add(columns.Select(c => row[c]).ToArray());
            }
            result.RowsAffected = result.Rows.Count;
            return result;
        }

        private Result RecordAttempt(Dictionary<string, object> p)
        {
            string leadId = Convert.ToString(p["@Lead_Id"]);
            bool posted = Convert.ToInt32(p["@Is_Lead_Posted"]) == 1;
            JArray attempts = (JArray)Tables["FB_Connection_Attempt"];
            attempts.Add(new JObject(
                new JProperty("Connection_Id", Convert.ToInt32(p["@Connection_Id"])),
                new JProperty("Form_Id", Convert.ToString(p["@Form_Id"])),
                new JProperty("Lead_Id", leadId),
                new JProperty("Is_Lead_Posted", posted ? 1 : 0),
                new JProperty("Remark", Convert.ToString(p["@Remark"])),
                new JProperty("Attempted_On", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))));
            int count = attempts.Count(a => (string)a["Lead_Id"] == leadId);
            if (posted)
            {
                foreach (JObject lead in Tables["FB_Lead"].Children<JObject>().Where(l => (string)l["Lead_Id"] == leadId))
                {
                    lead["Is_Lead_Posted"] = 1;
                }
            }
            p["@No_Of_Attempts_param"] = count;
            Console.WriteLine("SQL Server: attempt " + count + " of lead " + leadId + " on connection " + p["@Connection_Id"]
                + (posted ? ": posted" : ": not posted, remark '" + p["@Remark"] + "'"));
            return new Result { RowsAffected = 1 };
        }
    }
}
