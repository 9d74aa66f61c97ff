using System;
using System.Collections.Generic;
using SysControl.Cliente.Controllers;
using SysControl.Cliente.Model;

namespace SysControl.Service
{
    /// <summary>
    /// Forwards each call to its own ClienteController, created along with this service.
    /// </summary>
    public class ClienteService
    {
        private readonly ClienteController _clienteController = new ClienteController();

        public ClienteModel Incluir(ClienteModel cliente)
        {
            return _clienteController.Incluir(cliente);
        }

        public ClienteModel Alterar(ClienteModel cliente)
        {
            return _clienteController.Alterar(cliente);
        }

        public Guid Excluir(Guid clienteId)
        {
            return _clienteController.Excluir(clienteId);
        }

        /// <summary>
        /// Returns null for an id that no longer exists, as the tests check after Excluir.
        /// </summary>
        public ClienteModel Get(Guid clienteId)
        {
            return _clienteController.Get(clienteId);
        }

        public List<ClienteModel> GetByNome(string nome)
        {
            return _clienteController.GetByNome(nome);
        }
    }
}
