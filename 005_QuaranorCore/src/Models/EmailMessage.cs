/*
 * Email data set only at construction; both constructors turn null inputs into empty lists or
 * empty strings, so no property is ever null.
 */
namespace Quaranor.Core.Models
{
    using System.Collections.Generic;

    public class EmailMessage
    {
        public IList<string> To { get; }
        public IList<string> Cc { get; }
        public IList<string> Bcc { get;  }
        public string Subject { get; }
        public string Body { get; }

        public EmailMessage(IList<string> to, IList<string> cc, IList<string> bcc, string subject, string body)
        {
            To = to ?? new List<string>();
            Cc = cc ?? new List<string>();
            Bcc = bcc ?? new List<string>();
            Subject = subject ?? string.Empty;
            Body = body ?? string.Empty;
        }

        /// <summary>
        /// In the single-address form, each non-null address becomes a one-item list and a null one
        /// becomes an empty list, while Bcc is always empty.
        /// </summary>
        public EmailMessage(string to, string cc, string subject, string body)
        {
            To = to == null ? new List<string>(0) : new List<string> { to };
            Cc = cc == null ? new List<string>(0) : new List<string> { cc };
            Bcc = new List<string>(0);
            Subject = subject ?? string.Empty;
            Body = body ?? string.Empty;
        }
    }
}
