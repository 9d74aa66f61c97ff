using SysControl.Controller;
using SysControl.Model;

namespace SysControl.Service
{
    public class ProdutoService
    {
        private readonly ProdutoController _produtoController = new ProdutoController();

        public void Incluir(ProdutoModel produto)
        {
            _produtoController.Incluir(produto);
        }
    }
}
