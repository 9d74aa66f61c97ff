using System;

namespace SysControl.Pages
{
    public class FrmClientePagarParcela : FrmBase
    {
        public FrmClientePagarParcela(FrmClienteVendaDetalhes frm, Guid parcelaId, Guid vendaId)
        {
        }
    }
}
