/*
 * Wraps file-system helpers for the icon, MIME type, type description and properties window of a
 * file, for name validity, for unused file names, for an in-use test and for deletion. Icon, MIME,
 * type-description and properties calls go to helper classes in WinApiSupport.FilesManagement.
 * GetNotExistentFileName builds a name from a prefix, an identifier, a suffix and an extension,
 * then asks GetNotExistentFileNameIdentifier for a new identifier until no such file exists in
 * basePath. The in-use and delete helpers turn exceptions into boolean results.
 */
using System;
using System.Drawing;
using System.IO;
using Obretor.Net.Tools.SDK.Core.ExtensionMethods;
using Obretor.Net.Tools.SDK.Core.WinApiSupport.FilesManagement;

namespace Obretor.Net.Tools.SDK.Core
{
	public static class FilesUtils
	{
		public enum FileIconSizes
		{
			SmallIcon = 1,
			LargeIcon = 2
		}

		public enum NotExistentFileNameIdentifiers
		{
			ByGuid = 1,
			ByIndex = 2,
			BySevenDigitIndex = 10
		}

		public static Icon GetFileIcon(this string FilePath, FileIconSizes IconSize)
		{
			// A missing file yields null rather than an icon; any value outside the two enum
			// members throws.
			if (!File.Exists(FilePath)) return null;

			switch (IconSize)
			{
				case FileIconSizes.SmallIcon:
					return FileIconUtils.GetSmallIcon(FilePath);
				case FileIconSizes.LargeIcon:
					return FileIconUtils.GetLargeIcon(FilePath);
				default:
					throw new Exception("Unsupported icon size");
			}
		}

		public static string GetFileMime(string FilePath)
		{
			return MimeTypeUtils.GetMimeFromFile(FilePath);
		}

		public static string GetFileTypeDescription(this string FileExtension)
		{
			// Blank extensions return an empty string without calling FileTypeUtils.
			if (StringExtensions.IsNullOrWhitespaces(FileExtension)) return string.Empty;

			return FileTypeUtils.GetFileTypeDescription(FileExtension);
		}

		public static bool ShowFilePropertiesWindow(string FilePath)
		{
			// Any exception from the properties dialog is swallowed, so callers only learn success
			// as true and failure as false.
			try
			{
				if (StringExtensions.IsNullOrWhitespaces(FilePath)) return false;

				ShowFilePropertiesUtils.ShowFileProperties(FilePath);

				return true;
			}
			catch { }

			return false;
		}

		/// <summary>
		/// Rejects blank names and any name that contains a character from
		/// Path.GetInvalidFileNameChars.
		/// </summary>
		public static bool CheckNameValidity(string FileName)
		{
			if (StringExtensions.IsNullOrWhitespaces(FileName)) return false;

			var charArray = Path.GetInvalidFileNameChars();
			char[] fileNameChars = FileName.ToCharArray();

			foreach (char fileChr in fileNameChars)
			{
				foreach (char invalidPathChr in charArray)
				{
					if (fileChr == invalidPathChr) return false;
				}
			}

			// Se è andato tutto a buon fine il nome e' valido
			return true;
		}

		// GetNotExistentFileName("C:\Test", "pippo", ".txt")
		public static string GetNotExistentFileName(string basePath, string prefix, string extension)
		{
			return GetNotExistentFileName(basePath, prefix, string.Empty, extension, NotExistentFileNameIdentifiers.ByGuid);
		}

		public static string GetNotExistentFileName(string basePath, string prefix, string suffix, string extension, NotExistentFileNameIdentifiers identifierType)
		{
			/*
			Costanti:
				basePath -> path esistente del folder dove si vuole creare un nuovo file
				prefix -> prefisso da anteporre al file
				suffix -> suffisso da apporre al file (non è obbligatoria)
				extension -> estensione del file (non deve contenere il punto)

			Variabili:
				fileNameIdentifier -> splitter da inserire tra il prefisso e il suffisso per generare il nome del file
			*/

			if (StringExtensions.IsNullOrWhitespaces(prefix))
				prefix = string.Empty;

			if (StringExtensions.IsNullOrWhitespaces(suffix))
				suffix = string.Empty;

			if (StringExtensions.IsNullOrWhitespaces(extension))
				extension = string.Empty;

			// Leading and trailing dots are removed because the format below adds its own dot; an
			// empty extension leaves the name ending in ".".
			extension = extension.Trim(new char[] {'.'});


			string fileNameIdentifier = GetNotExistentFileNameIdentifier(null, identifierType);

			string fileName = string.Format("{0}{1}{2}.{3}", prefix, fileNameIdentifier, suffix, extension);

			// Each name that already exists makes a new identifier from the previous one, so index
			// modes count upward and GUID mode draws a fresh GUID.
			while (System.IO.File.Exists(PathsUtils.CombineWinPath(basePath, fileName)))
			{
				fileNameIdentifier = GetNotExistentFileNameIdentifier(fileNameIdentifier, identifierType);
				fileName = string.Format("{0}{1}{2}.{3}", prefix, fileNameIdentifier, suffix, extension);
			}

			return fileName;
		}

		/// <summary>
		/// With a null previousValue the index modes start at "1" or "0000001"; after that the
		/// parsed number goes up by one.
		/// </summary>
		private static string GetNotExistentFileNameIdentifier(string previousValue, NotExistentFileNameIdentifiers identifierType)
		{
			int val = 1;
			string retVal = string.Empty;

			switch (identifierType)
			{
				case NotExistentFileNameIdentifiers.ByGuid:
					// Every call makes a new uppercase GUID, so previousValue does not matter
					// here.
					retVal = Guid.NewGuid().ToString().ToUpper();
					break;

				case NotExistentFileNameIdentifiers.ByIndex:
					if (StringExtensions.IsNullOrWhitespaces(previousValue) || !int.TryParse(previousValue, out val))
					{
						val = 0;
					}
					retVal = (val + 1).ToString();
					break;

				case NotExistentFileNameIdentifiers.BySevenDigitIndex:
					val = 0;
					// Leading zeros are stripped before parsing: "0000009" gives 9, and the next
					// value is 10, padded to "0000010".
					if (StringExtensions.IsNullOrWhitespaces(previousValue) || !int.TryParse(previousValue.TrimStart('0'), out val))
					{
						val = 0;
					}
					retVal = new string('0', 7 - (val + 1).ToString().Length) + (val + 1).ToString();
					break;
				default:
					break;
			}

			return retVal;
		}

		/// <summary>
		/// Opening the file for append and closing it at once checks whether it can be written; any
		/// exception, not only a sharing conflict, is reported as in use, and a missing file as not
		/// in use.
		/// </summary>
		public static bool CheckIfFileIsInUse(string filePath)
		{
			if (!File.Exists(filePath)) return false;

			try
			{
				using (StreamWriter sw = new StreamWriter(filePath, true))
				{
				}
				return false;
			}
			catch
			{
				return true;
			}
		}

		public static bool TryToDelete(string filePath)
		{
			// A missing file already counts as deleted; a failed delete is returned as false
			// instead of an exception.
			if (!File.Exists(filePath)) return true;

			try
			{
				File.Delete(filePath);
				return true;
			}
			catch
			{
				return false;
			}
		}
	}
}
