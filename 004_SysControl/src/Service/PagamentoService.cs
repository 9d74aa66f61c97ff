using SysControl.Controller;
using SysControl.Model;

namespace SysControl.Service
{
    public class PagamentoService
    {
        private readonly PagamentoController _pagamentoController = new PagamentoController();

        public bool Incluir(PagamentoModel pagamento)
        {
            return _pagamentoController.Incluir(pagamento);
        }
    }
}
