using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace Obretor.Net.Tools.SDK.Core.MailServices.Mapi
{
    #region RecipientCollection class

    /// <summary>
    /// This class represents a strongly typed collection of <see cref="Recipient"/> objects.
    /// </summary>
    public class RecipientCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// Adds an instance of type <see cref="Recipient"/> to the end of this <see cref="RecipientCollection"/>.
        /// </summary>
        /// <param name="value">
        /// The <see cref="Recipient"/> to be added to the end of this <see cref="RecipientCollection"/>.
        /// </param>
        public void Add(Recipient value)
        {
            this.List.Add(value);
        }

        /// <summary>
        /// Adds a <see cref="Recipient"/> with the specified values to this <see cref="RecipientCollection"/>.
        /// </summary>
        /// <param name="address">
        /// A <see cref="System.String"/> representing the e-mail address of the recipient.
        /// </param>
        public void Add(string address)
        {
            this.Add(new Recipient(address));
        }

        /// <summary>
        /// Adds a <see cref="Recipient"/> with the specified values to this <see cref="RecipientCollection"/>.
        /// </summary>
        /// <param name="address">
        /// A <see cref="System.String"/> representing the e-mail address of the recipient.
        /// </param>
        /// <param name="displayName">
        /// A <see cref="System.String"/> representing the display name of the recipient.
        /// </param>
        public void Add(string address, string displayName)
        {
            this.Add(new Recipient(address, displayName));
        }

        /// <summary>
        /// Adds a <see cref="Recipient"/> with the specified values to this <see cref="RecipientCollection"/>.
        /// </summary>
        /// <param name="address">
        /// A <see cref="System.String"/> representing the e-mail address of the recipient.
        /// </param>
        /// <param name="recipientType">
        /// A <see cref="MapiMailMessage.RecipientType"/> representing the e-mail address of the recipient.
        /// </param>
        public void Add(string address, MapiMailMessage.RecipientType recipientType)
        {
            this.Add(new Recipient(address, recipientType));
        }

        /// <summary>
        /// Adds a <see cref="Recipient"/> with the specified values to this <see cref="RecipientCollection"/>.
        /// </summary>
        /// <param name="address">
        /// A <see cref="System.String"/> representing the e-mail address of the recipient.
        /// </param>
        /// <param name="displayName">
        /// A <see cref="System.String"/> representing the display name of the recipient.
        /// </param>
        /// <param name="recipientType">
        /// A <see cref="MapiMailMessage.RecipientType"/> representing the e-mail address of the recipient.
        /// </param>
        public void Add(string address, string displayName, MapiMailMessage.RecipientType recipientType)
        {
            this.Add(new Recipient(address, displayName, recipientType));
        }

        /// <summary>
        /// Represents the entry at the specified index of the <see cref="Recipient"/>.
        /// </summary>
        /// <value>The entry at the specified index of the collection.</value>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="index"/> is outside the valid range of indexes for the collection.
        /// </exception>
        public Recipient this[int index]
        {
            get { return (Recipient)List[index]; }
        }

        /// <summary>
        /// Returns the original RecipientCollection representation from this
        /// wrapped version
        /// </summary>
        internal InteropRecipientCollection GetInteropRepresentation()
        {
            // The caller owns the returned struct and must Dispose it to free the native array.
            // Because it is a struct, every copy holds the same handle, so only one copy should be
            // disposed.
            return new InteropRecipientCollection(this);
        }

        /// <summary>
        /// Wrapper for a RecipientCollection
        /// to deal with the unmanaged world
        /// </summary>
        internal struct InteropRecipientCollection : IDisposable
        {
            /// <summary>
            /// Creates a new instance of this class based on another RecipientCollection
            /// </summary>
            public InteropRecipientCollection(RecipientCollection outer)
            {
                // The count is captured once. Dispose destroys exactly this many entries, so
                // recipients added afterwards never reach the native block.
                _count = outer.Count;
                // An empty collection allocates nothing and exposes a zero handle, and Dispose on
                // it does nothing.
                if (_count == 0)
                {
                    _handle = IntPtr.Zero;
                    return;
                }
                // Entries are laid out back to back as one contiguous native array, each taking
                // the marshalled size of MapiRecipDesc.
                int size = Marshal.SizeOf(typeof(MapiMailMessage.MAPIHelperInterop.MapiRecipDesc));

                // The block holds exactly _count entries. With 3 recipients it is 3 * size bytes,
                // and the second entry starts at offset size.
                _handle = Marshal.AllocHGlobal(_count * size);
                IntPtr ptr = _handle;

                foreach (Recipient native in outer)
                {
                    MapiMailMessage.MAPIHelperInterop.MapiRecipDesc m = native.GetInteropRepresentation();
                    // false because the freshly allocated memory holds no earlier structure whose
                    // contents would need freeing.
                    Marshal.StructureToPtr(m, ptr, false);
                    ptr += size;
                }
            }

            /// <summary>
            /// Handle to the native array
            /// </summary>
            public IntPtr Handle { get { return _handle; } }

            /// <summary>
            /// Implementation of IDisposable
            /// </summary>
            public void Dispose()
            {
                // The handle and count are reset below, so a second Dispose call does nothing.
                if (_handle != IntPtr.Zero)
                {
                    //need to deallocate each array entry
                    //and then finally the array itself
                    Type t = typeof(MapiMailMessage.MAPIHelperInterop.MapiRecipDesc);
                    int size = Marshal.SizeOf(t);
                    IntPtr ptr = _handle;

                    for (int i = 0; i < _count; i++)
                    {
                        // Each entry is destroyed before the array is freed. DestroyStructure
                        // releases the memory the marshaller allocated for the strings inside an
                        // entry, and freeing only the block would not release it.
                        Marshal.DestroyStructure(ptr, t);
                        ptr += size;
                    }
                    Marshal.FreeHGlobal(_handle);
                    _handle = IntPtr.Zero;
                    _count = 0;
                }
            }

            int _count;
            IntPtr _handle;
        }
    }
    #endregion
}
