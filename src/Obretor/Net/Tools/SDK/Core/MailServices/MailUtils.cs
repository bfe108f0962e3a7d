/*
 * Gives a quick yes-or-no check on whether a string is shaped like an e-mail address, by rejecting
 * listed characters and testing the parts around the '@'.
 */
namespace Obretor.Net.Tools.SDK.Core.MailServices
{
    using System;
    using System.Linq;
    using System.Net.Mail;

    public static class MailUtils
    {
        public static bool ValidateEmailAddress(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return false;
            }
            else
            {
                // Trimming comes after the empty check, so "   " gets past it, trims to an empty
                // string, splits into one part and returns false.
                value = value.Trim();

                if (value.IndexOfAny(new char[] 
            {' ', '/', '\\', '[', ']', 
             ':', ';', '|', '=', ',', 
             '+', '*', '?', '<', '>', '\"'})
                    >= 0)
                {
                    return false;
                }

                // Exactly one '@' is required: a value with none gives one part and a value with
                // two gives three.
                string[] parts = value.Split(new char[] { '@' });
                if (parts.Length != 2)
                {
                    return false;
                }
                else if (parts[0].Length == 0 ||
                         parts[0].StartsWith(".") ||
                         parts[0].EndsWith("."))
                {
                    return false;
                }
                else if (parts[1].Length == 0 ||
                         parts[1].StartsWith(".") ||
                         parts[1].EndsWith(".") ||
                         !parts[1].Contains("."))
                {
                    // The domain needs an inner dot, so a domain with no dot, or with a leading or
                    // trailing dot, is rejected.
                    return false;
                }
            }
            return true;
        }
    }
}
