using System.Collections.Generic;
using SysControl.Model;

namespace SysControl.Pages
{
    public class FrmAlterarValorParcela : FrmBase
    {
        public FrmAlterarValorParcela(FrmClienteVendaDetalhes frm, List<ParcelaModel> parcelas)
        {
        }
    }
}
