using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;

namespace Obretor.Net.Tools.SDK.Core.Configuration
{
    /// <summary>
    /// An in-memory INI copy with case-insensitive section and key names; root entries come before
    /// the first [section].
    /// </summary>
    public class IniFile
    {
		#region Privates
		bool _Loaded;

		string _IniFilePath;

		Dictionary<string, Dictionary<string, string>> Keys;
		Dictionary<string, string> Values; 
		#endregion

		#region Ctors
		public IniFile(string IniFilePath)
		{
			this._IniFilePath = IniFilePath;

			Keys = new Dictionary<string, Dictionary<string, string>>(StringComparer.CurrentCultureIgnoreCase);
			Values = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
		} 
		#endregion

		/// <summary>
		/// Determines whether the file is loaded in memory.
		/// </summary>
		public bool Loaded { get {return _Loaded;} }

        public string IniFilePath { get { return _IniFilePath; } }

		/// <summary>
		/// Loads the ini file.
		/// </summary>
		public void Load()
		{
			try
			{
				//Reset the values in case we're reloading
				_Loaded = false;

				//first check for the file
				if (!File.Exists(_IniFilePath))
					return;

				Keys.Clear();
				Values.Clear();
				Parse(File.ReadAllLines(_IniFilePath));

				_Loaded = true;

			}
			catch (Exception ex)
			{
				// Every failure, including InvalidInputException, is rewrapped as a plain
				// Exception with the original as the inner exception.
				throw new Exception("Ini file loading failed due to the following error:\n" + ex.Message, ex);
			}
		}

		/// <summary>
		/// Reads a value from the specified key.
		/// </summary>
		/// <param name="key">The key you're reading from.</param>
		/// <param name="valueName">The value you're reading.</param>
		/// <param name="defaultValue">Default value to return if valueName doesn't exists.</param>
		/// <returns></returns>
		public string GetValue(string Key, string ValueName, string DefaultValue)
		{
			//This also makes us read from the in memory copy instead of disk every time
			if (string.IsNullOrEmpty(Key))
				return GetValue(ValueName, DefaultValue);

			// Each lookup reloads when not loaded, so a missing file is checked again on every
			// call.
			if (!_Loaded)
				Load();

			if (Keys.ContainsKey(Key))
			{
				Dictionary<string, string> tmpKey = Keys[Key];

				if (tmpKey != null)
				{
					if (tmpKey.ContainsKey(ValueName))
						return tmpKey[ValueName];
					else
						return DefaultValue;
				}
				else
				{
					return DefaultValue;
				}

			}

			//If we got here, we didn't find the key/value pair, so we'll return the default value.
			return DefaultValue;
		}

		/// <summary>
		/// Reads a value from the root (NO Key Defined).
		/// </summary>
		/// <param name="valueName">The value you're reading.</param>
		/// <param name="defaultValue">Default value to return if valueName doesn't exists.</param>
		/// <returns></returns>
		public string GetValue(string ValueName, string DefaultValue)
		{
			//This also makes us read from the in memory copy instead of disk every time
			if (!_Loaded)
				Load();

			if (Values.ContainsKey(ValueName))
				return Values[ValueName];

			return DefaultValue;
		}

		/// <summary>
		/// Saves the in memory copy of the Ini Values to the Inifile
		/// </summary>
		public void Save()
		{
			// Comments are not kept, and the written order follows the dictionaries' enumeration
			// order.
			StringBuilder sBuilder = new StringBuilder();

			IDictionaryEnumerator RootEnumerator = (IDictionaryEnumerator)this.Values.GetEnumerator();

			sBuilder.AppendLine("; The values in this group");

			//write out the root values
			while (RootEnumerator.MoveNext())
			{
                sBuilder.AppendFormat("{0} = {1}", RootEnumerator.Key, RootEnumerator.Value).AppendLine();
			}

			sBuilder.AppendLine("; This is where the keys begins");

			//write out the key/values
			IDictionaryEnumerator KeyEnumerator = (IDictionaryEnumerator)this.Keys.GetEnumerator();

			while (KeyEnumerator.MoveNext())
			{
				IDictionaryEnumerator ValueEnumerator = ((IDictionary)KeyEnumerator.Value).GetEnumerator();

                sBuilder.AppendFormat("[{0}]", KeyEnumerator.Key).AppendLine();

				while (ValueEnumerator.MoveNext())
				{
                    sBuilder.AppendFormat("{0} = {1}", ValueEnumerator.Key, ValueEnumerator.Value).AppendLine();
				}
			}

			File.WriteAllText(_IniFilePath, sBuilder.ToString());
		}

		/// <summary>
		/// Determine if "key", a "[" delimited string like [key], exists within the ini file
		/// </summary>
		/// <param name="keyName"></param>
		bool KeyExists(String KeyName)
		{
			return Keys.ContainsKey(KeyName);
		}

