/*
 * Runs one lead job chosen by the first command-line argument; without arguments it does nothing
 * and writes no log.
 */
namespace LeadCaptureTool
{
    using System.Net;

    class Program
    {
        static void Main(string[] args)
        {

            if (args.Length > 0)
            {
                Logger _log = Logger.GetInstance;
                // Every run logs under PeltabexFacebookLeads whatever job is chosen, so that file
                // shows which jobs were started.
                _log.Log(LogType.Info, "In args", "PeltabexFacebookLeads");
                // The match is exact and case-sensitive; an unknown name falls through the switch,
                // and the program ends after the log line.
                switch (args[0])
                {
                    case "HousingLeads":
                        HousingLeads HsngLeads = new HousingLeads();
                        // Exceptions rethrown by a job are not caught here, so they end the
                        // process.
                        HsngLeads.LoadHousingLeads();
                        break;
                    case "CommonFloorLeads":
                        // TLS 1.2 is forced for this job only; the others run with the process's
                        // default protocols.
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                        CommonFloorLeads CommonFloorLeads = new CommonFloorLeads();
                        CommonFloorLeads.LoadCommonFloorLeads();
                        break;
                    case "Peltabex99Acres":
                        // Only this case writes an extra marker line before its job starts.
                        _log.Log(LogType.Info, "In Case of 99 Acres", "PeltabexFacebookLeads");
                        Peltabex99Acres Acres99 = new Peltabex99Acres();
                        Acres99.Load99AcresLeads();
                        break;
                    case "PeltabexQuickerLeads":
                        QuickerLeads QuickLeads = new QuickerLeads();
                        QuickLeads.LoadQuickerLeads();
                        break;
                    case "PeltabexFENDETOR":
                        PeltabexFENDETOR FENDETORPeltabex = new PeltabexFENDETOR();
                        FENDETORPeltabex.LoadPeltabexFENDETOR();
                        break;
                    // This follow-up class exposes its entry point under the name
                    // LoadPeltabexFENDETOR, like the PeltabexFENDETOR job.
                    case "PeltabexFENDETORFollowUpLeasds":
                        PeltabexFENDETORFollowUpLeasds FENDETORPeltabexFO = new PeltabexFENDETORFollowUpLeasds();
                        FENDETORPeltabexFO.LoadPeltabexFENDETOR();
                        break;
                    case "PeltabexFacebookLeads":
                        PeltabexFacebookLeads FacebookLeads = new PeltabexFacebookLeads();
                        FacebookLeads.LoadFacebookLeads();                                               
                        break;
                }
            }
        }

    }
}
