/*
 * Passes every call straight through to one FBDL instance created with the object and adds no
 * logic of its own. PeltabexFacebookLeads uses it to read connections, leads, lead fields and
 * field mappings, and to record posting results.
 */
using System.Data;

namespace LeadCaptureTool
{
    public class FBBL
    {
        private FBDL objFBDL = new FBDL();

        public DataSet GetAllFBConnectionData()
        {
            return objFBDL.GetAllFBConnectionData();
        }

        public DataTable GetAllLeads(string strFormId)
        {
            return objFBDL.GetAllLeads(strFormId);
        }

        public DataTable GetAllLeadDetails(string strLeadId)
        {
            return objFBDL.GetAllLeadDetails(strLeadId);
        }

        public int UpdateFBLead(int intConnectionId, int isLeadPosted, string remark, string strFormId, string strLeadId)
        {
            return objFBDL.UpdateFBLead(intConnectionId, isLeadPosted, remark, strFormId, strLeadId);
        }

        internal DataTable GetAllFBConnectionDetails(int intConnectionId)
        {
            return objFBDL.GetAllFBConnectionDetails(intConnectionId);
        }
    }
}
