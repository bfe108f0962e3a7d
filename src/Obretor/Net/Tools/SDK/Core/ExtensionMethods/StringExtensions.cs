/*
 * Adds string extension methods for null-safe defaults, comparisons, case-optional replacement,
 * repeated prefix and suffix trimming, fixed-length splitting, reversal, byte conversion and MD5
 * hex hashing. Each method stands alone except for a few chains: TrimStart and TrimEnd call
 * ReplaceStart and ReplaceEnd in a loop, Trim runs TrimStart and then TrimEnd, and the boolean
 * IsEqual overload maps its flag to a StringComparison and calls the other overload. Several
 * methods check for null or empty input first, while Replace and AllIndexesOf use the input
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace Obretor.Net.Tools.SDK.Core.ExtensionMethods
{
    public static class StringExtensions
    {
		/// <summary>
		/// Returns true on the first entry of values that compares equal to v under the current
		/// culture, optionally ignoring case; a null or empty v, or a null or empty values array,
		/// gives false.
		/// </summary>
		public static bool EqualOfAny(this string v, bool IgnoreCase, params string[] values)
		{
			bool matchFound = false;
			if (string.IsNullOrEmpty(v) || values == null || values.Length == 0) return false;
			foreach (string s in values)
			{
				if (string.Compare(v, s, IgnoreCase) == 0)
				{
					matchFound = true;
					break;
				}
			}

			return matchFound;
		}

    	public static string GetNotNull(this string v)
		{
			return (v == null) ? string.Empty : v;
		}
        
        public static string GetNotNull(this string v, string Default)
        {
            return (v == null) ? Default : v;
        }

        /// <summary>
        /// Trim strips all leading and trailing whitespace, so null, "" and "  \t" all give true.
        /// </summary>
        public static bool IsNullOrWhitespaces(this string v)
        {
        	if (v == null || v.Trim().Length == 0) return true;

        	return false;
        }

		/// <summary>
		/// Compares each character as a one-character string with the culture-aware Compare, so
		/// with ignoreCase "Abca" and 'a' give [0, 3].
		/// </summary>
		public static int[] AllIndexesOf(this string v, char value, bool ignoreCase)
		{
			var allIndexes = new List<int>();

			for (int i = 0; i <= v.Length - 1; i++)
			{
				char[] Chars = v.ToCharArray();
				if (string.Compare(Chars[i].ToString(), value.ToString(),ignoreCase) == 0)
				{
					allIndexes.Add(i);
				}
			}

			return allIndexes.ToArray();
		}

		/// <summary>
		/// Copies the text between matches and appends newValue for each match; matching is
		/// invariant-culture and ignores case, kana type and width when ignoreCase is set, and is
		/// ordinal otherwise.
		/// </summary>
		public static string Replace(this string v, string oldValue, string newValue, bool ignoreCase)
		{
			int curPos = 0;
			int startPos = 0;
			int sourceLen = v.Length;
			int searchedValueLen = oldValue.Length;

			var sb = new StringBuilder(sourceLen);

			CompareInfo cmp;
			CompareOptions cmpOptions;

			if (ignoreCase)
			{
				cmp = CultureInfo.InvariantCulture.CompareInfo;
				cmpOptions = CompareOptions.IgnoreCase | CompareOptions.IgnoreKanaType | CompareOptions.IgnoreWidth;
			}
			else
			{
				cmp = CultureInfo.CurrentCulture.CompareInfo;
				cmpOptions = CompareOptions.Ordinal;
			}

			while (startPos < sourceLen)
			{
				if (curPos == sourceLen)
				{
					sb.Append(v.Substring(startPos));
					break;
				}
				else
				{
					// Each search starts just past the previous match, so replaced text is never
					// searched again; "aXbx" with "x" to "-" and ignoreCase gives "a-b-".
					int foundPos = cmp.IndexOf(v, oldValue, startPos, cmpOptions);
					if (foundPos < 0)
					{
						// No further match, so the rest of the source is copied as is and the loop
						// ends.
						sb.Append(v.Substring(startPos));
						break;
					}

					sb.Append(v.Substring(startPos, foundPos - startPos));
					sb.Append(newValue);
					curPos++;
					startPos = foundPos + searchedValueLen;
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Replaces one leading oldValue with newValue when present; otherwise v is returned
		/// unchanged.
		/// </summary>
		public static string ReplaceStart(this string v, string oldValue, string newValue, StringComparison comparisonType)
		{
			return (v.StartsWith(oldValue, comparisonType)) ? newValue + v.Substring(oldValue.Length, v.Length - oldValue.Length) : v;
		}

		/// <summary>
		/// Mirror of ReplaceStart: removes one trailing oldValue and appends newValue, or returns v
		/// unchanged when it does not end with oldValue.
		/// </summary>
		public static string ReplaceEnd(this string v, string oldValue, string newValue, StringComparison comparisonType)
		{
			return (v.EndsWith(oldValue, comparisonType)) ? v.Substring(0, v.Length - oldValue.Length) + newValue : v;
		}

		/// <summary>
		/// Hashes the ASCII bytes of v and writes each of the 16 hash bytes as two lowercase hex
		/// digits, giving a 32-character string.
		/// </summary>
		public static string GetMD5HashCode(this string v)
		{
			var md5Hasher = new MD5CryptoServiceProvider();
			var data = System.Text.Encoding.ASCII.GetBytes(v);
			data = md5Hasher.ComputeHash(data);
			md5Hasher.Dispose();
			string result = "";

			for (int i = 0; i <= data.Length - 1; i++)
			{
				result += data[i].ToString("x2").ToLower();
			}

			return result;
		}

        public static byte[] ConvertToBytes(this string v)
        {
	        var encoding = new UTF8Encoding();
	        return ConvertToBytes(v, encoding);
        }

        public static byte[] ConvertToBytes(this string v, System.Text.Encoding encoding)
        {
            return encoding.GetBytes(v);
        }


        /// <summary>
        /// Reverses the string one UTF-16 char at a time; null and "" are returned as they are.
        /// </summary>
        public static string Reverse(this string v)
		{
			if (string.IsNullOrEmpty(v)) return v;

			var sb = new StringBuilder();
			for (int i = v.Length - 1; i >= 0; i--)
			{
				sb.Append(v[i]);
			}

			return sb.ToString();
		}

		/// <summary>
		/// Cuts v into chunks of charsCount characters and puts the shorter leftover last; null, ""
		/// or a non-positive count give an empty array.
		/// </summary>
		public static string[] SplitOnfixedLengthSubStrings(this string v, int charsCount)
		{
			var retVal = new List<string>();

			if (string.IsNullOrEmpty(v) || charsCount <= 0) return retVal.ToArray();

			// Rounds the length divided by the count up to a whole number, which is the expected
			// chunk count: 7 / 3 = 2.33 gives 3.
			var necessarySubStrings = (double)v.Length / (double)charsCount;
			if (necessarySubStrings > Math.Truncate(necessarySubStrings))
			{
				necessarySubStrings = Math.Truncate(necessarySubStrings) + 1;
			}

			for (int i = 0; i <= v.Length; i += charsCount)
			{
				if (i + charsCount <= v.Length)
				{
					retVal.Add(v.Substring(i, charsCount));
				}
			}

			// With "abcdefg" and 3 the loop yields "abc" and "def"; 2 is less than 3, so the
			// leftover "g" is added from offset 6.
			if (retVal.Count < necessarySubStrings)
			{
				retVal.Add(v.Substring((retVal.Count * charsCount), v.Length - (retVal.Count * charsCount)));
			}

			return retVal.ToArray();
		}

		public static string TrimStart(this string v, string trimString, StringComparison comparisonType)
		{
			// StartsWith with an empty trimString is always true, so without this guard the loop
			// below would never end.
			if (string.IsNullOrEmpty(v) || string.IsNullOrEmpty(trimString)) return v;
			string t = v;

			// Removes every leading copy of trimString, not just one: "ababX" with "ab" becomes
			// "X".
			while (t.StartsWith(trimString, comparisonType))
			{
				t = ReplaceStart(t, trimString, "", comparisonType);
			}

			return t;
		}

		public static string TrimEnd(this string v, string trimString, StringComparison comparisonType)
		{
			if (string.IsNullOrEmpty(v) || string.IsNullOrEmpty(trimString)) return v;
			string t = v;

			while (t.EndsWith(trimString, comparisonType))
			{
				t = ReplaceEnd(t, trimString, "", comparisonType);
			}

			return t;
		}

		/// <summary>
		/// Removes repeated copies of trimString from the start first and then from the end, each
		/// with the given comparison.
		/// </summary>
		public static string Trim(this string v, string trimString, StringComparison comparisonType)
		{
			if (string.IsNullOrEmpty(v)) return v;
			string t = TrimEnd(TrimStart(v, trimString, comparisonType), trimString, comparisonType);

			return t;
		}

		/// <summary>
		/// Maps the flag to a CurrentCulture or CurrentCultureIgnoreCase comparison.
		/// </summary>
		public static bool IsEqual(this string v, string value, bool ignoreCase)
		{
			return IsEqual(v, value, ((ignoreCase) ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture));
		}

		public static bool IsEqual(this string v, string value, StringComparison comparisonType)
		{
			// Two nulls count as equal and a single null as unequal, so string.Compare is only
			// reached with two non-null strings.
			if (v == null && value == null)
				return true;

			if (v == null && value != null)
				return false;

			if (v != null && value == null)
				return false;

			var comparisonResult = string.Compare(v, value, comparisonType);

			if (comparisonResult != 0)
				return false;

			return true;
		}
    }
}
