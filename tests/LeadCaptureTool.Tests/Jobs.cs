using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LeadCaptureStubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LeadCaptureTool.Tests
{
    /// <summary>
    /// Runs a job through the program's entry point against the stand-ins, which it starts once,
    /// serving stubs/data or a copy of it that a test changes.
    /// </summary>
    internal static class Jobs
    {
        public static readonly string ShippedData = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "stubs", "data"));

        static Jobs()
        {
            StandIns.Start(ShippedData);
        }

        /// <summary>Runs the job and returns the enquiries that the stand-ins registered meanwhile.</summary>
        public static List<Dictionary<string, string>> Run(string job, string dataFolder = null)
        {
            Portals.DataFolder = dataFolder ?? ShippedData;
            Enquiries.Registered.Clear();
            string logs = Path.Combine(Environment.CurrentDirectory, "AppLog");
            if (Directory.Exists(logs)) Directory.Delete(logs, true);
            typeof(HousingLeads).Assembly.EntryPoint.Invoke(null, new object[] { new[] { job } });
            return Enquiries.Registered.ToList();
        }

        /// <summary>A copy of the shipped data in which one file is replaced.</summary>
        public static string DataWith(string file, string json)
        {
            string folder = Path.Combine(Path.GetTempPath(), "leadcapture-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            foreach (string shipped in Directory.GetFiles(ShippedData)) File.Copy(shipped, Path.Combine(folder, Path.GetFileName(shipped)));
            File.WriteAllText(Path.Combine(folder, file), json);
            return folder;
        }

        /// <summary>Today's log of one process name.</summary>
        public static string Log(string processName)
        {
            string file = Path.Combine(Environment.CurrentDirectory, "AppLog", processName + "_Log_" + DateTime.Now.ToString("yyyy-MM-dd") + ".log");
            return File.Exists(file) ? File.ReadAllText(file) : "";
        }

        /// <summary>Asserts the enquiry's fields; every field not named must be empty.</summary>
        public static void AssertEnquiry(Dictionary<string, string> enquiry, params string[] nameValuePairs)
        {
            var expected = new Dictionary<string, string>();
            for (int i = 0; i < nameValuePairs.Length; i += 2) expected[nameValuePairs[i]] = nameValuePairs[i + 1];
            foreach (var field in enquiry)
            {
                string value;
                Assert.True(expected.TryGetValue(field.Key, out value) ? field.Value == value : field.Value == "", field.Key + " was '" + field.Value + "'");
            }
            Assert.Empty(expected.Keys.Except(enquiry.Keys));
        }
    }
}
