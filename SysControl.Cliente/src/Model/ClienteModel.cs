/*
 * Holds one customer for ClienteController; each new instance gets a fresh Guid Id, which Incluir
 * stores as the row key, while the address appears both as EnderecoId and as Endereco.
 */
using SysControl.Shared.Model;
using System;

namespace SysControl.Cliente.Model
{
    public class ClienteModel
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Nome { get; set; }
        public string Apelido { get; set; }
        public string Cpf { get; set; }
        public string Celular { get; set; }
        public string Telefone { get; set; }
        public Guid EnderecoId { get; set; }
        public EnderecoModel Endereco { get; set; }
        public string Observacao { get; set; }
        public bool IsAtivo { get; set; }
    }
}
