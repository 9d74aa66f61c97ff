/*
 * Stores and reads payment rows in the MySQL pagamento table. Each public method opens a
 * connection through the shared Connection instance and closes it when done, so calls on one
 * controller must not overlap. Incluir reports failure with a message box and returns false
 * instead of throwing. Both readers are lazy iterators. When the query fails they show a message
 * box and yield nothing. They map each row to a PagamentoModel the same way.
 */
using MySql.Data.MySqlClient;
using SysControl.DbConnection;
using SysControl.Model;
using SysControl.Shared.Extensions;
using SysControl.Utils;
using SysControl.Shared.Enums;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SysControl.Controller
{
    public class PagamentoController
    {
        /// <summary>
        /// Holds only the most recent connection, and Desonectar closes whatever Conectar opened
        /// last on this instance.
        /// </summary>
        private readonly Connection _connection = new Connection();

        public bool Incluir(PagamentoModel pagamento)
        {
            MySqlCommand cmd = new MySqlCommand();

            try
            {
                cmd.Connection = _connection.Conectar();
                // Id comes from the model, which gets a new Guid on construction, so inserting the
                // same model object twice repeats the Id.
                cmd.CommandText = @"INSERT INTO pagamento (Id, OrigemId, ValorPago, DataPagamento, TipoPagamento)
                                         VALUES (@Id, @OrigemId, @ValorPago, @DataPagamento, @TipoPagamento)";

                cmd.Parameters.AddWithValue("Id", pagamento.Id);
                cmd.Parameters.AddWithValue("OrigemId", pagamento.OrigemId);
                cmd.Parameters.AddWithValue("ValorPago", pagamento.ValorPago);
                cmd.Parameters.AddWithValue("DataPagamento", pagamento.DataPagamento);
                cmd.Parameters.AddWithValue("TipoPagamento", pagamento.TipoPagamento);
                cmd.ExecuteNonQuery();

                return true;
            }
            catch (Exception ex)
            {
                // Any failure lands here, including one thrown by Conectar, and the caller sees
                // only false.
                MessageBox.Show($"Não foi possível cadastrar o pagamento!\n\nException: {ex.Message}\nInnerException: {ex.InnerException}", "Erro!", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return false;
            }
            finally
            {
                // Runs on success and on failure, so the connection is closed before the result
                // reaches the caller.
                _connection.Desonectar();
            }
        }

        /// <summary>
        /// This is an iterator, so nothing runs until it is enumerated. The reader and connection
        /// are closed when the loop ends, when the caller stops early or when a read throws.
        /// </summary>
        public IEnumerable<PagamentoModel> GetPagamentos(Guid origemId)
        {
            MySqlCommand cmd = new MySqlCommand();
            MySqlDataReader reader = null;

            // C# forbids yield return inside a try that has a catch, so the query runs in its own
            // try. If it fails, reader stays null and the loop below yields nothing.
            try
            {
                cmd.Connection = _connection.Conectar();
                // Matches payments recorded directly against the given id and payments recorded
                // against any parcela whose VendaId is that id. A sale id therefore returns the
                // sale's own payments plus those made on its installments.
                cmd.CommandText = @"SELECT * FROM pagamento WHERE OrigemId = @origemId
						                                        OR OrigemId in (SELECT p.Id FROM parcela p WHERE p.VendaId = @origemId)";
                cmd.Parameters.AddWithValue("@origemId", origemId.ToString());
                reader = cmd.ExecuteReader();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Não foi possível obter pagamentos\n\nException: {ex.Message}\n\nInnerException: {ex.InnerException}", "Erro!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            try
            {
                while (reader != null && reader.Read())
                {
                    yield return new PagamentoModel()
                    {
                        Id = reader.GetGuid("Id"),
                        OrigemId = reader.GetGuid("OrigemId"),
                        ValorPago = reader.GetDecimal("ValorPago"),
                        DataPagamento = reader.GetDateTime("DataPagamento"),
                        TipoPagamento = (TipoPagamento)reader.GetInt32("TipoPagamento")
                    };
                }
            }
            finally
            {
                reader?.Close();
                _connection.Desonectar();
            }
        }

        /// <summary>
        /// Both bounds are inclusive after widening. Because this is an iterator, the widening and
        /// the query run only when the result is enumerated. A failed query yields an empty
        /// sequence.
        /// </summary>
        public IEnumerable<PagamentoModel> HistoricoSaldo(DateTime dataInicial, DateTime dataFinal)
        {
            // Widens the range to whole months. For example, 15 Mar to 10 May becomes 1 Mar to the
            // end (23:59:59) of the day LastDay() returns for May.
            dataInicial = new DateTime(dataInicial.Year, dataInicial.Month, 1);
            dataFinal = new DateTime(dataFinal.Year, dataFinal.Month, dataFinal.LastDay(), 23, 59, 59);

            MySqlCommand cmd = new MySqlCommand();
            MySqlDataReader reader = null;

            try
            {
                cmd.Connection = _connection.Conectar();
                cmd.CommandText = @"SELECT Id, OrigemId, ValorPago, DataPagamento, TipoPagamento FROM pagamento WHERE DataPagamento >= @dataInicial
                                                                                                                   AND DataPagamento <= @dataFinal";
                cmd.Parameters.AddWithValue("@dataInicial", dataInicial);
                cmd.Parameters.AddWithValue("@dataFinal", dataFinal);
                reader = cmd.ExecuteReader();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Não foi possível obter pagamentos\n\nException: {ex.Message}\n\nInnerException: {ex.InnerException}", "Erro!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            try
            {
                while (reader != null && reader.Read())
                {
                    yield return new PagamentoModel()
                    {
                        Id = reader.GetGuid("Id"),
                        OrigemId = reader.GetGuid("OrigemId"),
                        ValorPago = reader.GetDecimal("ValorPago"),
                        DataPagamento = reader.GetDateTime("DataPagamento"),
                        TipoPagamento = (TipoPagamento)reader.GetInt32("TipoPagamento")
                    };
                }
            }
            finally
            {
                reader?.Close();
                _connection.Desonectar();
            }
        }
    }
}
