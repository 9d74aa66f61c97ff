using SysControl.Cliente.Model;

namespace SysControl.Pages
{
    public class FrmInicarVenda : FrmBase
    {
        public FrmInicarVenda()
        {
        }

        public void SelecionarCliente(ClienteModel cliente)
        {
        }
    }
}
