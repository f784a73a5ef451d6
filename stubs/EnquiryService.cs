// Stands in for the enquiry service (SOAP 1.1, basicHttpBinding) and for a connection's lead-post
// URL (JSON). Both register what they receive through Enquiries, with the same rule and numbering.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LeadCaptureStubs
{
    public static class EnquiryService
    {
        private const string Action = "http://tempuri.org/Ienqintegration/RegisterEnquiryPortal";

        /// <summary>RegisterEnquiryPortal: reads the APIEnquiryEntity and answers an EnquiryResponse.</summary>
        public static void Soap(HttpListenerContext ctx)
        {
            // An unknown SOAPAction gets a plain-text reply here, whereas a WCF basicHttpBinding
            // service answers it with a SOAP fault envelope, also with status 500.
            if (ctx.Request.Headers["SOAPAction"] != "\"" + Action + "\"")
            {
                StandIns.Reply(ctx, 500, "text/plain", "Only RegisterEnquiryPortal is served here");
                return;
            }
            XDocument request = XDocument.Load(ctx.Request.InputStream);
            XElement entity = request.Descendants(XName.Get("enquiry", "http://tempuri.org/")).First();
            Dictionary<string, string> fields = entity.Elements().ToDictionary(e => e.Name.LocalName, e => e.Value);

            int id;
            string message;
            bool ok = Enquiries.Register(fields, "enquiry service", out id, out message);
            string result = "<a:ClientMessage>" + SecurityElement.Escape(message) + "</a:ClientMessage>"
                + "<a:Enquiry_No>" + (ok ? "ENQ" + id : "") + "</a:Enquiry_No>"
                + "<a:IsSucess>" + (ok ? "true" : "false") + "</a:IsSucess><a:id>" + id + "</a:id>";
            StandIns.Reply(ctx, 200, "text/xml; charset=utf-8",
                "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>"
                + "<RegisterEnquiryPortalResponse xmlns=\"http://tempuri.org/\"><RegisterEnquiryPortalResult"
                + " xmlns:a=\"http://schemas.datacontract.org/2004/07/DorviTroServicesResponse\""
                + " xmlns:i=\"http://www.w3.org/2001/XMLSchema-instance\">" + result
                + "</RegisterEnquiryPortalResult></RegisterEnquiryPortalResponse></s:Body></s:Envelope>");
        }

        /// <summary>A lead-post URL: takes the lead as a JSON object and answers IsSucess and ClientMessage.</summary>
        public static void LeadPost(HttpListenerContext ctx)
        {
            JObject lead = JObject.Parse(new StreamReader(ctx.Request.InputStream).ReadToEnd());
            Dictionary<string, string> fields = lead.Properties().ToDictionary(p => p.Name, p => (string)p.Value);

            int id;
            string message;
            bool ok = Enquiries.Register(fields, "lead post", out id, out message);
            StandIns.Reply(ctx, 200, "application/json",
                JsonConvert.SerializeObject(new { IsSucess = ok, ClientMessage = message }));
        }
    }
}
