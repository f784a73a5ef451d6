// Stands in for the six lead portals: housing, CommonFloor, 99acres, Quikr real estate, FENDETOR
// lead_status and the partner CRM's follow-ups. Each serves the leads stored for the account in its
// data file (read again on every request, so edits show at once), within the window the request
// names, after checking the request's credentials against that file.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace LeadCaptureStubs
{
    public static class Portals
    {
        public static string DataFolder;

        /// <summary>GET start_date, end_date, current_time (Unix seconds), hash, id.</summary>
        public static void Housing(HttpListenerContext ctx)
        {
            NameValueCollection q = ctx.Request.QueryString;
            JObject account = Account("housing.json", a => (string)a["id"] == q["id"] && Hmac(q["current_time"], (string)a["key"]) == q["hash"]);
            if (account == null)
            {
                Refuse(ctx, "housing");
                return;
            }
            long from = long.Parse(q["start_date"]), to = long.Parse(q["end_date"]);
            List<JObject> leads = Leads(account, l => (long)l["lead_date"] >= from && (long)l["lead_date"] <= to);
            Serve(ctx, "housing", leads.Count, new JArray(leads));
        }

        /// <summary>GET id, key, start, end (yyyyMMdd).</summary>
        public static void CommonFloor(HttpListenerContext ctx)
        {
            NameValueCollection q = ctx.Request.QueryString;
            JObject account = Account("commonfloor.json", a => (string)a["id"] == q["id"] && (string)a["key"] == q["key"]);
            if (account == null)
            {
                Refuse(ctx, "CommonFloor");
                return;
            }
            List<JObject> leads = Leads(account, l => OnDays(l["shared_on"], q["start"], q["end"], "yyyyMMdd"));
            Serve(ctx, "CommonFloor", leads.Count, new JArray(leads));
        }

        /// <summary>POST form field xml: user_name, pswd, start_date, end_date. Replies XML, an error reply on bad credentials.</summary>
        public static void Acres99(HttpListenerContext ctx)
        {
            string form = new StreamReader(ctx.Request.InputStream).ReadToEnd();
            string xml = form.Split('&').Select(f => f.Split('=')).First(f => f[0] == "xml")[1];
            XElement query = XElement.Parse(WebUtility.UrlDecode(xml));
            JObject account = Account("99acres.json", a => (string)a["user_name"] == query.Element("user_name").Value && (string)a["pswd"] == query.Element("pswd").Value);
            if (account == null)
            {
                Console.WriteLine("99acres: refused the credentials of " + query.Element("user_name").Value);
                StandIns.Reply(ctx, 200, "text/xml", new XElement("Xml", new XAttribute("ActionStatus", "false"),
                    new XElement("ErrorDetail", new XElement("message", "Invalid user name or password"))).ToString());
                return;
            }
            DateTime from = DateTime.Parse(query.Element("start_date").Value), to = DateTime.Parse(query.Element("end_date").Value);
            List<JObject> leads = Leads(account, l => (DateTime)l["RcvdON"] >= from && (DateTime)l["RcvdON"] <= to);
            // DataSet.ReadXml infers five tables from this nesting: Xml, Resp, QryDtl, CntctDtls, CntctDtl.
            XElement reply = new XElement("Xml", new XAttribute("ActionStatus", "true"), leads.Select(l => new XElement("Resp",
                new XElement("QryDtl", Fields(l, "ProjName", "RcvdON", "Qryinfo")),
                new XElement("CntctDtls", new XElement("CntctDtl", Fields(l, "name", "email", "mobile"))))));
            Console.WriteLine("99acres: served " + leads.Count + " leads to " + query.Element("user_name").Value);
            StandIns.Reply(ctx, 200, "text/xml", reply.ToString());
        }

        /// <summary>GET key, startDate, endDate (yyyy-MM-dd), startTime, endTIme (HH:mm:ss).</summary>
        public static void Quikr(HttpListenerContext ctx)
        {
            NameValueCollection q = ctx.Request.QueryString;
            JObject account = Account("quikr.json", a => (string)a["key"] == q["key"]);
            if (account == null)
            {
                Refuse(ctx, "Quikr");
                return;
            }
            // The window runs from startDate startTime to endDate endTIme; shared_on is not served.
            DateTime from = DateTime.ParseExact(q["startDate"] + " " + q["startTime"], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            DateTime to = DateTime.ParseExact(q["endDate"] + " " + q["endTIme"], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            List<JObject> leads = Leads(account, l => (DateTime)l["shared_on"] >= from && (DateTime)l["shared_on"] <= to);
            Serve(ctx, "Quikr", leads.Count, new JArray(leads.Select(l => { JObject lead = (JObject)l.DeepClone(); lead.Remove("shared_on"); return lead; })));
        }

        /// <summary>GET action=lead_status, access_key, date_from, date_to (yyyy-MM-dd).</summary>
        public static void Fendetor(HttpListenerContext ctx)
        {
            Crm(ctx, "fendetor.json", "lead_status", "SENT_ON");
        }

        /// <summary>GET action=followups, access_key, date_from, date_to (yyyy-MM-dd).</summary>
        public static void FollowUps(HttpListenerContext ctx)
        {
            Crm(ctx, "followups.json", "followups", "ACTION_DATE");
        }

        private static void Crm(HttpListenerContext ctx, string file, string action, string dateField)
        {
            NameValueCollection q = ctx.Request.QueryString;
            JObject account = Account(file, a => q["action"] == action && (string)a["access_key"] == q["access_key"]);
            if (account == null)
            {
                Refuse(ctx, action);
                return;
            }
            List<JObject> leads = Leads(account, l => OnDays(l[dateField], q["date_from"], q["date_to"], "yyyy-MM-dd"));
            Serve(ctx, action, leads.Count, new JObject(new JProperty("status", "success"), new JProperty(action, new JArray(leads))));
        }

        private static JObject Account(string file, Func<JObject, bool> matches)
        {
            return JArray.Parse(File.ReadAllText(Path.Combine(DataFolder, file))).Children<JObject>().FirstOrDefault(matches);
        }

        private static List<JObject> Leads(JObject account, Func<JObject, bool> inWindow)
        {
            return account["leads"].Children<JObject>().Where(inWindow).ToList();
        }

        private static bool OnDays(JToken date, string from, string to, string format)
        {
            DateTime day = ((DateTime)date).Date;
            return day >= DateTime.ParseExact(from, format, CultureInfo.InvariantCulture) && day <= DateTime.ParseExact(to, format, CultureInfo.InvariantCulture);
        }

        private static IEnumerable<XElement> Fields(JObject lead, params string[] names)
        {
            return names.Select(n => new XElement(n, (string)lead[n]));
        }

        private static string Hmac(string text, string key)
        {
            if (text == null || key == null) return null;
            byte[] hash = new HMACSHA256(Encoding.UTF8.GetBytes(key)).ComputeHash(Encoding.UTF8.GetBytes(text));
            return string.Concat(hash.Select(b => b.ToString("x2")));
        }

        private static void Serve(HttpListenerContext ctx, string portal, int count, JToken reply)
        {
            Console.WriteLine(portal + ": served " + count + " leads");
            StandIns.Reply(ctx, 200, "application/json", reply.ToString());
        }

        private static void Refuse(HttpListenerContext ctx, string portal)
        {
            Console.WriteLine(portal + ": refused the request's credentials");
            StandIns.Reply(ctx, 401, "text/plain", "Credentials refused");
        }
    }
}
