/*
 * Adds a separator and two command items at positions 5 to 7 of a window's system menu, with a
 * grayscale copy of the icon on the last item. Installing the items with AppendMenuGroup does not
 * handle them on its own. The owning form must pass its WM_SYSCOMMAND messages to WndProcContext,
 * which matches the custom command IDs and runs the certificate installer or the about dialog.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace LanneVex
{
    class CustomCtxMenu
    {
        const Int32 WM_SYSCOMMAND = 0x112;

        const Int32 MF_BYPOSITION = 0x400;
        const Int32 MF_SEPARATOR = 0x800;

        /// <summary>
        /// Application-defined IDs, which must stay below 0xF000 so they do not collide with the
        /// system's own command IDs.
        /// </summary>
        const Int32 CUSTOM_MENU_UPDATE = 0x1000;
        const Int32 CUSTOM_MENU_ABOUT = 0x1001;

        [DllImport("user32.dll")]
        static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        static extern bool InsertMenu(IntPtr hMenu, UInt32 wPosition, UInt32 wFlags, UInt32 wIDNewItem, string lpNewItem);

        [DllImport("user32.dll")]
        static extern bool SetMenuItemBitmaps(IntPtr hMenu, UInt32 uPosition, UInt32 uFlags, IntPtr hBitmapUnchecked, IntPtr hBitmapChecked);

        /// <summary>
        /// Scales the icon to a size-by-size bitmap. The caller owns the returned bitmap and must
        /// dispose it.
        /// </summary>
        private static Bitmap GetBitmap(Icon icon, int size = 16, bool grayScale = true)
        {
            Bitmap bmp = new Bitmap(size, size);

            using (Graphics g = Graphics.FromImage(bmp))
            {
                Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);

                using (Bitmap img = icon.ToBitmap())
                {
                    if (grayScale)
                    {
                        using (ImageAttributes ia = new ImageAttributes())
                        {
                            // Each output colour channel becomes 0.3R + 0.59G + 0.11B, and alpha
                            // is kept. For example, pure red (255,0,0) becomes gray (76,76,76).
                            ia.SetColorMatrix(new ColorMatrix(
                               new float[][]
                               {
                                    new float[]{0.3f,0.3f,0.3f,0,0},
                                    new float[]{0.59f,0.59f,0.59f,0,0},
                                    new float[]{0.11f,0.11f,0.11f,0,0},
                                    new float[]{0,0,0,1,0},
                                    new float[]{0,0,0,0,1}
                               }));

                            g.DrawImage(img, rect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, ia);
                        }
                    }
                    else
                    {
                        g.DrawImage(img, rect);
                    }
                }
            }

            return bmp;
        }

        public static void AppendMenuGroup(IntPtr handle, Icon icon)
        {
            IntPtr m = GetSystemMenu(handle, false);
            // The && chain stops at the first failed insert, and the bitmap is set only when all
            // three inserts succeed.
            if (
                InsertMenu(m, 5, MF_BYPOSITION | MF_SEPARATOR, 0, string.Empty) &&
                InsertMenu(m, 6, MF_BYPOSITION, CUSTOM_MENU_UPDATE, "Install Intermediate Certificates") &&
                InsertMenu(m, 7, MF_BYPOSITION, CUSTOM_MENU_ABOUT, string.Format("About {0}", "DormeNix Manager"))
               )
            {
                using (Bitmap bmp = GetBitmap(icon, 16, true))
                {
                    // Creates a separate GDI bitmap handle with black behind transparent pixels.
                    // The handle stays valid after the using block disposes bmp, which the menu
                    // relies on.
                    IntPtr hb = bmp.GetHbitmap(Color.Black);
                    // The same handle is passed for both the checked and unchecked states, so the
                    // image never changes.
                    SetMenuItemBitmaps(m, 7, MF_BYPOSITION, hb, hb);
                }
            }
        }

        public static void WndProcContext(Message msg)
        {
            if (msg.Msg == WM_SYSCOMMAND)
            {
                Int32 commandId = msg.WParam.ToInt32();
                switch (commandId)
                {
                    case CUSTOM_MENU_UPDATE:
                        // The message is shown only on a true result. A false result produces no
                        // message here.
                        if (CertInstaller.FixIntermediateCertsIfNotInstalled())
                        {
                            Utils.Inform("This computer has the latest certificates installed.");
                        }

                        break;

                    case CUSTOM_MENU_ABOUT:
                        // Modal, so the window procedure blocks until the dialog closes. The using
                        // block then disposes the form.
                        using (AboutForm about = new AboutForm())
                        {
                            about.ShowDialog();
                        }
                        break;
                }
            }
        }

        public static Bitmap GetGrayscaleBitmap(Icon icon, int size)
        {
            return GetBitmap(icon, size, true);
        }
    }
}
