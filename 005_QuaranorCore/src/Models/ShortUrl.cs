/*
 * Models a URL-shortening result: ShortUrl wraps a success flag and a Message holding the source
 * and shortened URLs, prerender flags and target platform. Both types give value equality by
 * comparing fields through the Objects helper. Their hash codes are built only from fields that
 * equality also compares, so equal instances hash alike.
 */
namespace Quaranor.Core.Models
{
    using Newtonsoft.Json;
    using System;
    using System.Text;

    public sealed class ShortUrl : IEquatable<ShortUrl>
    {
        public bool Success { get; set; }
        public Message Message { get; set; }

        public override bool Equals(object obj)
        {
            // Rejects null and any object whose runtime type differs before the typed comparison
            // runs.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            return ((IEquatable<ShortUrl>)this).Equals(obj as ShortUrl);
        }

        /// <summary>
        /// This is an explicit interface implementation, so it is reached only through an
        /// IEquatable&lt;ShortUrl&gt; reference or through the object override above.
        /// </summary>
        bool IEquatable<ShortUrl>.Equals(ShortUrl other)
        {
            return Objects.Equals(Success, other.Success) &&
                   Objects.Equals(Message, other.Message);
        }

        public override int GetHashCode()
        {
            // Combines both fields that equality compares.
            return Objects.GetHashCode(Success, Message);
        }

        public override string ToString()
        {
            // Builds debug text listing each property inside braces.
            return new StringBuilder()
                .Append("Quaranor.Core.Models.ShortUrl{")
                .AppendFormat("Success={0}, ", Success)
                .AppendFormat("Message={0}, ", Message)
                .Append("}")
                .ToString();
        }
    }

    public sealed class Message : IEquatable<Message>
    {
        public string Id { get; set; }
        public string Url { get; set; }
        public string ShortenedUrl { get; set; }
        public bool NeedPrerender { get; set; }
        public bool NeedPrerenderRefresh { get; set; }
        public string TargetPlatform { get; set; }
        
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            return ((IEquatable<Message>)this).Equals(obj as Message);
        }

        /// <summary>
        /// Two messages are equal only when all six properties match.
        /// </summary>
        bool IEquatable<Message>.Equals(Message other)
        {
            return 
                Objects.Equals(Id, other.Id) &&
                Objects.Equals(Url, other.Url) &&
                Objects.Equals(ShortenedUrl, other.ShortenedUrl) &&
                Objects.Equals(NeedPrerender, other.NeedPrerender) &&
                Objects.Equals(NeedPrerenderRefresh, other.NeedPrerenderRefresh) &&
                Objects.Equals(TargetPlatform, other.TargetPlatform);
        }

        public override int GetHashCode()
        {
            // Hashes only Id, Url and ShortenedUrl; because equality also compares these, equal
            // messages still get equal hashes, while messages that differ only in flags or
            // platform collide.
            return Objects.GetHashCode(Id, Url, ShortenedUrl);
        }

        public override string ToString()
        {
            return new StringBuilder()
                .Append("Quaranor.Core.Models.ShortUrl{")
                .AppendFormat("Id={0}, ", Id)
                .AppendFormat("Url={0}, ", Url)
                .AppendFormat("ShortenedUrl={0}, ", ShortenedUrl)
                .AppendFormat("NeedPrerender={0}, ", NeedPrerender)
                .AppendFormat("NeedPrerenderRefresh={0}, ", NeedPrerenderRefresh)
                .AppendFormat("TargetPlatform={0}, ", TargetPlatform)
                .Append("}")
                .ToString();
        }
    }
}
