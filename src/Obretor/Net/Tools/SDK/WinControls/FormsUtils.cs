using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;



namespace Obretor.Net.Tools.SDK.WinControls
{
    public abstract class FormsUtils
    {
        [DllImport("Gdi32.dll")] 
        private static extern IntPtr CreateRoundRectRgn
            (
            int nLeftRect, // x-coordinate of upper-left corner
            int nTopRect, // y-coordinate of upper-left corner
            int nRightRect, // x-coordinate of lower-right corner
            int nBottomRect, // y-coordinate of lower-right corner
            int nWidthEllipse, // width of ellipse
            int nHeightEllipse // height of ellipse
            ); 

        /// <summary>
        /// Uses a corner ellipse of 20 by 20 pixels.
        /// </summary>
        public static void MakeFormBordersRounded(Form f)
        {
            FormsUtils.MakeFormBordersRounded(f, 20);
        }

        /// <summary>
        /// The region is taken from the form's current outer Width and Height, so a later resize
        /// keeps the old shape until this is called again. roundSize is both ellipse width and
        /// height: 20 gives corners with a radius of about 10 pixels.
        /// </summary>
        public static void MakeFormBordersRounded(Form f, int roundSize)
        {
            f.Region = Region.FromHrgn(CreateRoundRectRgn(0, 0, f.Width, f.Height, roundSize, roundSize));
        }
    }
}
