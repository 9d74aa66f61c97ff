/*
 * Customer record holding contact details and an optional nested address. A new instance gets a
 * fresh random Id, so code that loads a stored customer must overwrite it.
 */
using SysControl.Utils;
using System;

namespace SysControl.Model
{
    public class ClienteModel
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Nome { get; set; }
        public string Apelido { get; set; }
        public string Cpf { get; set; }
        public string Celular { get; set; }
        public string Telefone { get; set; }
        public EnderecoModel Endereco { get; set; }
        public string Observacao { get; set; }
        public bool IsAtivo { get; set; }
    }
}
