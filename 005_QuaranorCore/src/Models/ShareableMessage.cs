/*
 * Outgoing shareable content with optional recipients and a type tag. The three filling
 * constructors replace missing parts with empty lists or empty strings, while the settable
 * properties and the parameterless constructor allow nulls.
 */
namespace Quaranor.Core.Models
{
    using System.Collections.Generic;

    public class ShareableMessage
    {
        public IList<string> To { get; set; }
        public IList<string> Cc { get; set; }
        public IList<string> Bcc { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public ShareableMessageType Type { get; set; }

        /// <summary>
        /// Leaves every list and string null, so code reading these must set them first or handle
        /// null.
        /// </summary>
        public ShareableMessage(){}

        public ShareableMessage(IList<string> to, IList<string> cc, IList<string> bcc, string subject, string body, ShareableMessageType type = ShareableMessageType.Unknown)
        {
            To = to ?? new List<string>(0);
            Cc = cc ?? new List<string>(0);
            Bcc = bcc ?? new List<string>(0);
            Subject = subject ?? string.Empty;
            Body = body ?? string.Empty;
            Type = type;
        }

        /// <summary>
        /// A non-null address becomes a one-item To list, and Cc and Bcc start empty.
        /// </summary>
        public ShareableMessage(string to, string subject, string body, ShareableMessageType type = ShareableMessageType.Unknown)
        {
            To = to == null ? new List<string>(0) : new List<string> { to };
            Cc = new List<string>(0);
            Bcc = new List<string>(0);
            Subject = subject ?? string.Empty;
            Body = body ?? string.Empty;
            Type = type;
        }

        /// <summary>
        /// Takes subject and body only, with all three recipient lists empty.
        /// </summary>
        public ShareableMessage(string subject, string body, ShareableMessageType type = ShareableMessageType.Unknown)
        {
            To = new List<string>(0);
            Cc = new List<string>(0);
            Bcc = new List<string>(0);
            Subject = subject ?? string.Empty;
            Body = body ?? string.Empty;
            Type = type;
        }
    }
}
