using System;
using System.IO;
using System.Linq;
using LeadCaptureStubs;
using Newtonsoft.Json.Linq;
using Xunit;

namespace LeadCaptureTool.Tests
{
    /// <summary>PeltabexFacebookLeads against the SQL Server and lead-post stand-ins.</summary>
    public class FacebookLeadsJobTests
    {
        [Fact]
        public void PostsEachUnpostedLeadThroughTheMappingAndRecordsTheAttempt()
        {
            TdsServer.Database = new PeltabexFB(Path.Combine(Jobs.ShippedData, "PeltabexFB.json"));

            var enquiries = Jobs.Run("PeltabexFacebookLeads");

            // Lead 9001 maps its fields and the connection's default Source; lead 9002 has neither
            // mobile nor email, so the lead post refuses it.
            Jobs.AssertEnquiry(Assert.Single(enquiries), "Name", "Pooja Sharma", "Mobile", "9855500001", "Email", "pooja.sharma@example.com", "Source", "Facebook");
            Assert.Contains("After Request Payload{\"Name\":\"Pooja Sharma\",\"Mobile\":\"9855500001\",\"Email\":\"pooja.sharma@example.com\",\"Source\":\"Facebook\"}", Jobs.Log("PeltabexFacebookLeads"));
            JArray attempts = (JArray)TdsServer.Database.Tables["FB_Connection_Attempt"];
            // A posted lead's Remark is empty, hence the trailing space in "9001 1 ".
            Assert.Equal(new[] { "9001 1 ", "9002 0 Enquiry refused: it has neither Mobile nor Email" },
                attempts.Select(a => a["Lead_Id"] + " " + a["Is_Lead_Posted"] + " " + a["Remark"]));
            Assert.Equal(new[] { 1, 0 }, TdsServer.Database.Tables["FB_Lead"].Select(l => (int)l["Is_Lead_Posted"]));

            // The next run offers only the refused lead again, as its second attempt.
            Assert.Empty(Jobs.Run("PeltabexFacebookLeads"));
            Assert.Equal(new[] { "9001", "9002", "9002" }, attempts.Select(a => (string)a["Lead_Id"]));
            // The two runs attempted 9002 twice and this call records a third, so the count comes
            // back as 3.
            Assert.Equal(3, new FBDL().UpdateFBLead(1, 0, "by hand", "FORM-100", "9002"));
        }

        [Fact]
        public void LeadValueWithABackslashAndANewlineIsPostedAsValidJson()
        {
            // In the file text the name becomes "Pooja\nSharma\\", a JSON string that reads as
            // Pooja, a newline, Sharma and one backslash.
            string data = Jobs.DataWith("PeltabexFB.json", File.ReadAllText(Path.Combine(Jobs.ShippedData, "PeltabexFB.json")).Replace("\"Pooja Sharma\"", "\"Pooja\\nSharma\\\\\""));
            TdsServer.Database = new PeltabexFB(Path.Combine(data, "PeltabexFB.json"));

            Assert.Equal("Pooja\nSharma\\", Assert.Single(Jobs.Run("PeltabexFacebookLeads"))["Name"]);
        }

        [Fact]
        public void WithoutTheConnectionFileTheConfiguredConnectionStringIsUsed()
        {
            TdsServer.Database = new PeltabexFB(Path.Combine(Jobs.ShippedData, "PeltabexFB.json"));
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Connection", "connectionString.txt");
            string text = File.ReadAllText(file);
            File.Delete(file);
            SqlHelper.strConnectionString = "";
            try
            {
                Assert.Equal("Pooja Sharma", Assert.Single(Jobs.Run("PeltabexFacebookLeads"))["Name"]);
            }
            finally
            {
                // Puts the connection file back even when the run fails, so later runs find it
                // again.
                File.WriteAllText(file, text);
            }
        }

        [Fact]
        public void PostThatFailsIsRecordedAsAFailedAttemptWithTheError()
        {
            string data = Jobs.DataWith("PeltabexFB.json", File.ReadAllText(Path.Combine(Jobs.ShippedData, "PeltabexFB.json")).Replace("/leadpost", "/nowhere"));
            TdsServer.Database = new PeltabexFB(Path.Combine(data, "PeltabexFB.json"));

            Assert.Empty(Jobs.Run("PeltabexFacebookLeads"));

            JArray attempts = (JArray)TdsServer.Database.Tables["FB_Connection_Attempt"];
            Assert.Equal(2, attempts.Count);
            Assert.All(attempts, a => Assert.Equal("0 The remote server returned an error: (404) Not Found.", a["Is_Lead_Posted"] + " " + a["Remark"]));
            Assert.Contains("Service Exception:The remote server returned an error: (404) Not Found.", Jobs.Log("PeltabexFacebookLeads"));
        }
    }
}
