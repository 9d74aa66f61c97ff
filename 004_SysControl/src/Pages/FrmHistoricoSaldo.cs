
namespace SysControl.Pages
{
    public class FrmHistoricoSaldo : FrmBase
    {
        public FrmHistoricoSaldo()
        {
        }
    }
}
