using System;
using System.Collections.Generic;
using System.Linq;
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

        public ProdutoModel Get(string codigo)
        {
            return _produtoController.Get(codigo);
        }

        /// <summary>
        /// Read to the end here, so the connection is closed before the caller uses the list.
        /// </summary>
        public List<ProdutoModel> AutoCompleteDescricao()
        {
            return _produtoController.AutoCompleteDescricao().ToList();
        }

        /// <summary>
        /// Saving with Quantidade 0 leaves the product inactive, as the tests read back.
        /// </summary>
        public void Editar(ProdutoModel produto)
        {
            _produtoController.Editar(produto);
        }

        /// <summary>
        /// Shows a "Sucesso!" dialog when done, which callers outside a form must close.
        /// </summary>
        public void Excluir(Guid produtoId)
        {
            _produtoController.Excluir(produtoId);
        }
    }
}
