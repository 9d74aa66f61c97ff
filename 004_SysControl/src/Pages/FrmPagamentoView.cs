using System;

namespace SysControl.Pages
{
    public class FrmPagamentoView : FrmBase
    {
        public FrmPagamentoView(Guid origemId)
        {
        }
    }
}
