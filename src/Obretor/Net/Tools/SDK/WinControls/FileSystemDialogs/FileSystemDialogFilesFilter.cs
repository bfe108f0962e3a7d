/*
 * Holds a description and a filter string, both set once by the constructor and exposed only
 * through read-only properties.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

using Microsoft.VisualBasic.CompilerServices;

namespace Obretor.Net.Tools.SDK.WinControls.FileSystemDialogs
{
    public class FileSystemDialogFilesFilter
    {
        string _Description;
        public string Description { get { return this._Description; } }

        string _Filter;
        public string Filter { get { return this._Filter; } }

        /// <summary>
        /// Neither argument is checked, so null or empty values are stored as given.
        /// </summary>
        public FileSystemDialogFilesFilter(string Description, string Filter)
        {
            this._Description = Description;
            this._Filter = Filter;
        }
    }
}
