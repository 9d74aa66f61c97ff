using System;

namespace SysControl.Pages
{
    public class FrmClienteDetalhes : FrmBase
    {
        public FrmClienteDetalhes(Guid clienteId)
        {
        }

        public void GetDadosCompraCliente()
        {
        }
    }
}
