/*
 * Address record; each instance gets a fresh Id at creation, and Cep.Buscar fills only Uf, Cidade,
 * Bairro and Logradouro.
 */
using System;

namespace SysControl.Shared.Model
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
