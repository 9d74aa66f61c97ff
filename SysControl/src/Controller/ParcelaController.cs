/*
 * Reads and updates instalment rows of the parcela table for the desktop screens, and reports
 * failures in message boxes instead of exceptions. Each method takes the connection from this
 * controller's one Connection field, runs a single parameterized command and disconnects at the
 * end. GetByVendaId keeps its reader and connection open while the caller enumerates. The
 * connection is released only when enumeration finishes or the enumerator is disposed.
 */
using MySql.Data.MySqlClient;
using SysControl.DbConnection;
using SysControl.Model;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SysControl.Controller
{
    public class ParcelaController
    {
        /// <summary>
        /// Shared by both methods of an instance; each call connects it and disconnects it again.
        /// </summary>
        private readonly Connection _connection = new Connection();

        /// <summary>
        /// Deferred iterator. On a query error it shows a message and yields nothing.
        /// </summary>
        public IEnumerable<ParcelaModel> GetByVendaId(Guid vendaId)
        {
            MySqlCommand cmd = new MySqlCommand();
            // Stays null when the query fails, which the loop guard and the null-conditional Close
            // below rely on.
            MySqlDataReader reader = null;

            try
            {
                cmd.Connection = _connection.Conectar();
                cmd.CommandText = @"SELECT Id,
                                            VendaId,
                                            ValorParcela,
                                            TotalPagar,
                                            DataVencimento,
                                            Status
                                     FROM parcela WHERE VendaId = @vendaId";
                cmd.Parameters.AddWithValue("@vendaId", vendaId.ToString());
                reader = cmd.ExecuteReader();
            }
            catch (Exception ex)
            {
                // Execution then continues into the loop's try with reader still null, so the
                // caller gets an empty sequence.
                MessageBox.Show($"Não foi possível obter as parcelas desta venda\n\nException: {ex.Message}\n\nInnerException: {ex.InnerException}", "Erro!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            try
            {
                // Rows arrive in whatever order the database returns them, since the query sets
                // none.
                while (reader != null && reader.Read())
                {
                    yield return new ParcelaModel()
                    {
                        Id = reader.GetGuid("Id"),
                        VendaId = reader.GetGuid("VendaId"),
                        ValorParcela = reader.GetDecimal("ValorParcela"),
                        TotalPagar = reader.GetDecimal("TotalPagar"),
                        DataVencimento = reader.GetDateTime("DataVencimento"),
                        Status = (Shared.Enums.StatusDaVenda)reader.GetInt32("Status"),
                    };
                }
            }
            finally
            {
                reader?.Close();
                // Also runs when the caller stops enumerating early, because disposing the
                // enumerator runs this finally.
                _connection.Desonectar();
            }
        }
        
        /// <summary>
        /// Overwrites all editable fields of one instalment by Id. Errors are shown but not
        /// reported to the caller.
        /// </summary>
        public void Editar(ParcelaModel parcela)
        {
            MySqlCommand cmd = new MySqlCommand();

            try
            {
                cmd.Connection = _connection.Conectar();
                cmd.CommandText = @"UPDATE parcela SET ValorParcela = @ValorParcela,
                                                       TotalPagar = @TotalPagar,
                                                       DataVencimento = @DataVencimento,
                                                       Status = @Status
                                    WHERE Id = @pId";
                
                cmd.Parameters.AddWithValue("pId", parcela.Id);
                cmd.Parameters.AddWithValue("ValorParcela", parcela.ValorParcela);
                cmd.Parameters.AddWithValue("TotalPagar", parcela.TotalPagar);
                cmd.Parameters.AddWithValue("DataVencimento", parcela.DataVencimento);
                cmd.Parameters.AddWithValue("Status", parcela.Status);

                // The affected-row count is discarded, so an Id with no row changes nothing and
                // shows no message.
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Não foi possível alterar parcela!\n\nException: {ex.Message}\n\nInnerException: {ex.InnerException}", "Erro!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs after the error message too, so a failed update still disconnects.
                _connection.Desonectar();
            }
        }
    }
}
