/*
 * Static helpers show a modal InputBoxForm and return its text when the user confirms with OK, or
 * null otherwise. The form is disposed by the using block after each call.
 */
using System;
using System.Windows.Forms;


namespace Obretor.Net.Tools.SDK.WinControls.GenericDialogs
{
    public static class InputBox
    {
        public static String Show(String Message, String Title)
        {
            return InputBox.Show(null, Message, Title, String.Empty);
        }

        public static String Show(String Message, String Title, String DefaultValue)
        {
            return InputBox.Show(null, Message, Title, DefaultValue);
        }

        public static String Show(Form Owner, String Message, String Title)
        {
            return InputBox.Show(Owner, Message, Title, String.Empty);
        }

        /// <summary>
        /// Owner is not passed to ShowDialog; it only chooses the start position. A null owner
        /// centres the box on the screen, otherwise the designer's CenterParent applies.
        /// </summary>
        public static String Show(Form Owner, String Message, String Title, String DefaultValue)
        {
            using (InputBoxForm ipbf = new InputBoxForm(Title, Message, DefaultValue))
            {
                if (Owner == null)
                {
                    ipbf.StartPosition = FormStartPosition.CenterScreen;
                }

                if (ipbf.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    return ipbf.SelectedValue;
                }
                else
                {
                    // Null marks a cancelled or closed box, while an empty string means OK was
                    // pressed with an empty field.
                    return null;
                }
            }
        }
    }
}
