/*
 * Drives a real MAT290 window from tests: it reads private fields by name, clicks menu items,
 * calls the form's protected paint, mouse and key handlers directly, and paints into a bitmap
 * whose pixels are then checked by colour. Open must come first, since it shows the window and
 * picks the screen the other helpers act on.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace mat_290_framework
{
    /// <summary>
    /// Drives MAT290 as a user does: menu items, the controls in the menu, the mouse and a paint
    /// into a bitmap.
    /// </summary>
    static class Window
    {
        internal static object Field(object o, string name)
        {
            // An unknown name makes GetField return null, and the GetValue call then throws.
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        static void Call(object o, string method, params object[] arguments)
        {
            // The method is looked up on Control, where the protected handler is declared; Invoke
            // still dispatches to the override, such as MAT290's OnMouseDown.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, arguments);
        }

        internal static ToolStripMenuItem Item(MAT290 window, string menu, string item = null)
        {
            // Single throws unless exactly one top-level menu item has this text; the labels and
            // hosted controls are skipped by OfType.
            ToolStripMenuItem top = window.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == menu);
            // Without an item name the top-level menu itself is returned.
            return item == null ? top : top.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == item);
        }

        internal static void Menu(MAT290 window, string menu, string item = null)
        {
            Item(window, menu, item).PerformClick();
        }

        /// <summary>
        /// Shown, so that the window's Refresh paints at once as it does for a user.
        /// </summary>
        internal static MAT290 Open(string project)
        {
            MAT290 window = new MAT290();
            window.Show();
            // The constructor has already opened a screen; this then opens the one named, such as
            // "Project3".
            Menu(window, "Project", project);
            return window;
        }

        internal static void Set(MAT290 window, string control, decimal value)
        {
            ((NumericUpDown)Field(window, control)).Value = value;
        }

        internal static void TypeKnots(MAT290 window, string text)
        {
            // Setting the text alone applies nothing; the Enter key raised next runs the window's
            // KeyDown handler, which reads it.
            TextBox knots = (TextBox)Field(window, "knots");
            knots.Text = text;
            Call(knots, "OnKeyDown", new KeyEventArgs(Keys.Enter));
        }

        internal static void Down(MAT290 window, MouseButtons button, float x, float y)
        {
            // One click, coordinates truncated to whole pixels.
            Call(window, "OnMouseDown", new MouseEventArgs(button, 1, (int)x, (int)y, 0));
        }

        /// <summary>
        /// Left clicks at x0, y0, x1, y1, ...
        /// </summary>
        internal static void Add(MAT290 window, params int[] xy)
        {
            // The values are pairs, so Add(w, 100, 200, 300, 400) clicks at (100, 200) and then at
            // (300, 400).
            for (int i = 0; i < xy.Length; i += 2)
                Down(window, MouseButtons.Left, xy[i], xy[i + 1]);
        }

        internal static void Move(MAT290 window, MouseButtons button, float x, float y)
        {
            // The button is passed through so that a drag can be made with Left held.
            Call(window, "OnMouseMove", new MouseEventArgs(button, 0, (int)x, (int)y, 0));
        }

        internal static Bitmap Paint(MAT290 window)
        {
            Bitmap bitmap = new Bitmap(window.ClientSize.Width, window.ClientSize.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                // The whole client rectangle is passed, though MAT290's OnPaint hands the screen
                // the area below the menu instead.
                Call(window, "OnPaint", new PaintEventArgs(g, window.ClientRectangle));
            }
            return bitmap;
        }

        /// <summary>
        /// Whether any pixel within r of (x, y) matches.
        /// </summary>
        internal static bool Near(Bitmap bitmap, float x, float y, int r, Func<Color, bool> match)
        {
            // Scans a square of side 2r + 1, 25 pixels for r = 2; GetPixel throws outside the
            // bitmap, so (x, y) must lie at least r inside it.
            for (int i = (int)x - r; i <= (int)x + r; i++)
                for (int j = (int)y - r; j <= (int)y + r; j++)
                    if (match(bitmap.GetPixel(i, j)))
                        return true;
            return false;
        }

        internal static bool Black(Color c) { return c.R < 60 && c.G < 60 && c.B < 60; }
        /// <summary>
        /// A pure red (255, 0, 0) matches Red but not Black.
        /// </summary>
        internal static bool Red(Color c) { return c.R > 200 && c.G < 60 && c.B < 60; }
    }
}
