/*
 * Holds one shared, mutable loading percentage that starts at zero.
 */
using System.Windows.Forms;
using SysControl.Controller;


namespace SysControl.Utils
{
    public static class LoadingControl
    {
        public static int LoadingPorcent = 0;

    }
}
