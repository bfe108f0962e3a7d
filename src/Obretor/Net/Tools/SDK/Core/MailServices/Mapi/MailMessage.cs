/*
 * Defines plain data holders for mail: an address with its display name, an envelope summary, an
 * attachment entry, and a message with sender, recipient lists, attachment names, subject and
 * body. None of these types has behaviour beyond storing values.
 */
namespace Obretor.Net.Tools.SDK.Core.MailServices.Mapi
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Immutable once built: both properties are read-only and set only by the constructors.
    /// </summary>
    public class MailAddress
    {
        #region Properties.
        public string DisplayName
        {
            get
            {
                return _DisplayName;
            }
        }
        public string Address
        {
            get
            {
                return _Address;
            }
        }
        #endregion

        #region Private fields.
        private string _DisplayName = string.Empty;
        private string _Address = string.Empty;
        #endregion

        #region Constructors
        public MailAddress(string address, string displayName)
        {
            _DisplayName = displayName;
            _Address = address;
        }
        /// <summary>
        /// With one argument, the address also serves as the display name.
        /// </summary>
        public MailAddress(string address)
        {
            _DisplayName = address;
            _Address = address;
        }
        #endregion
    }
    /// <summary>
    /// Public fields with no validation; values keep their type defaults until assigned.
    /// </summary>
    public class Envelop
    {
        public string id;
        public DateTime date;
        public string from;
        public string subject;
        public bool unread;
        public int atts;
    }
    /// <summary>
    /// Public fields stored as given, with no checks.
    /// </summary>
    public class EnvelopAttachment
    {
        public int position;
        public string path;
        public string name;
    }
    public class MailMessage
    {
        #region Properties.
        /// <summary>
        /// No initializer, so Sender is null until it is set.
        /// </summary>
        private MailAddress _Sender;
        private bool _BodyIsHtml = false;

        public MailAddress Sender
        {
            get
            {
                return _Sender;
            }
            set
            {
                _Sender = value;
            }
        }
        /// <summary>
        /// The recipient lists and Attachments have getters only. Each list is created with the
        /// message and is never null, so callers add to it rather than replace it.
        /// </summary>
        public List<MailAddress> Recipients
        {
            get
            {
                return _Recipients;
            }
        }
        public List<MailAddress> CCRecipients
        {
            get
            {
                return _CCRecipients;
            }
        }
        public List<MailAddress> BCCRecipients
        {
            get
            {
                return _BCCRecipients;
            }
        }
        public List<string> Attachments
        {
            get
            {
                return _Attachments;
            }
        }
        public string Subject
        {
            get
            {
                return _Subject;
            }
            set
            {
                _Subject = value;
            }
        }
        public string Body
        {
            get
            {
                return _Body;
            }
            set
            {
                _Body = value;
            }
        }
        public bool BodyIsHtml
        {
            get
            {
                return _BodyIsHtml;
            }
            set
            {
                _BodyIsHtml = value;
            }
        }
        #endregion

        #region Private fields.
        private List<MailAddress> _Recipients = new List<MailAddress>();
        private List<MailAddress> _CCRecipients = new List<MailAddress>();
        private List<MailAddress> _BCCRecipients = new List<MailAddress>();
        private List<string> _Attachments = new List<string>();
        /// <summary>
        /// Subject and body start as empty strings rather than null.
        /// </summary>
        private string _Subject = string.Empty;
        private string _Body = string.Empty;
        private string _FullPath = string.Empty;
        #endregion

        #region Constructors.
        public MailMessage()
        {
        }
        #endregion
    }
}
