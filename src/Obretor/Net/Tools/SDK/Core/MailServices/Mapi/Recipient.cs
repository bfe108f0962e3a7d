namespace Obretor.Net.Tools.SDK.Core.MailServices.Mapi
{
    /// <summary>
    /// Represents a recipient.
    /// </summary>
    public class Recipient
    {
        public string Address;
        public string DisplayName;
        /// <summary>
        /// Recipients are To unless a constructor sets another type.
        /// </summary>
        public MapiMailMessage.RecipientType RecipientType = MapiMailMessage.RecipientType.To;

        /// <summary>
        /// Constructor. Initializes an instance with the specified address information.
        /// </summary>
        public Recipient(string address)
        {
            Address = address;
        }

        /// <summary>
        /// Constructor. Initializes an instance with the specified address information and display name.
        /// </summary>
        public Recipient(string address, string displayName)
        {
            Address = address;
            DisplayName = displayName;
        }

        /// <summary>
        /// Constructor. Initializes an instance with the specified address information and recipient type.
        /// </summary>
        public Recipient(string address, MapiMailMessage.RecipientType recipientType)
        {
            Address = address;
            RecipientType = recipientType;
        }

        /// <summary>
        /// Constructor. Initializes an instance with the specified address information, display name, and recipient type.
        /// </summary>
        public Recipient(string address, string displayName, MapiMailMessage.RecipientType recipientType)
        {
            Address = address;
            DisplayName = displayName;
            RecipientType = recipientType;
        }

        /// <summary>
        /// Without a display name, the address is passed as Name and Address is left null. The mail
        /// client then has to resolve that name itself.
        /// </summary>
        internal MapiMailMessage.MAPIHelperInterop.MapiRecipDesc GetInteropRepresentation()
        {
            MapiMailMessage.MAPIHelperInterop.MapiRecipDesc interopRecipient = new MapiMailMessage.MAPIHelperInterop.MapiRecipDesc();
            if (DisplayName == null)
                interopRecipient.Name = Address;
            else
            {
                interopRecipient.Name = DisplayName;
                interopRecipient.Address = Address;
            }

            interopRecipient.RecipientClass = (int)RecipientType;
            return interopRecipient;
        }
    }
}
