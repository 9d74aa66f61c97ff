using System;
using SysControl.Cliente.Controllers;
using SysControl.Shared.Model;

namespace SysControl.Service
{
    public class EnderecoService
    {
        private readonly EnderecoController _enderecoController = new EnderecoController();

        /// <summary>
        /// Returns the stored address, whose Id the customer then points at, so insert it before
        /// the customer.
        /// </summary>
        public EnderecoModel Incluir(EnderecoModel endereco)
        {
            return _enderecoController.Incluir(endereco);
        }

        public EnderecoModel Alterar(EnderecoModel endereco)
        {
            return _enderecoController.Alterar(endereco);
        }

        public Guid Excluir(Guid enderecoId)
        {
            return _enderecoController.Excluir(enderecoId);
        }

        public EnderecoModel Get(Guid enderecoId)
        {
            return _enderecoController.Get(enderecoId);
        }
    }
}
