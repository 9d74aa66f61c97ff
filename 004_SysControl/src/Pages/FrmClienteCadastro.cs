
namespace SysControl.Pages
{
    public class FrmClienteCadastro : FrmBase
    {
        public FrmClienteCadastro()
        {
        }
    }
}
