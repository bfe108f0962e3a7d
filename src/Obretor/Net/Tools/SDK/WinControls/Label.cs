using System;
using System.Drawing;
using System.Windows.Forms;

namespace Obretor.Net.Tools.SDK.WinControls
{
    /// <summary>
    /// A label that can hand its mouse input to its parent, so that the parent reacts as if the
    /// label were not there (for example, dragging a frameless form by its title label).
    /// </summary>
    public class Label : System.Windows.Forms.Label
    {
        private const int WM_MOUSEFIRST = 0x0200;
        private const int WM_MOUSELAST = 0x0209;

        private bool _SendEventsToParentControl = false;

        /// <summary>
        /// When true, mouse messages received by the label are passed to the parent control, with
        /// the coordinates moved into the parent's client area.
        /// </summary>
        public bool SendEventsToParentControl
        {
            get { return _SendEventsToParentControl; }
            set { _SendEventsToParentControl = value; }
        }

        protected override void WndProc(ref Message m)
        {
            if (_SendEventsToParentControl && Parent != null && m.Msg >= WM_MOUSEFIRST && m.Msg <= WM_MOUSELAST)
            {
                // The low and high words of LParam hold the client coordinates of the cursor.
                int lParam = unchecked((int)m.LParam.ToInt64());
                Point location = Parent.PointToClient(PointToScreen(new Point((short)(lParam & 0xFFFF), (short)(lParam >> 16))));
                Message parentMessage = Message.Create(Parent.Handle, m.Msg, m.WParam, (IntPtr)((location.Y << 16) | (location.X & 0xFFFF)));
                Parent.WindowTarget.OnMessage(ref parentMessage);
                m.Result = parentMessage.Result;
                return;
            }

            base.WndProc(ref m);
        }
    }
}
