/*
 * Stores, updates, deletes and looks up rows of the MySQL produto table as ProdutoModel objects,
 * and reports each outcome to the user in a Windows Forms message box. Every method opens the
 * shared _connection, runs one parameterized command, and calls Desonectar in a finally block, so
 * all calls on one instance use a single Connection object. The single-row methods return their
 * result directly. AutoCompleteDescricao and the array overload of Get are iterators that keep the
 * connection open while the caller enumerates them. Failures are caught, shown and not rethrown,
 * so callers see null, an empty sequence or no effect at all.
 */
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using SysControl.DbConnection;
using SysControl.Model;
using System.Windows.Forms;
using SysControl.Utils;

namespace SysControl.Controller
{
    public class ProdutoController
    {
        /// <summary>
        /// Every method of this instance uses this field. Because the iterators hold it open during
        /// enumeration, calling another method on the same controller mid-enumeration also calls
        /// Conectar and Desonectar on this same object.
        /// </summary>
        readonly Connection _connection = new Connection();

        /// <summary>
        /// Inserts a new row keyed by the caller's produto.Id, since no id is generated here. It
        /// then records the code through AppConfig and shows a success message. Nothing is
        /// returned, so only the user sees whether it worked.
        /// </summary>
        public void Incluir(ProdutoModel produto)
        {
            var c = new MySqlCommand();
            try
            {
                c.Connection = _connection.Conectar();
                
                c.CommandText =
                    @"INSERT INTO produto (Id, Codigo, Descricao, Detalhamento, Quantidade, Tamanho, PrecoCusto, PrecoVenda, dataEntrada, IsAtivo)
                                         VALUES (@Id, @Codigo, @Descricao, @Detalhamento, @Quantidade, @Tamanho, @PrecoCusto, @PrecoVenda, @dataEntrada, @IsAtivo)";
                c.Parameters.AddWithValue("Id", produto.Id);
                c.Parameters.AddWithValue("Codigo", produto.Codigo);
                c.Parameters.AddWithValue("Descricao", produto.Descricao);
                c.Parameters.AddWithValue("Detalhamento", produto.Detalhamento);
                c.Parameters.AddWithValue("Quantidade", produto.Quantidade);
                c.Parameters.AddWithValue("Tamanho", produto.Tamanho);
                c.Parameters.AddWithValue("PrecoCusto", produto.PrecoCusto);
                c.Parameters.AddWithValue("PrecoVenda", produto.PrecoVenda);
                c.Parameters.AddWithValue("@dataEntrada", produto.DataEntrada);
                // A product with no stock is never stored as active. For example, Quantidade 0
                // with IsAtivo true stores false, a negative quantity also stores false, and
                // Quantidade 5 keeps whatever IsAtivo holds.
                c.Parameters.AddWithValue("IsAtivo", produto.Quantidade > 0 ? produto.IsAtivo : false);
                c.ExecuteNonQuery();

                // Reached only after ExecuteNonQuery succeeds, because any exception jumps
                // straight to the catch block, so a failed insert never updates the last-added
                // code.
                AppConfig.SetLastAddedProductCode(produto.Codigo);

                MessageBox.Show("Produto cadastrado!", "Sucesso!", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception e)
            {
                e.DebugPrintScreen();

                // The case is chosen only from the error text. Every error containing Duplicate
                // entry is reported as a repeated Codigo, whichever key actually collided. Any
                // other error shows the raw message and inner exception.
                if (e.Message.Contains("Duplicate entry"))
                {
                    MessageBox.Show($"Não foi possível cadastrar o produto.\n" +
                            $"O código '{produto.Codigo}' já está cadastrado em outro produto!", "Código duplicado",
                            MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                else
                {
                    MessageBox.Show($"Não foi possível cadastrar o produto!\n\n" +
                                    $"Exception: {e.Message}\n" +
                                    $"InnerException: {e.InnerException}",
                        "Erro!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
            finally
            {
                // Runs on success and on failure, so the connection is released even after an
                // error dialog.
                _connection.Desonectar();
            }

        }

        /// <summary>
        /// Overwrites every editable column of the row whose id equals produto.Id. Id and
        /// dataEntrada are not in the SET list, so the entry date stays as first inserted. No
        /// success message is shown and the affected-row count is ignored, so an unknown id changes
        /// nothing without any notice.
        /// </summary>
        public void Editar(ProdutoModel produto)
        {
            var c = new MySqlCommand();
            try
            {
                c.Connection = _connection.Conectar();

                c.CommandText =
                    @"UPDATE produto SET codigo = @codigo,
                                                       descricao = @descricao,
                                                       detalhamento = @detalhamento,
                                                       quantidade = @quantidade,
                                                       tamanho = @tamanho,
                                                       precoCusto = @precoCusto,
                                                       precoVenda = @precoVenda,
                                                       isAtivo = @isAtivo
                                                   WHERE id = @produtoId";
                
                c.Parameters.AddWithValue("@produtoId", produto.Id);
                c.Parameters.AddWithValue("@codigo", produto.Codigo);
                c.Parameters.AddWithValue("@descricao", produto.Descricao);
                c.Parameters.AddWithValue("@detalhamento", produto.Detalhamento);
                c.Parameters.AddWithValue("@quantidade", produto.Quantidade);
                c.Parameters.AddWithValue("@tamanho", produto.Tamanho);
                c.Parameters.AddWithValue("@precoCusto", produto.PrecoCusto);
                c.Parameters.AddWithValue("@precoVenda", produto.PrecoVenda);
                // Applies the same stock rule as Incluir, so editing a product down to zero or
                // fewer units also deactivates it.
                c.Parameters.AddWithValue("IsAtivo", produto.Quantidade > 0? produto.IsAtivo : false );
                c.ExecuteNonQuery();

            }
            catch (Exception e)
            {
                // The error is shown and swallowed, so the caller carries on as if the update had
                // happened.
                MessageBox.Show($"Não foi possível aterar as informações do produto!\n\n" +
                                $"Exception: {e.Message}\n\n" +
                                $"InnerException: {e.InnerException}",
                    "Erro!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            finally
            {
                _connection.Desonectar();
            }
        }

        /// <summary>
        /// Deletes one row by id and confirms it with a message box.
        /// </summary>
        public void Excluir(Guid produtoId)
        {
            var c = new MySqlCommand();
            try
            {
                c.Connection = _connection.Conectar();

                c.CommandText =
                @"DELETE FROM produto WHERE id = @produtoId";
                c.Parameters.AddWithValue("@produtoId", produtoId);
                // The affected-row count is not checked, so the success message appears even when
                // no row had this id.
                c.ExecuteNonQuery();
                MessageBox.Show("Produto excluído com sucesso!", "Sucesso!", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception e)
            {
                MessageBox.Show($"Não foi possível excluir este produto!\n\n" +
                                $"Exception: {e.Message}\n\n" +
                                $"InnerException: {e.InnerException}",
                    "Erro!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            finally
            {
                _connection.Desonectar();
            }
        }

        /// <summary>
        /// This is a lazy iterator. Nothing is queried until the caller enumerates it, and the
        /// connection stays open until enumeration finishes or the caller stops early.
        /// </summary>
        public IEnumerable<ProdutoModel> AutoCompleteDescricao()
        {
            var cmd = new MySqlCommand();
            MySqlDataReader reader = null;
            try
            {
                cmd.Connection = _connection.Conectar();
                
                // Reads every row and column, so the whole table is streamed. Each row becomes one
                // ProdutoModel, and DataEntrada is not filled.
                cmd.CommandText =
                @"SELECT * FROM produto";
                reader = cmd.ExecuteReader();
            }
            catch (Exception e)
            {
                MessageBox.Show("Produto AutoComplete\n\n" +
                                $"Exception: {e.Message}\n" +
                                $"InnerException: {e.InnerException}",
                        "Erro!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            // A second try is needed because C# forbids yield return inside a try block that has a
            // catch clause. If the query above failed, reader stays null, the loop is skipped and
            // the caller gets an empty sequence, yet the finally below still calls Desonectar.
            try
            {
                if (reader != null)
                    while (reader.Read())
                    {

                        // Each yield hands one row to the caller while the reader and connection
                        // stay open. The caller's loop body runs before the next Read.
                        yield return new ProdutoModel()
                        {
                            Id = reader.GetGuid("Id"),
                            Codigo = reader.GetString("Codigo"),
                            Descricao = reader.GetString("Descricao"),
                            Detalhamento = reader.GetString("Detalhamento"),
                            Quantidade = reader.GetInt32("Quantidade"),
                            Tamanho = reader.GetString("Tamanho"),
                            PrecoCusto = reader.GetDecimal("PrecoCusto"),
                            PrecoVenda = reader.GetDecimal("PrecoVenda"),
                            IsAtivo = reader.GetBoolean("IsAtivo")
                        };
                    }
            }
            finally
            {
                // Reached when the caller reads every row, stops early or a read throws.
                reader?.Close();
                _connection.Desonectar();
            }
        }

        /// <summary>
        /// Looks up one product by id. It returns null both when no row matches and when any error
        /// occurs, so the result alone cannot tell the two apart.
        /// </summary>
        public ProdutoModel Get(Guid produtoId)
        {
            var c = new MySqlCommand();
            try
            {
                c.Connection = _connection.Conectar();

                c.CommandText =
                    @"SELECT p.id,
                                           p.codigo,
                                           p.descricao,
                                           p.detalhamento,
                                           p.quantidade,
                                           p.tamanho,
                                           p.precoCusto,
                                           p.precoVenda,
                                           p.isAtivo
                                    FROM produto p
                                    WHERE p.id = @produtoId";
                c.Parameters.AddWithValue("@produtoId", produtoId);
                var reader = c.ExecuteReader();
                ProdutoModel produto = null;
                // If more than one row matches, each new row replaces the one before it, so the
                // last row read is returned.
                while (reader.Read())
                {
                     produto = new ProdutoModel()
                    {
                        Id = reader.GetGuid("Id"),
                        Codigo = reader.GetString("Codigo"),
                        Descricao = reader.GetString("Descricao"),
                        Detalhamento = reader.GetString("Detalhamento"),
                        Quantidade = reader.GetInt32("Quantidade"),
                        Tamanho = reader.GetString("Tamanho"),
                        PrecoCusto = reader.GetDecimal("PrecoCusto"),
                        PrecoVenda = reader.GetDecimal("PrecoVenda"),
                        IsAtivo = reader.GetBoolean("IsAtivo")
                    };
                }
                reader.Close();
                return produto;
            }
            catch (Exception e)
            {
                MessageBox.Show($"Não foi possível encontrar o produto!\n\n" +
                                $"Exception: {e.Message}\n\n" +
                                $"InnerException: {e.InnerException}",
                    "Erro!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return null;
            }
            finally
            {
                _connection.Desonectar();
            }
        }


        /// <summary>
        /// Works like the id lookup but matches on codigo, the value Incluir reports as duplicated.
        /// No match or an error gives null, and several matches return the last row read.
        /// </summary>
        public ProdutoModel Get(string codigo)
        {
            var c = new MySqlCommand();
            try
            {
                c.Connection = _connection.Conectar();

                c.CommandText =
                    @"SELECT p.id,
                                           p.codigo,
                                           p.descricao,
                                           p.detalhamento,
                                           p.quantidade,
                                           p.tamanho,
                                           p.precoCusto,
                                           p.precoVenda,
                                           p.isAtivo
                                    FROM produto p
                                    WHERE p.codigo = @codigo";
                c.Parameters.AddWithValue("@codigo", codigo);
                var reader = c.ExecuteReader();
                ProdutoModel produto = null;
                while (reader.Read())
                {

                     produto = new ProdutoModel()
                    {
                        Id = reader.GetGuid("Id"),
                        Codigo = reader.GetString("Codigo"),
                        Descricao = reader.GetString("Descricao"),
                        Detalhamento = reader.GetString("Detalhamento"),
                        
                        Quantidade = reader.GetInt32("Quantidade"),
                        Tamanho = reader.GetString("Tamanho"),
                        PrecoCusto = reader.GetDecimal("PrecoCusto"),
                        PrecoVenda = reader.GetDecimal("PrecoVenda"),
                        IsAtivo = reader.GetBoolean("IsAtivo")
                    };
                }
                reader.Close();
                return produto;
            }
            catch (Exception e)
            {
                MessageBox.Show($"Não foi possível encontrar o produto!\n\n" +
                                $"Exception: {e.Message}\n\n" +
                                $"InnerException: {e.InnerException}",
                    "Erro!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return null;
            }
            finally
            {
                _connection.Desonectar();
            }
        }

        /// <summary>
        /// Streams the products whose ids appear in produtoIds, in the order the database returns
        /// them, which need not match the array's order. Like AutoCompleteDescricao it is lazy: no
        /// query runs until enumeration starts.
        /// </summary>
        public IEnumerable<ProdutoModel> Get(Guid[] produtoIds)
        {
            var cmd = new MySqlCommand();
            MySqlDataReader reader = null;
            try
            {
                cmd.Connection = _connection.Conectar();

                var nomes = new List<string>();
                // One numbered placeholder per id keeps the values out of the SQL text. For two
                // ids this builds @produtoId0, @produtoId1, giving WHERE p.id in (@produtoId0,
                // @produtoId1). An empty array leaves the list as in ().
                for (var i = 0; i < produtoIds.Length; i++)
                {
                    nomes.Add("@produtoId" + i);
                    cmd.Parameters.AddWithValue("@produtoId" + i, produtoIds[i]);
                }

                cmd.CommandText =
                        @"SELECT p.id,
                                           p.codigo,
                                           p.descricao,
                                           p.detalhamento,
                                           p.quantidade,
                                           p.tamanho,
                                           p.precoCusto,
                                           p.precoVenda,
                                           p.isAtivo
                                    FROM produto p
                                    WHERE p.id in (" + string.Join(", ", nomes) + ")";
                reader = cmd.ExecuteReader();
            }
            catch (Exception e)
            {
                MessageBox.Show($"Não foi possível encontrar o produtos!\n\n" +
                                $"Exception: {e.Message}\n\n" +
                                $"InnerException: {e.InnerException}",
                    "Erro!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            try
            {
                // The null-conditional check ends the loop at once when the query failed, so the
                // caller gets an empty sequence instead of a NullReferenceException.
                while (reader?.Read() == true)
                {
                    yield return new ProdutoModel()
                    {
                        Id = reader.GetGuid("Id"),
                        Codigo = reader.GetString("Codigo"),
                        Descricao = reader.GetString("Descricao"),
                        Detalhamento = reader.GetString("Detalhamento"),
                        Quantidade = reader.GetInt32("Quantidade"),
                        Tamanho = reader.GetString("Tamanho"),
                        PrecoCusto = reader.GetDecimal("PrecoCusto"),
                        PrecoVenda = reader.GetDecimal("PrecoVenda"),
                        IsAtivo = reader.GetBoolean("IsAtivo")
                    };
                }
            }
            finally
            {
                // The connection is closed after full enumeration or an early stop, just as in
                // AutoCompleteDescricao.
                reader?.Close();
                _connection.Desonectar();
            }
        }


    }
}
