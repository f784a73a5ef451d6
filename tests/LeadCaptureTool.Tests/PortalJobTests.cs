/*
 * Each test runs one pull job the way the scheduled task does, using the shipped data or a copy
 * with one file replaced. It then checks the registered enquiries in the order the job registered
 * them, and sometimes a line of the job's log. Jobs.AssertEnquiry requires every unnamed field to
 * be empty, so each call also fixes which fields a job leaves blank. Portals.DataFolder,
 * Enquiries.Registered and, in one test, the TZ variable are shared by the whole process. That is
 * why tests run one at a time.
 */
using System;
using Xunit;

namespace LeadCaptureTool.Tests
{
    /// <summary>Each pull job, run as the scheduled task runs it, against stubs/data.</summary>
    public class PortalJobTests
    {
        [Fact]
        public void HousingLeadsRegistersEachUnmaskedLead()
        {
            var enquiries = Jobs.Run("HousingLeads");

            // The data holds three leads; the missing one is the masked lead the log lines below
            // account for.
            Assert.Equal(2, enquiries.Count);
            Jobs.AssertEnquiry(enquiries[0], "Name", "Asha Rao", "Mobile", "9800000001", "Email", "asha.rao@example.com",
                "Source", "Housing", "Subsource", "Housing", "Text4", "Green Acres", "Text5", "2026-12-01");
            Jobs.AssertEnquiry(enquiries[1], "Name", "Vikram Shah", "Mobile", "9800000002", "Email", "vikram.shah@example.com",
                "Source", "Housing", "Subsource", "Housing", "Text4", "Lake View", "Text5", "2026-12-05");
            // The third lead is masked: counted, logged and not registered.
            Assert.Contains("Summary: [Total Leads: (3), Processed: (2) and Masked:(1)]", Jobs.Log("HousingLeads"));
            // Masked values are logged as they arrived, so the masked lead can still be traced.
            Assert.Contains("Invalid data found with Email:***** and Phone:98*****02", Jobs.Log("HousingLeads"));
        }

        [Fact]
        public void CommonFloorLeadsRegistersEachLead()
        {
            var enquiries = Jobs.Run("CommonFloorLeads");

            Assert.Equal(2, enquiries.Count);
            Jobs.AssertEnquiry(enquiries[0], "Name", "Meera Iyer", "Mobile", "9811100001", "Email", "meera.iyer@example.com",
                "Source", "CommonFloor", "Subsource", "CommonFloor", "Remark", "Wants a 2BHK", "Text4", "Whitefield", "Text5", "2026-12-02 11:00:00");
            // Email is not named for the second lead, so its Email must be empty.
            Jobs.AssertEnquiry(enquiries[1], "Name", "Rahul Nair", "Mobile", "9811100002",
                "Source", "CommonFloor", "Subsource", "CommonFloor", "Remark", "Call after 6 pm", "Text4", "Sarjapur Road", "Text5", "2026-12-06 18:20:00");
        }

        [Fact]
        public void Peltabex99AcresRegistersEachContactWithItsQuery()
        {
            var enquiries = Jobs.Run("Peltabex99Acres");

            // Here the date goes to Text1 and the project goes to Site, unlike the jobs that use
            // Text4 and Text5.
            Assert.Equal(2, enquiries.Count);
            Jobs.AssertEnquiry(enquiries[0], "Name", "Kiran Das", "Mobile", "9822200001", "Email", "kiran.das@example.com", "Site", "Palm Grove",
                "Source", "99Acres", "Subsource", "99Acres", "Remark", "Interested in a 3BHK", "Text1", "2026-12-03 12:00:00");
            Jobs.AssertEnquiry(enquiries[1], "Name", "Neha Gupta", "Mobile", "9822200002", "Email", "neha.gupta@example.com", "Site", "Sunrise Towers",
                "Source", "99Acres", "Subsource", "99Acres", "Remark", "Site visit on Sunday", "Text1", "2026-12-07 16:45:00");
        }

        [Fact]
        public void PeltabexQuickerLeadsRegistersEachUnmaskedLead()
        {
            var enquiries = Jobs.Run("PeltabexQuickerLeads");

            Assert.Equal(2, enquiries.Count);
            Jobs.AssertEnquiry(enquiries[0], "Name", "Arjun Menon", "Mobile", "9833300001", "Email", "arjun.menon@example.com",
                "Source", "Quikr", "Subsource", "Quikr", "Text4", "Skyline Residency");
            Jobs.AssertEnquiry(enquiries[1], "Name", "Divya Pillai", "Mobile", "9833300002", "Email", "divya.pillai@example.com",
                "Source", "Quikr", "Subsource", "Quikr", "Text4", "Orchid Enclave");
            // The log is named after the process the job writes under, which differs from the job
            // name passed to Jobs.Run.
            Assert.Contains("IsSuccess=True", Jobs.Log("QuickerLeads"));
        }

