/*
 * Sends a mail through the Simple MAPI function MAPISendMail. Subject, body, recipients and
 * attachment paths are copied into sequential-layout classes and unmanaged memory that the native
 * call reads. ShowMail runs the send on the calling thread, either opening the mail client's
 * compose dialog or sending directly, depending on Display. Attachment descriptors and the
 * recipient block are freed in a finally after the call. The result is an empty string on success,
 * or an Italian text made of a fixed intro line plus, for a listed return code, a line describing
 * it.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Obretor.Net.Tools.SDK.Core.MailServices.Mapi
{
    /// <summary>
    /// Represents a mail message that can be sent using Messaging API (MAPI)
    /// </summary>
    public class MapiMailMessage
    {
        private string _subject;
        private bool _display;
        private string _body;

        private RecipientCollection _recipientCollection;
        /// <summary>
        /// Holds file paths as objects; _AllocAttachments reads each with "as string", so a
        /// non-string entry is sent with a null path.
        /// </summary>
        private ArrayList _files;

        /// <summary>
        /// Created unsignalled; _ShowMail sets it just before MAPISendMail when sync is false,
        /// which is the path ShowMail takes.
        /// </summary>
        private ManualResetEvent _manualResetEvent;

        /// <summary>
        /// Constructor.
        /// </summary>
        public MapiMailMessage()
        {
            _files = new ArrayList();
            _recipientCollection = new RecipientCollection();
            _manualResetEvent = new ManualResetEvent(false);
        }

        /// <summary>
        /// Constructor. Initializes an instance with the specified subject.
        /// </summary>
        public MapiMailMessage(string subject)
            : this()
        {
            _subject = subject;
        }

        /// <summary>
        /// Constructor. Initializes an instance with the specified subject and body of text.
        /// </summary>
        public MapiMailMessage(string subject, string body)
            : this()
        {
            _subject = subject;
            _body = body;
        }

        /// <summary>
        /// Subject of the mail message.
        /// </summary>
        public string Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }

        /// <summary>
        /// Gets/Sets whether to display the MAPIMessage.
        /// </summary>
        public bool Display
        {
            get { return _display; }
            set { _display = value; }
        }

        /// <summary>
        /// Body text of the mail message.
        /// </summary>
        public string Body
        {
            get { return _body; }
            set { _body = value; }
        }

        /// <summary>
        /// The list of recipients of the message.
        /// </summary>
        public RecipientCollection Recipients
        {
            get { return _recipientCollection; }
        }

        /// <summary>
        /// List of files that should be attached to the mail message.
        /// </summary>
        public ArrayList Files
        {
            get { return _files; }
        }

        /// <summary>
        /// Sends the mail message by displaying the message in a mail client.
        /// </summary>
        public string ShowMail()
        {
            // Returns an empty string on success, otherwise a user-facing error text; exceptions
            // are caught inside and not thrown.
            return this._ShowMail(false);
        }

        private string _ShowMail(bool sync)
        {
            const int MAPI_DIALOG = 0x00000008;
            const int SUCCESS_SUCCESS = 0;
            int err = -1;

            try
            {
                MAPIHelperInterop.MapiMessage msg = new MAPIHelperInterop.MapiMessage();
                // Obtained before the inner try so the finally can dispose it. Its Handle becomes
                // msg.Recipients and must stay valid until MAPISendMail returns.
                RecipientCollection.InteropRecipientCollection interopRecipientCollection = _recipientCollection.GetInteropRepresentation();

                try
                {
                    msg.Subject = _subject;
                    msg.NoteText = _body;
                    msg.Recipients = interopRecipientCollection.Handle;
                    msg.RecipientCount = _recipientCollection.Count;

                    if (_files.Count > 0)
                    {
                        // FileCount is written through the out parameter, so it matches the number
                        // of descriptors in the block. With more than five files, Files stays
                        // IntPtr.Zero and the message goes out with no attachments.
                        msg.Files = this._AllocAttachments(out msg.FileCount);
                    }

                    if (!sync)
                    {
                        _manualResetEvent.Set();
                    }

                    // MAPI_DIALOG has the mail client show the prepared message to the user.
                    // Otherwise MAPI_LOGON_UI lets MAPI prompt for logon if needed, and the
                    // message is sent without a compose window.
                    if (_display)  //display mail message
                    {
                        err = MAPIHelperInterop.MAPISendMail(IntPtr.Zero, IntPtr.Zero, msg,
                            MAPI_DIALOG,
                            0);
                    }
                    else
                    {
                        err = MAPIHelperInterop.MAPISendMail(IntPtr.Zero, IntPtr.Zero, msg,
                            MAPIHelperInterop.MAPI_LOGON_UI,
                            0);
                    }

                    // A nonzero code is turned into text by _LogErrorMapi; the finally still frees
                    // attachments and recipients before that text is returned.
                    if (err != SUCCESS_SUCCESS)
                    {
                        return _LogErrorMapi(err);
                    }
                }
                finally
                {
                    // The attachment block must outlive MAPISendMail, so it is freed only after
                    // the call returns or fails.
                    if (_files.Count > 0)
                    {
                        _DeallocFiles(msg);
                    }
                    interopRecipientCollection.Dispose();
                }
                return string.Empty;
            }
            catch
            {
                // Any exception, such as a DllNotFoundException when MAPI32.DLL cannot be loaded,
                // returns only the intro line without a detail line.
                return "Errore nella creazione della mail";
            }
        }

        /// <summary>
        /// Mirrors the native MapiFileDesc. Sequential layout with this declaration order defines
        /// the unmanaged layout, so fields must not be reordered. Its strings are marshalled as
        /// pointers to copies that DestroyStructure later frees.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class MapiFileDescriptor
        {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            public IntPtr type = IntPtr.Zero;
        }

        /// <summary>
        /// Walks the block with the same stride as _AllocAttachments, calling DestroyStructure on
        /// each of FileCount descriptors to free their marshalled strings, then frees the block. A
        /// zero Files pointer means nothing was allocated.
        /// </summary>
        private void _DeallocFiles(MAPIHelperInterop.MapiMessage message)
        {
            if (message.Files != IntPtr.Zero)
            {
                Type fileDescriptorType = typeof(MapiFileDescriptor);
                int fileDescriptorSize = Marshal.SizeOf(fileDescriptorType);

                IntPtr runner = message.Files;

                for (int i = 0; i < message.FileCount; i++)
                {
                    Marshal.DestroyStructure(runner, fileDescriptorType);
                    runner = runner + fileDescriptorSize;
                }

                Marshal.FreeHGlobal(message.Files);
            }
        }

        private IntPtr _AllocAttachments(out int fileCount)
        {
            // Null, empty, or more than five files leave fileCount at 0 and return IntPtr.Zero.
            const int MAX_ATTACHMENTS = 5;
            fileCount = 0;

            if (_files == null)
                return IntPtr.Zero;

            if ((_files.Count <= 0) || (_files.Count > MAX_ATTACHMENTS))
                return IntPtr.Zero;

            Type fileDescriptorType = typeof(MapiFileDescriptor);
            int fileDescriptorSize = Marshal.SizeOf(fileDescriptorType);
            // One block of Count * descriptor size; for three files the descriptors start at
            // offsets 0, size and 2 * size.
            IntPtr allocHandle = Marshal.AllocHGlobal(_files.Count * fileDescriptorSize);

            // One managed descriptor is reused for every file, with position -1 throughout.
            // StructureToPtr copies its current values each time, so only name and path change
            // between entries. fDeleteOld is false because the new block holds no earlier strings.
            MapiFileDescriptor fileDescriptor = new MapiFileDescriptor();
            fileDescriptor.position = -1;

            IntPtr runner = allocHandle;

            for (int i = 0; i < _files.Count; i++)
            {
                string path = _files[i] as string;
                // The display name is the last path segment: "C:\tmp\report.pdf" is attached as
                // "report.pdf".
                fileDescriptor.name = Path.GetFileName(path);
                fileDescriptor.path = path;
                Marshal.StructureToPtr(fileDescriptor, runner, false);
                runner = runner + fileDescriptorSize;
            }

            fileCount = _files.Count;
            return allocHandle;
        }

        /// <summary>
        /// Maps a MAPISendMail return code to an Italian description and puts the fixed intro line
        /// and a CRLF in front of it. For example, 1 yields the intro followed by the
        /// user-cancelled text. An unlisted code, such as 7, leaves the description empty, so only
        /// the intro and the line break are returned.
        /// </summary>
        private string _LogErrorMapi(int errorCode)
        {
            string CONST_INTRO = "Errore nella creazione della mail";
            string errorMessage = string.Empty;

            switch (errorCode)
            {
                case 0:
                    errorMessage = "Il messaggio è stato inviato con successo.";
                    break;
                case 1:
                    errorMessage = "Operazione interrotta dall'utente. Il messaggio non è stato inviato.";
                    break;
                case 2:
                    errorMessage = "Si sono verificati problemi con la gestione della mail. Il messaggio non è stato inviato.";
                    break;
                case 3:
                    errorMessage = "L'account di posta di default non è stato impostato correttamete. Il messaggio non è stato inviato.";
                    break;
                case 4:
                    errorMessage = "Il disco risulta essere pieno. Il messaggio non è stato inviato.";
                    break;
                case 5:
                    errorMessage = "La memoria è insufficiente per inviare il messaggio. Il messaggio non è stato inviato.";
                    break;
                case 6:
                    errorMessage = "Il blocco MAPI è troppo piccolo. Il messaggio non è stato inviato.";
                    break;
                case 8:
                    errorMessage = "Sono aperte troppe sessioni contemporaneamente. Il messaggio non è stato inviato.";
                    break;
                case 9:
                    errorMessage = "Sono presenti troppi file allegati. Il messaggio non è stato inviato.";
                    break;
                case 10:
                    errorMessage = "Sono presenti troppi destinatari del messaggio. Il messaggio non è stato inviato.";
                    break;
                case 11:
                    errorMessage = "Il file allegato non è stato trovato. Il messaggio non è stato inviato.";
                    break;
                case 12:
                    errorMessage = "Non è stato possibile aprire il file allegato. Il messaggio non è stato inviato.";
                    break;
                case 13:
                    errorMessage = "Non è stato possibile scrivere uno dei file in allegato in un file temporaneo. Il messaggio non è stato inviato.";
                    break;
                case 14:
                    errorMessage = "La lista degli indirizzi non riporta un destinatario del messaggio. Il messaggio non è stato inviato.";
                    break;
                case 15:
                    errorMessage = "Uno dei destinatari è stato impostato con un tipo non corretto. Il messaggio non è stato inviato.";
                    break;
                case 16:
                    errorMessage = "Il messaggio non è stato trovato. Il messaggio non è stato inviato.";
                    break;
                case 17:
                    errorMessage = "Il messaggio è stato riconosciuto come non valido. Il messaggio non è stato inviato.";
                    break;
                case 18:
                    errorMessage = "Il testo del messaggio è troppo grande. Il messaggio non è stato inviato.";
                    break;
                case 19:
                    errorMessage = "La sessione di posta non è più valida. Il messaggio non è stato inviato.";
                    break;
                case 20:
                    errorMessage = "Tipo di invio non supportato. Il messaggio non è stato inviato.";
                    break;
                case 21:
                    errorMessage = "Uno dei destinatari corrisponde a più indirizzi di posta. Il messaggio non è stato inviato.";
                    break;
                case 22:
                    errorMessage = "Il messaggio risulta essere in uso.";
                    break;
                case 23:
                    errorMessage = "E' stato rilevato un errore di rete.";
                    break;
                case 24:
                    errorMessage = "E' stato rilevato un errore in uno dei campi. Il messaggio non è stato inviato.";
                    break;
                case 25:
                    errorMessage = "Non è stato possibile risolvere l'indirizzo di uno o più destinatari";
                    break;
                case 26:
                    errorMessage = "L'operazione non è supportata dal sistema di messaggistica dell'utente. Il messaggio non è stato inviato.";
                    break;
                case 999:
                    errorMessage = "E' stato riscontrato un problema di librerie riguardanti la posta elettronica del client. Il messaggio non è stato inviato.";
                    break;
                case 998:
                    errorMessage = "Uno dei parametri non è corretto. Il messaggio non è stato inviato.";
                    break;
            }
            return CONST_INTRO + "\r\n" + errorMessage;
        }

        /// <summary>
        /// Cast straight to the native recipient class in Recipient.GetInteropRepresentation, so
        /// the values must stay 1, 2 and 3.
        /// </summary>
        public enum RecipientType
        {
            To = 1,
            CC = 2,
            BCC = 3
        }

        internal class MAPIHelperInterop
        {
            public const int MAPI_LOGON_UI = 0x00000001;

            private MAPIHelperInterop()
            {
            }

            [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
            public static extern int MAPILogon(
                IntPtr hwnd, string prf, string pw,
                int flg, int rsv, ref IntPtr sess
            );

            /// <summary>
            /// MapiMessage is a class, so it is passed as a pointer to a marshalled copy whose
            /// strings use the default ANSI marshalling. _ShowMail passes IntPtr.Zero for session
            /// and window.
            /// </summary>
            [DllImport("MAPI32.DLL")]
            public static extern int MAPISendMail(
                IntPtr session, IntPtr hwnd,
                MapiMessage message, int flg, int rsv
            );

            /// <summary>
            /// Field order mirrors the native MapiMessage. Recipients and Files are raw pointers
            /// whose memory _ShowMail owns and frees, and RecipientCount and FileCount must match
            /// them.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            public class MapiMessage
            {
                public int Reserved;
                public string Subject;
                public string NoteText;
                public string MessageType;
                public string DateReceived;
                public string ConversationID;
                public int Flags;
                public IntPtr Originator = IntPtr.Zero;
                public int RecipientCount;
                public IntPtr Recipients = IntPtr.Zero;
                public int FileCount;
                public IntPtr Files = IntPtr.Zero;
            }

            /// <summary>
            /// Same layout rule as MapiMessage. RecipientClass holds a RecipientType value. When no
            /// display name is set, Recipient.GetInteropRepresentation puts the address in Name and
            /// leaves Address null.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            public class MapiRecipDesc
            {
                public int Reserved;
                public int RecipientClass;
                public string Name;
                public string Address;
                public int eIDSize;
                public IntPtr EntryID = IntPtr.Zero;
            }
        }
    }
}
