
namespace SysControl.Pages
{
    public class FrmClienteBuscar : FrmBase
    {
        public FrmClienteBuscar(FrmInicarVenda frmInicarVenda)
        {
        }
    }
}
