/*
 * Stores, changes, undoes and reads sales in MySQL, and finds clients with unpaid installments.
 * Every method gets its connection from the shared _connection field and calls Desonectar in a
 * finally block. Incluir and ExluirParaDevolucao run all their statements in one transaction. When
 * one of their statements fails, they roll back and return null or Guid.Empty instead of throwing.
 * The IEnumerable methods are lazy iterators, so nothing is queried until the caller starts to
 * enumerate, and the connection stays open until enumeration ends.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;
using SysControl.Shared.DataBase;
using SysControl.Shared.Extensions;
using SysControl.Venda.Model;
using System.Linq;
using SysControl.Cliente.Model;
using SysControl.Shared.Enums;

namespace SysControl.Venda.Controllers
{
    public class VendaController
    {
        /// <summary>
        /// A single Connection instance is shared by every method on this controller.
        /// </summary>
        readonly Connection _connection = new Connection();
        /// <summary>
        /// Inserts the sale row first. Then, for each product, it reads the stock, writes the
        /// lowered stock and inserts the produtovenda line. Last it inserts each installment, and
        /// one commit at the end covers all of it. If any statement throws, the whole sale is
        /// rolled back and null is returned, so callers must check for null rather than catch.
        /// </summary>
        public VendaModel Incluir(VendaModel venda)
        {
            MySqlCommand cmd = new MySqlCommand();
            MySqlConnection conn = _connection.Conectar();
            // Conectar and BeginTransaction run before the try, so a failure here reaches the
            // caller as the raw exception instead of a null return.
            MySqlTransaction transacao = conn.BeginTransaction();
            try
            {
                cmd.Connection = conn;
                cmd.Transaction = transacao;
                cmd.CommandText = "INSERT INTO venda (Id, ClienteId, DataVenda, ValorVenda, TotalPagar, Status, FormaPagamento)" +
                                       " VALUES (@vId, @ClienteId, @DataVenda, @ValorVenda, @TotalPagar, @Status, @FormaPagamento)";
                cmd.Parameters.AddWithValue("vId", venda.Id);
                cmd.Parameters.AddWithValue("ClienteId", venda.ClienteId);
                cmd.Parameters.AddWithValue("DataVenda", venda.DataVenda);
                cmd.Parameters.AddWithValue("ValorVenda", venda.ValorVenda);
                cmd.Parameters.AddWithValue("TotalPagar", venda.TotalPagar);
                cmd.Parameters.AddWithValue("Status", venda.Status);
                cmd.Parameters.AddWithValue("FormaPagamento", venda.FormaPagamento);
                cmd.ExecuteNonQuery();

                foreach (var produtoVenda in venda.Produtos)
                {
                    // On the first pass the sale's parameters are still on the command, and on
                    // later passes the previous line's are. The SELECT and UPDATE use only @prodId
                    // and @prodQtd.
                    cmd.Parameters.AddWithValue("prodId", produtoVenda.Id);
                    cmd.CommandText = "SELECT quantidade FROM produto WHERE id = @prodId";
                    // The cast unboxes the scalar, so it needs quantidade to come back as a 32-bit
                    // int. A product id with no produto row gives null, which makes the cast throw
                    // and rolls back the whole sale.
                    int qtd = (int)cmd.ExecuteScalar();
                    // Stock is always lowered by the sold quantity, which is what the return gives
                    // back. The new count is computed in memory from the value just read, so stock
                    // can go negative when the sold quantity exceeds it, e.g. 3 in stock and 5
                    // sold stores -2, and 0 in stock and 2 sold stores -2.
                    cmd.Parameters.AddWithValue("prodQtd", qtd - produtoVenda.Quantidade);
                    cmd.CommandText = "UPDATE produto SET quantidade = @prodQtd WHERE id = @prodId";
                    cmd.ExecuteNonQuery();
                    // Without this Clear, the next pass would add @prodId and the line parameters
                    // a second time under names that already exist on the command.
                    cmd.Parameters.Clear();

                    cmd.CommandText = "INSERT INTO produtovenda (Id, VendaId, Codigo, Descricao, Quantidade, Tamanho, PrecoVenda)" +
                                                    " VALUES(@Id, @VendaId, @Codigo, @Descricao, @Quantidade, @Tamanho, @PrecoVenda)";
                    // The line's Id is the product's Id. ExluirParaDevolucao later matches
                    // produtovenda rows back to produto through pv.Id = p.Id.
                    cmd.Parameters.AddWithValue("Id", produtoVenda.Id);
                    cmd.Parameters.AddWithValue("VendaId", venda.Id);
                    cmd.Parameters.AddWithValue("Codigo", produtoVenda.Codigo);
                    cmd.Parameters.AddWithValue("Descricao", produtoVenda.Descricao);
                    cmd.Parameters.AddWithValue("Quantidade", produtoVenda.Quantidade);                
                    cmd.Parameters.AddWithValue("Tamanho", produtoVenda.Tamanho);
                    cmd.Parameters.AddWithValue("PrecoVenda", produtoVenda.PrecoVenda);
                    cmd.ExecuteNonQuery();
                }

                if (venda.Parcelas.Any())
                {
                    foreach (var parcela in venda.Parcelas)
                    {
                        // Each installment re-adds the same parameter names, so the previous row's
                        // values and the last product line's parameters are cleared first.
                        cmd.Parameters.Clear();
                        cmd.CommandText = "INSERT INTO parcela (Id, VendaId, ValorParcela, TotalPagar, DataVencimento, Status)" +
                                                   " VALUES (@pId, @VendaId, @ValorParcela, @TotalPagar, @DataVencimento, @Status)";
                        cmd.Parameters.AddWithValue("pId", parcela.Id);
                        cmd.Parameters.AddWithValue("VendaId", venda.Id);
                        cmd.Parameters.AddWithValue("ValorParcela", parcela.ValorParcela);
                        cmd.Parameters.AddWithValue("TotalPagar", parcela.TotalPagar);
                        cmd.Parameters.AddWithValue("DataVencimento", parcela.DataVencimento);
                        cmd.Parameters.AddWithValue("Status", parcela.Status);
                        cmd.ExecuteNonQuery();
                    }
                }
                transacao.Commit();
                // Returns the same instance that was passed in, unchanged.
                return venda;
            }
            catch
            {
                // The exception from the failed statement is dropped here. Only an error from
                // Rollback itself reaches the caller, with its message passed through
                // HandleMessage.
                try
                {
                    transacao.Rollback();
                    return null;
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.HandleMessage());
                }
            }
            finally
            {
                _connection.Desonectar();
            }
        }
        /// <summary>
        /// Updates only the totals, status and payment method of the sale with venda.Id, with no
        /// transaction. ClienteId, DataVenda, products and installments stay as stored. Returns the
        /// same instance when at least one row was affected, and null otherwise, for example when
        /// the Id is not in the table. Errors are rethrown with their message passed through
        /// HandleMessage.
        /// </summary>
        public VendaModel Editar(VendaModel venda)
        {
            var cmd = new MySqlCommand();
            try
            {
                cmd.Connection = _connection.Conectar();
                cmd.CommandText = "UPDATE venda SET ValorVenda = @ValorVenda," +
                                                     "TotalPagar = @TotalPagar," +
                                                     "Status = @Status," +
                                                     "FormaPagamento = @FormaPagamento" +
                                  " WHERE Id = @vId";

                cmd.Parameters.AddWithValue("vId", venda.Id);
                cmd.Parameters.AddWithValue("ValorVenda", venda.ValorVenda);
                cmd.Parameters.AddWithValue("TotalPagar", venda.TotalPagar);
                cmd.Parameters.AddWithValue("Status", venda.Status);
                cmd.Parameters.AddWithValue("FormaPagamento", venda.FormaPagamento);

                if (cmd.ExecuteNonQuery() > 0)
                {
                    return venda;
                }

                return null;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.HandleMessage());
            }
            finally
            {
                _connection.Desonectar();
            }
        }
        /// <summary>
        /// Undoes a sale in one transaction. It removes its payments, the sale row, its product
        /// lines and its installments, and adds the sold quantities back to stock. Returns vendaId
        /// on commit and Guid.Empty after a rollback. An unknown vendaId still commits and returns
        /// vendaId, because every statement simply touches no rows.
        /// </summary>
        public Guid ExluirParaDevolucao(Guid vendaId)
        {
            MySqlCommand cmd = new MySqlCommand();
            MySqlConnection conn = _connection.Conectar();
            MySqlTransaction transacao = conn.BeginTransaction();
            try
            {
                cmd.Connection = conn;
                cmd.Transaction = transacao;

                // Payments are matched when OrigemId points at the sale itself or at one of its
                // installments. This must run while the parcela rows still exist, or installment
                // payments would be left behind.
                cmd.CommandText = "DELETE FROM pagamento WHERE OrigemId = @vId" +
                                                             " OR OrigemId in (SELECT Id FROM parcela WHERE VendaId = @vId)";
                cmd.Parameters.AddWithValue("vId", vendaId);
                cmd.ExecuteNonQuery();

                cmd.Parameters.Clear();
                // The later statements key on VendaId in produtovenda and parcela, not on the
                // venda row, so removing it this early does not change what they find.
                cmd.CommandText = "DELETE FROM venda WHERE Id = @vId";
                cmd.Parameters.AddWithValue("vId", vendaId);
                cmd.ExecuteNonQuery();

                cmd.Parameters.Clear();
                // This must run before the produtovenda rows are deleted, since the products and
                // the quantities to give back come from them; other products are left alone.
                cmd.CommandText = "UPDATE produto p SET p.Quantidade = (p.Quantidade + IFNULL((SELECT pv.Quantidade FROM produtovenda pv WHERE pv.VendaId = @vId AND pv.Id = p.Id), 0))," +
                                                         "p.DataSaida = null" +
                                  " WHERE p.Id IN (SELECT pv.Id FROM produtovenda pv WHERE pv.VendaId = @vId)";
                // For example, a product with 4 in stock and a returned line of 3 ends with 7, and
                // its DataSaida becomes null.
                cmd.Parameters.AddWithValue("vId", vendaId);
                cmd.ExecuteNonQuery();

                cmd.Parameters.Clear();
                cmd.CommandText = "DELETE FROM produtovenda WHERE VendaId = @vId ";
                cmd.Parameters.AddWithValue("vId", vendaId);
                cmd.ExecuteNonQuery();


                cmd.Parameters.Clear();
                // Installments go last. After the commit, none of the tables touched here hold
                // rows for this sale.
                cmd.CommandText = "DELETE FROM parcela WHERE VendaId = @vId";
                cmd.Parameters.AddWithValue("vId", vendaId);
                cmd.ExecuteNonQuery();


                transacao.Commit();
                return vendaId;
            }
            catch
            {
                try
                {
                    transacao.Rollback();
                    return Guid.Empty;
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.HandleMessage());
                }
            }
            finally
            {
                _connection.Desonectar();
            }
        }
        /// <summary>
        /// Reads one sale header by Id. Produtos and Parcelas stay as the model's empty lists.
        /// Returns null when no row matches. If several rows came back, the last one read would be
        /// returned. Status and FormaPagamento are cast from the stored ints without checking that
        /// they are defined enum values.
        /// </summary>
        public VendaModel Get(Guid vendaId)
        {
            var cmd = new MySqlCommand();
            try
            {
                cmd.Connection = _connection.Conectar();
                cmd.CommandText = @"SELECT Id,
                                            ClienteId,
                                            DataVenda,
                                            ValorVenda,
                                            TotalPagar,
                                            Status,
                                            FormaPagamento
                                     FROM venda WHERE Id = @vId";
                cmd.Parameters.AddWithValue("vId", vendaId);
                MySqlDataReader reader = cmd.ExecuteReader();
                VendaModel vendaModel = null;
                while (reader.Read())
                {
                    vendaModel = new VendaModel
                    {
                        Id = reader.GetGuid("Id"),
                        ClienteId = reader.GetGuid("ClienteId"),
                        DataVenda = reader.GetDateTime("DataVenda"),
                        ValorVenda = reader.GetDecimal("ValorVenda"),
                        TotalPagar = reader.GetDecimal("TotalPagar"),
                        Status = (StatusDaVenda)reader.GetInt32("Status"),
                        FormaPagamento = (FormaDePagamento)reader.GetInt32("FormaPagamento")                      
                    };
                }
                reader.Close();
                return vendaModel;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.HandleMessage());
            }
            finally
            {
                _connection.Desonectar();
            }
        }
        /// <summary>
        /// Yields every sale of one client, built row by row as the reader advances, without
        /// products or installments. No connection is opened until the first MoveNext. Errors while
        /// connecting or executing are rethrown through HandleMessage.
        /// </summary>
        public IEnumerable<VendaModel> GetComprasCliente(Guid clienteId)
        {
            var cmd = new MySqlCommand();
            MySqlDataReader reader;
            try
            {
                cmd.Connection = _connection.Conectar();
                cmd.CommandText = @"SELECT Id,
                                            ClienteId,
                                            DataVenda,
                                            ValorVenda,
                                            TotalPagar,
                                            Status,
                                            FormaPagamento
                                     FROM venda WHERE clienteId = @clienteId";
                cmd.Parameters.AddWithValue("clienteId", clienteId);
                reader = cmd.ExecuteReader();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.HandleMessage());
            }

            // The finally also runs when the caller stops early or a read throws, so the reader
            // and connection are always closed.
            if (reader != null)
            {
                try
                {
                    while (reader.Read())
                    {
                        yield return new VendaModel
                        {
                            Id = reader.GetGuid("Id"),
                            ClienteId = reader.GetGuid("ClienteId"),
                            DataVenda = reader.GetDateTime("DataVenda"),
                            ValorVenda = reader.GetDecimal("ValorVenda"),
                            TotalPagar = reader.GetDecimal("TotalPagar"),
                            Status = (StatusDaVenda)reader.GetInt32("Status"),
                            FormaPagamento = (FormaDePagamento)reader.GetInt32("FormaPagamento")
                        };
                    }
                }
                finally
                {
                    reader.Close();
                    _connection.Desonectar();
                }
            }
        }
        /// <summary>
        /// Yields each client with at least one installment that still has TotalPagar above zero
        /// and a due date between the two bounds, inclusive. The nested IN subqueries return each
        /// such client once, however many of their installments match.
        /// </summary>
        public IEnumerable<ClienteModel> GetDevedores(DateTime dataInicial, DateTime dataFinal)
        {
            var cmd = new MySqlCommand();
            MySqlDataReader reader;
            try
            {
                cmd.Connection = _connection.Conectar();
                cmd.CommandText = @"SELECT * FROM cliente 
                                     WHERE Id in (SELECT v.ClienteId FROM venda v WHERE v.Id in (SELECT p.VendaId FROM parcela p 
                                                                                                  WHERE p.TotalPagar > 0.000
                                                                                                    AND p.DataVencimento >= @dataInicial
                                                                                                    AND p.DataVencimento <= @dataFinal))";

                // Only the date parts are sent, so both bounds become midnight. A dataFinal of
                // 18:00 on some day becomes 00:00 of that day, and a due date stored at 00:00 on
                // that day is still included.
                cmd.Parameters.AddWithValue("@dataInicial", dataInicial.Date);
                cmd.Parameters.AddWithValue("@dataFinal", dataFinal.Date);
                reader = cmd.ExecuteReader();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.HandleMessage());
            }

            if (reader != null)
            {
                // Read errors inside the loop are not wrapped by HandleMessage; the finally closes
                // the reader and connection on them and when the caller stops early.
                try
                {
                    while (reader.Read())
                    {
                        yield return new ClienteModel
                        {
                            Id = reader.GetGuid("Id"),
                            Nome = reader.GetString("Nome"),
                            Apelido = reader.GetString("Apelido"),
                            Cpf = reader.GetString("Cpf"),
                            Celular = reader.GetString("Celular"),
                            Telefone = reader.GetString("Telefone"),
                            Observacao = reader.GetString("Observacao"),
                            IsAtivo = reader.GetBoolean("IsAtivo")
                        };
                    }
                }
                finally
                {
                    reader.Close();
                    _connection.Desonectar();
                }
            }
        }
    }
}
