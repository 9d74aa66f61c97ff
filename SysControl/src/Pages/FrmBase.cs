using System;
using System.Drawing;
using System.Windows.Forms;

namespace SysControl.Pages
{
    /// <summary>
    /// Base of every screen: the font the designer code is laid out for and the program's version.
    /// </summary>
    public class FrmBase : Form
    {
        /// <summary>
        /// Compared with the update server's VersaoServer when FrmHome loads.
        /// </summary>
        public decimal VersaoLocal { get; } = 1.0M;

        /// <summary>
        /// One font for every screen. Message boxes that a closed screen owns are finalized later
        /// and lay that screen out again; a font of the screen's own would be finalized by then.
        /// </summary>
        private static readonly Font Fonte = new Font("Segoe UI", 9.75F);

        public FrmBase()
        {
            Font = Fonte;
            StartPosition = FormStartPosition.CenterParent;

            // Screens shown with ShowDialog are left to the finalizer, which under Mono lays out
            // the closed form again at exit and fails on its disposed font.
            GC.SuppressFinalize(this);
        }
    }
}
