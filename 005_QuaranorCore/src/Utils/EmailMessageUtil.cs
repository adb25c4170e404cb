/*
 * Builds feedback email messages and picks a regional support address from a country code.
 * CreateFeedbackEmail fills caller-supplied subject and body format strings with device and app
 * details; GetFeedbackAddress is a fixed lookup that falls back to a general address.
 */
using System;
using Quaranor.Core.App;

namespace Quaranor.Core.Utils
{
    public static class EmailMessageUtil
    {
        public static string MobileFeedbackEmail = "mobilefeedback@company.example";

        public static Models.EmailMessage CreateFeedbackEmail(IApp app, string emailTo, string feedbackSubjectString, string feedbackBodyString, IDevice device, string userId, string userCountry, string deviceLanguage, string emailCc = null)
        {
            var platform = device.Platform;
            var osVersion = device.OsVersion;
            var modelName = device.ModelName;

            // The subject format gets this line as {0}; e.g. platform Android, version 3.2, build
            // 41, country DE and language de give "Android, 3.2, (Build: 41), DE, de".
            var emailDeviceInfo = $"{platform}, {app.Version}, (Build: {app.Build}), {userCountry}, {deviceLanguage}";
            // The body format receives userId as {0}, model name as {1} and OS version as {2}; a
            // format string referring to a higher index throws FormatException. emailCc stays null
            // unless given.
            return new Models.EmailMessage(
                emailTo,
                emailCc,
                string.Format(feedbackSubjectString, emailDeviceInfo),
                string.Format(feedbackBodyString, userId, modelName, osVersion));
        }

        public static string GetFeedbackAddress(string userCountry)
        {
            // Exact, case-sensitive match: "de" or a null country falls to the default; GB, UK and
            // EU all share the European address, and AU and NZ share one address.
            switch (userCountry)
            {
                case "BE":
                case "DE":
                case "ES":
                case "EU":
                case "FR":
                case "GB":
                case "IT":
                case "NL":
                case "RO":
                case "UK":
                    return "ContactEU@company.example";
                case "AU":
                case "NZ":
                    return "customerserviceanz@company.example";
                case "CA":
                    return "customer.support.ca@company.example";
                case "CN":
                    return "customerservice@company-cn.example";
                case "CO":
                    return "escuchaCO@company.example";
                case "HK":
                    return "customerservicehk@company.example";
                case "ID":
                    return "customerserviceid@company.example";
                case "JP":
                    return "customerservicejp@company.example";
                case "KR":
                    return "customerservicekr@company.example";
                case "MX":
                    return "EscuchaMX@company.example";
                case "MY":
                    return "customerservicemy@company.example";
                case "PH":
                    return "customerserviceph@company.example";
                case "SG":
                    return "customerservicesg@company.example";
                case "TH":
                    return "customerserviceth@company.example";
                case "TW":
                    return "customerservicetw@company.example";
                default:
                    return "customerservice@company.example";
            }
        }
    }
}