		/// <summary>
		/// Determine if the the value in ValueName exists within the Key keyName.  
		/// If you do NOT pass "key" the value will be checked
		/// against the root values.
		/// </summary>
		/// <param name="KeyName"></param>
		/// <param name="ValueName"></param>
		/// <returns></returns>
		bool ValueExists(String KeyName, String ValueName)
		{
			// The indexer throws KeyNotFoundException for an unknown section, so this call never
			// returns false in that case.
			Dictionary<string, string> tmpKey = Keys[KeyName];

			if (tmpKey != null)
				return (tmpKey.ContainsKey(ValueName));
			else
				return false;
		}

		//root values ([ContainsNoKey]valuename=value)
		bool ValueExists(String ValueName)
		{
			return Values.ContainsKey(ValueName);
		}

		/// <summary>
		/// Parses our the values into the appropriate keys/value pair.
		/// </summary>
		/// <param name="lines"></param>
		void Parse(string[] lines)
		{
			/*
			 THIS file format is a superset of the regular .INI files:
			 acceptable formats:
			 blank lines are always OK (ignored)
			 comments:
			 ; comment
			 group:
			 [ GroupName ]
			 key:
			 key = value
			 BUGS:
			 NO support for = in key names
			 */
			Dictionary<string, string> tmpKey = null;

			if (lines == null)
				return;

			//Parse the lines out one by one
			for (int i = 0; i <= lines.GetUpperBound(0); i++)
			{
				//Make sure we're not dealing with blank lines or null
				if (lines[i] == null)
					continue;

				string currentLine = lines[i];

				if (currentLine.Trim().Length == 0)
					continue;

				int pos = 0;

				// trim spaces from beginning of line.
				while ((currentLine.Length > pos) && (Char.IsWhiteSpace(currentLine, pos))) pos++;

				//if it's a comment, forget it
				if ((currentLine.Length <= pos) || (currentLine[pos] == ';'))
					continue;

				// A section header must close with ']', followed by nothing, whitespace or a ';'
				// comment; anything else throws InvalidInputException.
				if (currentLine[pos] == '[')
				{
					// group
					int nextpos = currentLine.IndexOf(']', pos);
					if (nextpos == -1)
						throw new InvalidInputException(); // no end brace

					string thisKeyName = currentLine.Substring(pos + 1, nextpos - pos - 1).Trim();

					// A section name seen again reuses the existing dictionary, so its values are
					// merged and later duplicates win.
					if (!Keys.ContainsKey(thisKeyName))
					{
						// avoid overwriting existing group
						AddKey(thisKeyName);
					}
					tmpKey = Keys[thisKeyName];
					// skip to next token, check if there is trailing chars and ignore comments
					do
					{
						nextpos = nextpos + 1;
					} while ((currentLine.Length > nextpos) && Char.IsWhiteSpace(currentLine, nextpos));

					//make sure there's no trailing charaters, it's ok if it's just white space, and it's ok to have a comment
					if ((currentLine.Length > nextpos) && (currentLine[nextpos] != ';')) throw new InvalidInputException();

					continue;
				}

				// A line without '=' that is not a section is silently ignored.
				int nextPos2 = currentLine.IndexOf('=', pos);
				if (nextPos2 != -1)
				{
					//handle the value
					string newValueName = currentLine.Substring(pos, nextPos2 - pos).Trim();
					// A ';' anywhere after '=' starts a comment, so values can never contain ';'.
					int cLocation = currentLine.IndexOf(';', nextPos2 + 1);
					pos = cLocation;

					string newValue;

					//if there's a comment
					if (cLocation != -1)
						newValue = currentLine.Substring(nextPos2 + 1, pos - (nextPos2 + 1)).Trim();
					else
						newValue = currentLine.Substring(nextPos2 + 1).Trim();

					if (tmpKey != null)
						tmpKey[newValueName] = newValue;
					else
						Values[newValueName] = newValue;
				}

				continue;
			}
		}

		/// <summary>
		/// Sets a values in a defined "key" location
		/// </summary>
		/// <param name="key"></param>
		/// <param name="valueName"></param>
		/// <param name="value"></param>
		public void SetValue(string Key, string ValueName, string Value)
		{
			// An unknown section throws here instead of being created; call AddKey first.
			Dictionary<string, string> tmpValue = Keys[Key];

			if (tmpValue != null)
				tmpValue[ValueName] = Value;
		}

		/// <summary>
		/// Sets a values into the file's root (not in any "[key]")
		/// </summary>
		/// <param name="valueName"></param>
		/// <param name="value"></param>
		public void SetValue(string ValueName, string Value)
		{
			Values[ValueName] = Value;
		}

		/// <summary>
		/// Adds a key to the in-memory copy of the ini file.  This does
		/// not get saved to the actual ini file until Save() is called
		/// </summary>
		/// <param name="newKey"></param>
		public void AddKey(string NewKey)
		{
			Dictionary<string, string> _key = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
			// Replaces an existing section of the same name together with all its values.
			Keys[NewKey] = _key;

		}

        public class InvalidInputException : Exception
        {
        }
    }
}
