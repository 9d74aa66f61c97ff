/*
 * Reads the product lines of one sale from the produtovenda table and returns them as a lazily
 * enumerated sequence of ProdutoVendaModel. Nothing touches the database until the caller starts
 * enumerating. The connection opens at that point and closes when enumeration ends. A query
 * failure is shown in a message box and gives an empty sequence instead of an exception.
 */
using MySql.Data.MySqlClient;
using SysControl.DbConnection;
using SysControl.Model;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SysControl.Controller
{
    public class ProdutoVendaController
    {
        /// <summary>
        /// Opened by Conectar when enumeration starts and closed by Desonectar in the finally
        /// block.
        /// </summary>
        private readonly Connection _connection = new Connection();

        /// <summary>
        /// Deferred iterator. PrecoDesconto is not selected, so it stays 0 and Total uses
        /// PrecoVenda.
        /// </summary>
        public IEnumerable<ProdutoVendaModel> GetByVendaId(Guid vendaId)
        {
            MySqlCommand cmd = new MySqlCommand();
            MySqlDataReader reader = null;

            try
            {
                cmd.Connection = _connection.Conectar();
                cmd.CommandText = @"SELECT Id,
                                            VendaId,
                                            Codigo,
                                            Descricao,
                                            Quantidade,
                                            Tamanho,
                                            PrecoVenda
                                     FROM produtovenda WHERE VendaId = @vendaId";
                // The Guid is bound as its string text.
                cmd.Parameters.AddWithValue("@vendaId", vendaId.ToString());
                reader = cmd.ExecuteReader();
            }
            catch (Exception ex)
            {
                // After this message the reader stays null, so the loop below yields no rows.
                MessageBox.Show($"Não foi possível obter produtos desta venda\n\nException: {ex.Message}\n\nInnerException: {ex.InnerException}", "Erro!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            try
            {
                // The null check covers a failed query; Read then moves one row per item the
                // caller pulls.
                while (reader != null && reader.Read())
                {
                    yield return new ProdutoVendaModel()
                    {
                        Id = reader.GetGuid("Id"),
                        VendaId = reader.GetGuid("VendaId"),
                        Codigo = reader.GetString("Codigo"),
                        Descricao = reader.GetString("Descricao"),
                        Quantidade = reader.GetInt32("Quantidade"),
                        Tamanho = reader.GetString("Tamanho"),
                        PrecoVenda = reader.GetDecimal("PrecoVenda")
                    };
                }
            }
            finally
            {
                // Runs when the rows run out, when the caller stops early and disposes the
                // enumerator, or when a read throws.
                reader?.Close();
                _connection.Desonectar();
            }
        }
    }
}