        [Fact]
        public void PeltabexQuickerLeadsInTheAfternoonAsksUpToTheMomentOfTheRun()
        {
            // A zone in which it is now 14:xx, so that a 12-hour clock would end the window at 02:xx.
            string zone = Environment.GetEnvironmentVariable("TZ");
            // For a UTC hour of 9 the offset is 5; for a UTC hour of 20 it is -6.
            int offset = 14 - DateTime.UtcNow.Hour;
            // Etc zones invert the sign, so 5 gives "Etc/GMT-5" (UTC+5) and -6 gives "Etc/GMT+6"
            // (UTC-6); either way local time is 14:xx.
            Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (offset >= 0 ? "-" : "+") + Math.Abs(offset));
            // Without this, TimeZoneInfo.Local keeps the zone it had already read and ignores the
            // new TZ.
            TimeZoneInfo.ClearCachedData();
            try
            {
                // The lead is stamped one minute before now in local time, so a window ending at
                // 02:xx would leave it out.
                string data = Jobs.DataWith("quikr.json", "[{\"key\":\"quikr-stand-in-key\",\"leads\":[{\"lead_name\":\"Arjun Menon\",\"lead_email\":\"\","
                    + "\"lead_phone\":\"9833300001\",\"project_name\":\"\",\"shared_on\":\"" + DateTime.Now.AddMinutes(-1).ToString("yyyy-MM-dd HH:mm:ss") + "\"}]}]");

                Assert.Equal("Arjun Menon", Assert.Single(Jobs.Run("PeltabexQuickerLeads", data))["Name"]);
            }
            finally
            {
                // The original zone is restored even when an assertion fails, so later tests in
                // this process do not run in the shifted zone.
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public void PeltabexFENDETORFetchesEveryKeyOfTheList()
        {
            // NKCRMAPIKey holds two '#'-separated keys; each serves one lead.
            var enquiries = Jobs.Run("PeltabexFENDETOR");

            // Each key returns one lead, so two enquiries show that both keys were fetched.
            Assert.Equal(2, enquiries.Count);
            // Subsource, UTM_Medium, Text1 and Text3 are fixed values for this job; Text2 and
            // Text5 come from each lead.
            Jobs.AssertEnquiry(enquiries[0], "Name", "Sanjay Kumar", "Mobile", "9844400001", "Email", "sanjay.kumar@example.com", "Site", "Maple Heights",
                "Source", "FENDETOR", "Subsource", "Website", "UTM_Medium", "Pull", "Remark", "Budget 80L", "Text1", "Delivered", "Text2", "5001",
                "Text3", "FENDETOR", "Text4", "Maple Heights", "Text5", "2026-12-02 10:30:00");
            Jobs.AssertEnquiry(enquiries[1], "Name", "Latha Reddy", "Mobile", "9844400002", "Site", "Cedar Park",
                "Source", "FENDETOR", "Subsource", "Website", "UTM_Medium", "Pull", "Remark", "Needs a loan", "Text1", "Delivered", "Text2", "6001",
                "Text3", "FENDETOR", "Text4", "Cedar Park", "Text5", "2026-12-08 14:00:00");
        }

        [Fact]
        public void PeltabexFENDETORFollowUpLeasdsRegistersEachFollowUp()
        {
            // The follow-up job reads the same contacts as the fetch job but registers them with
            // different fields.
            var enquiries = Jobs.Run("PeltabexFENDETORFollowUpLeasds");

            Assert.Equal(2, enquiries.Count);
            // Source and Subsource differ per lead here, Text3 is "NKCRMF", and Text1 is left
            // empty, unlike in the fetch job.
            Jobs.AssertEnquiry(enquiries[0], "Name", "Sanjay Kumar", "Mobile", "9844400001", "Email", "sanjay.kumar@example.com", "Site", "Maple Heights",
                "Source", "Walk-in", "Subsource", "Direct", "UTM_Medium", "Pull", "Remark", "Second visit booked", "Text2", "701",
                "Text3", "NKCRMF", "Text4", "Hebbal", "Text5", "2026-12-05 11:00:00");
            Jobs.AssertEnquiry(enquiries[1], "Name", "Latha Reddy", "Mobile", "9844400002", "Site", "Cedar Park",
                "Source", "Referral", "Subsource", "Channel Partner", "UTM_Medium", "Pull", "Remark", "Asked for floor plans", "Text2", "702",
                "Text3", "NKCRMF", "Text4", "Yelahanka", "Text5", "2026-12-10 17:15:00");
        }
    }
}
