using System.Collections.Generic;

namespace SyvaBex.Common.Email
{
    public class Message
    {
        /// <summary>
        /// Created once and never replaced, so callers add recipients and attachments through the
        /// getters, which never return null.
        /// </summary>
        List<Recipient> recipients = new List<Recipient>();
        List<Attachment> attachments = new List<Attachment>();

        public string Subject { get; set; }
        public string Body { get; set; }

        public List<Recipient> Recipients
        {
            get { return recipients; }
        }

        public List<Attachment> Attachments
        {
            get { return attachments; }
        }
    }

    public class Recipient
    {
        public string Address { get; set; }
        /// <summary>
        /// MAPI.Send casts this to the MAPI recipient class, so the enum values have to be 0 to 3
        /// in Orig, To, Cc, Bcc order.
        /// </summary>
        public RecipientType Type { get; set; }
    }

    public class Attachment
    {
        /// <summary>
        /// Neither value is checked here; a missing file only surfaces when the mail client reads
        /// FullPath.
        /// </summary>
        public Attachment(string fileName, string fullPath)
        {
            FileName = fileName;
            FullPath = fullPath;
        }

        /// <summary>
        /// The name the receiver sees.
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// The file on disk.
        /// </summary>
        public string FullPath { get; private set; }
    }
}
