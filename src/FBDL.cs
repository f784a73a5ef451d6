/*
 * Reads and updates lead-posting data through stored procedures, creating a new SqlHelper for each
 * call. Each method names a procedure and puts its arguments in a dictionary keyed by SQL
 * parameter name. Most methods return the first result table. GetAllFBConnectionData returns every
 * result set, and UpdateFBLead returns an attempt count.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace LeadCaptureTool
{
    public class FBDL
    {              

        public DataSet GetAllFBConnectionData()
        {
            SqlHelper objSqlHelper = new SqlHelper();
            String procedureUsed = "SP_GetAllFBConnectionData";
            Dictionary<String, Object> inputParams = new Dictionary<String, Object>();
            return objSqlHelper.GetMultipleResultSets(procedureUsed, inputParams);
        }

        public DataTable GetAllFBConnectionDetails(int Connection_Id)
        {
            SqlHelper objSqlHelper = new SqlHelper();
            String procedureUsed = "SP_GetAllFBConnectionDetailsData";
            Dictionary<String, Object> inputParams = new Dictionary<String, Object>();
            inputParams.Add("@Connection_Id", Connection_Id);
            // Only the first result set is kept; any further sets the procedure returns are
            // ignored.
            return objSqlHelper.GetMultipleResultSets(procedureUsed, inputParams).Tables[0];
        }

        public DataTable GetAllLeads(string strFormId)
        {
            SqlHelper objSqlHelper = new SqlHelper();
            String procedureUsed = "SP_GetAllFBLeads";
            Dictionary<String, Object> inputParams = new Dictionary<String, Object>();
            inputParams.Add("@Form_Id", strFormId);
            return objSqlHelper.GetMultipleResultSets(procedureUsed, inputParams).Tables[0];
        }

        public DataTable GetAllLeadDetails(string strLeadId)
        {
            SqlHelper objSqlHelper = new SqlHelper();
            String procedureUsed = "SP_GetAllFBLeadDetails";
            Dictionary<String, Object> inputParams = new Dictionary<String, Object>();
            inputParams.Add("@Lead_Id", strLeadId);
            return objSqlHelper.GetMultipleResultSets(procedureUsed, inputParams).Tables[0];
        }

        public int UpdateFBLead(int intConnectionId, int isLeadPosted, string remark, string strFormId, string strLeadId)
        {
            int ret = 0;
            SqlHelper objSqlHelper = new SqlHelper();
            String procedureUsed = "SP_UpdateFB_Connection_Attempt";
            Dictionary<String, Object> inputParams = new Dictionary<String, Object>();
            List<String> outputParamsNames = new List<String>();

            inputParams.Add("@Connection_Id", intConnectionId);
            inputParams.Add("@Is_Lead_Posted", isLeadPosted);
            inputParams.Add("@Remark", remark);
            inputParams.Add("@Form_Id", strFormId);
            inputParams.Add("@Lead_Id", strLeadId);            
            // The output parameter is seeded with 0 in the input dictionary and also listed by
            // name below. The dictionary is passed by ref, and its value for that name is read
            // after the call.
            inputParams.Add("@No_Of_Attempts_param", 0);

            outputParamsNames.Add("@No_Of_Attempts_param");

            ret = objSqlHelper.ExecuteStoredProcedure(procedureUsed, ref inputParams, outputParamsNames);
            // A result above zero counts as success, and the attempt count is read back from the
            // dictionary. Otherwise 0 is returned, so a failed call and a zero count look the same
            // to callers.
            if (ret > 0)
                return Convert.ToInt32(inputParams["@No_Of_Attempts_param"]);
            else
                return 0;
        }        
    }
}
