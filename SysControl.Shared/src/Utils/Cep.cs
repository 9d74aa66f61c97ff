/*
 * Looks up address fields for a CEP through a web service whose URL comes from the CepUrl app
 * setting, copying the JSON reply into an EnderecoModel.
 */
using System;
using System.Configuration;
using System.Net;
using SysControl.Shared.Extensions;
using SysControl.Shared.Model;
using Newtonsoft.Json;

namespace SysControl.Shared.Utils
{
    public static class Cep
    {
        public static EnderecoModel Buscar(string cep)
        {
            // Runs outside the try, so a null cep throws unwrapped.
            cep = cep.Replace("-", "");
            try
            {
                EnderecoModel endereco = new EnderecoModel();

                using (var request = new WebClient())
                {
                    var response = request.DownloadString(ConfigurationManager.AppSettings["CepUrl"] + "?cep=" + cep + "&formato=json");
                    var resultado = JsonConvert.DeserializeObject<EnderecoRequest>(response);

                    // Only a Resultado of 1 copies fields; otherwise an empty EnderecoModel with
                    // just its new Id is returned.
                    if (resultado.Resultado == 1)
                    {
                        endereco.Uf = resultado.Uf;
                        endereco.Cidade = resultado.Cidade;
                        endereco.Bairro = resultado.Bairro;
                        endereco.Logradouro = resultado.Logradouro;
                    }
                }

                return endereco;
            }
            catch (Exception e)
            {
                // Network and JSON failures come back as a plain Exception with the HandleMessage
                // text.
                throw new Exception(e.HandleMessage());
            }
        }

        /// <summary>
        /// Json.NET matches these property names to the reply's keys without regard to case.
        /// </summary>
        private class EnderecoRequest
        {
            public int Resultado { get; set; }
            public string Resultado_txt { get; set; }
            public string Uf { get; set; }
            public string Cidade { get; set; }
            public string Bairro { get; set; }
            public string Tipo_logradouro { get; set; }
            public string Logradouro { get; set; }
        }
    }
}
