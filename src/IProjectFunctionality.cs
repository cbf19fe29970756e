using System.Windows.Forms;

namespace mat_290_framework
{
    /// <summary>
    /// One screen of the main window: it draws itself and takes the mouse; a handler returns true
    /// when the screen must be repainted.
    /// </summary>
    interface IProjectFunctionality
    {
        void DrawScreen(PaintEventArgs e);
        bool MouseDown(object sender, MouseEventArgs e);
        bool MouseMove(object sender, MouseEventArgs e);
        void Clear();
    }
}
