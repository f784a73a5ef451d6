// Stands in for the enquiry service's store of enquiries: the rule that the service applies to an
// enquiry and the numbering of the ones it registers. What it registers lives as long as the
// stand-in runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace LeadCaptureStubs
{
    public static class Enquiries
    {
        private static readonly object padlock = new object();
        private static int lastId = 0;

        /// <summary>Every registered enquiry, field name to value, in the order registered.</summary>
        public static readonly List<Dictionary<string, string>> Registered = new List<Dictionary<string, string>>();

        /// <summary>
        /// Refuses an enquiry with neither Mobile nor Email; gives any other the next number.
        /// </summary>
        public static bool Register(Dictionary<string, string> fields, string via, out int id, out string message)
        {
            string mobile, email;
            fields.TryGetValue("Mobile", out mobile);
            fields.TryGetValue("Email", out email);
            if (string.IsNullOrWhiteSpace(mobile) && string.IsNullOrWhiteSpace(email))
            {
                id = 0;
                message = "Enquiry refused: it has neither Mobile nor Email";
                Console.WriteLine(via + ": refused " + Describe(fields));
                return false;
            }
            lock (padlock)
            {
                Registered.Add(fields);
                id = ++lastId;
            }
            message = "Enquiry registered as ENQ" + id;
            Console.WriteLine(via + ": registered ENQ" + id + " " + Describe(fields));
            return true;
        }

        private static string Describe(Dictionary<string, string> fields)
        {
            return string.Join(", ", fields.Where(f => !string.IsNullOrEmpty(f.Value)).Select(f => f.Key + "=" + f.Value));
        }
    }
}
