/*
 * Address record for a customer. Like the other models, each new instance starts with a freshly
 * generated Id.
 */
using System;

namespace SysControl.Model
{
    public class EnderecoModel
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Cep { get; set; }
        public string Logradouro { get; set; }
        public string Numero { get; set; }
        public string Bairro { get; set; }
        public string Cidade { get; set; }
        public string Uf { get; set; }
    }
}
