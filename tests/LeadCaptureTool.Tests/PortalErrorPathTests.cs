/*
 * These tests replace one portal file with Jobs.DataWith, run a job with Jobs.Run, and check what
 * happens when a portal refuses a request or a lead fails. They check whether the failure escapes
 * the run, what gets registered, and what the day's log holds. Jobs.Run calls the entry point by
 * reflection, so any exception that leaves the job arrives wrapped in TargetInvocationException.
 * The log is read after the run from the AppLog folder that Jobs.Run deletes first, so it holds
 * only this run's lines.
 */
using System.Net;
using System.Reflection;
using Xunit;

namespace LeadCaptureTool.Tests
{
    /// <summary>The error paths that the pull jobs rest on.</summary>
    public class PortalErrorPathTests
    {
        [Fact]
        public void HousingRequestWithAWrongHashIsRefusedAndEndsTheRun()
        {
            // Only the account's key changes, so the request the job builds for HC1001 no longer
            // passes the portal's check and gets a 401.
            string data = Jobs.DataWith("housing.json", "[{\"id\":\"HC1001\",\"key\":\"another-key\",\"leads\":[]}]");

            // Nothing inside the job catches this refusal, so it ends the whole run instead of
            // skipping one account.
            var ex = Assert.Throws<TargetInvocationException>(() => Jobs.Run("HousingLeads", data));

            // The HTTP status is only available on the WebException's Response, and the using
            // disposes that response.
            using (var response = (HttpWebResponse)Assert.IsType<WebException>(ex.InnerException).Response)
            {
                Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
            }
            // The message is .NET's standard WebException text for a 401, and it is logged before
            // the exception escapes.
            Assert.Contains("Exception : The remote server returned an error: (401) Unauthorized.", Jobs.Log("HousingLeads"));
        }

        [Fact]
        public void Acres99ErrorReplyIsLoggedAndNothingRegistered()
        {
            string data = Jobs.DataWith("99acres.json", "[{\"user_name\":\"peltabex99\",\"pswd\":\"changed\",\"leads\":[]}]");

            // Unlike the 401 case, the run does not throw here: the bad-credentials reply comes
            // back as a message and the job ends with nothing registered.
            Assert.Empty(Jobs.Run("Peltabex99Acres", data));

            Assert.Contains("Message : Invalid user name or password", Jobs.Log("Peltabex99Acres"));
        }

        [Fact]
        public void RefusedEnquiryIsLoggedAndTheJobGoesOnWithTheNextLead()
        {
            // The first lead has neither mobile nor email, and the second has a mobile, so the
            // refusal and the recovery both happen in one run.
            string data = Jobs.DataWith("commonfloor.json", "[{\"id\":\"CF2002\",\"key\":\"commonfloor-stand-in-key\",\"leads\":["
                + "{\"contact_name\":\"No Contact\",\"contact_mobile\":\"\",\"contact_email\":\"\",\"details\":\"\",\"project_or_locality_name\":\"\",\"shared_on\":\"2026-12-02 11:00:00\"},"
                + "{\"contact_name\":\"Meera Iyer\",\"contact_mobile\":\"9811100001\",\"contact_email\":\"\",\"details\":\"\",\"project_or_locality_name\":\"\",\"shared_on\":\"2026-12-03 11:00:00\"}]}]");

            var enquiries = Jobs.Run("CommonFloorLeads", data);

            // Exactly one enquiry, the second lead's, shows that the job went on after the first
            // was refused.
            Assert.Equal("Meera Iyer", Assert.Single(enquiries)["Name"]);
            string log = Jobs.Log("CommonFloorLeads");
            Assert.Contains("IsSuccess=False", log);
            Assert.Contains("Message : Enquiry refused: it has neither Mobile nor Email", log);
        }

        [Fact]
        public void CommonFloorLeadThatFailsIsLoggedByItsContactAndTheBatchGoesOn()
        {
            // Without "details", ProcessLead throws for each lead; its catch names the lead.
            string data = Jobs.DataWith("commonfloor.json", "[{\"id\":\"CF2002\",\"key\":\"commonfloor-stand-in-key\",\"leads\":["
                + "{\"contact_name\":\"Meera Iyer\",\"contact_mobile\":\"9811100001\",\"contact_email\":\"m@example.com\",\"project_or_locality_name\":\"\",\"shared_on\":\"2026-12-02 11:00:00\"},"
                + "{\"contact_name\":\"Rahul Nair\",\"contact_mobile\":\"9811100002\",\"contact_email\":\"\",\"project_or_locality_name\":\"\",\"shared_on\":\"2026-12-03 11:00:00\"}]}]");

            // Every lead throws, so nothing is registered, yet the run itself completes.
            Assert.Empty(Jobs.Run("CommonFloorLeads", data));

            string log = Jobs.Log("CommonFloorLeads");
            Assert.Contains("Exception occured while processing Lead[Name:Meera Iyer, Email:m@example.com and Phone:9811100001]", log);
            // The empty email is printed as a blank between "Email:" and " and".
            Assert.Contains("Exception occured while processing Lead[Name:Rahul Nair, Email: and Phone:9811100002]", log);
            // "Processed" counts leads that were attempted, not registered: both threw and both
            // are counted.
            Assert.Contains("Summary: [Total Leads: (2), Processed: (2)]", log);
        }
    }
}
