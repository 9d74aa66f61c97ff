/*
 * Inserts, updates, deletes and fetches rows of the endereco table, the address a customer points
 * to through EnderecoId. Each method follows the customer controller's pattern. It opens this
 * class's own connection and runs one parameterized statement. Any failure is rethrown with
 * HandleMessage's text, and the connection is closed in finally. Incluir and Alterar ignore the
 * affected-row count and hand back the model they were given. Excluir reports the outcome by
 * returning the id or Guid.Empty, and Get builds the model inline from the reader.
 */
using MySql.Data.MySqlClient;
using SysControl.Shared.DataBase;
using SysControl.Shared.Extensions;
using SysControl.Shared.Model;
using System;

namespace SysControl.Cliente.Controllers
{
    public class EnderecoController
    {
        /// <summary>
        /// Its own Connection, separate from ClienteController's, opened and closed inside each
        /// method call.
        /// </summary>
        readonly Connection _connection = new Connection();

        /// <summary>
        /// Writes the model's Id, the value a customer insert later reads through Endereco.Id, and
        /// returns the given object even if zero rows are reported; only an exception signals
        /// failure.
        /// </summary>
        public EnderecoModel Incluir(EnderecoModel endereco)
        {
            var command = new MySqlCommand();

            try
            {
                command.Connection = _connection.Conectar();
                command.CommandText = @"INSERT INTO endereco (Id, Cep, Logradouro, Numero, Bairro, Cidade, Uf) 
                                                  VALUES (@Id, @Cep, @Logradouro, @Numero, @Bairro, @Cidade, @Uf)";
                command.Parameters.AddWithValue("Id", endereco.Id);
                command.Parameters.AddWithValue("Cep", endereco.Cep);
                command.Parameters.AddWithValue("Logradouro", endereco.Logradouro);
                command.Parameters.AddWithValue("Numero", endereco.Numero);
                command.Parameters.AddWithValue("Bairro", endereco.Bairro);
                command.Parameters.AddWithValue("Cidade", endereco.Cidade);
                command.Parameters.AddWithValue("Uf", endereco.Uf);

                command.ExecuteNonQuery();

                return endereco;
            }
            catch (Exception ex)
            {
                // Rethrown as a plain Exception with HandleMessage's text; the caught exception is
                // not kept as InnerException.
                throw new Exception(ex.HandleMessage());
            }
            finally
            {
                _connection.Desonectar();
            }
        }

        /// <summary>
        /// Matches on Id and rewrites all address columns, returning the given model however many
        /// rows matched, so an unknown Id goes unreported.
        /// </summary>
        public EnderecoModel Alterar(EnderecoModel endereco)
        {
            var command = new MySqlCommand();

            try
            {
                command.Connection = _connection.Conectar();
                command.CommandText = @"UPDATE endereco SET Cep        = @Cep,
                                                        Logradouro = @Logradouro,
                                                        Numero     = @Numero,
                                                        Bairro     = @Bairro,
                                                        Cidade     = @Cidade,
                                                        Uf         = @Uf
                                                    WHERE id = @Id";

                command.Parameters.AddWithValue("@Id", endereco.Id);
                command.Parameters.AddWithValue("@cep", endereco.Cep);
                command.Parameters.AddWithValue("@logradouro", endereco.Logradouro);
                command.Parameters.AddWithValue("@numero", endereco.Numero);
                command.Parameters.AddWithValue("@bairro", endereco.Bairro);
                command.Parameters.AddWithValue("@cidade", endereco.Cidade);
                command.Parameters.AddWithValue("@uf", endereco.Uf);

                command.ExecuteNonQuery();

                return endereco;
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
        /// Guid.Empty when no row had this id, otherwise the id itself.
        /// </summary>
        public Guid Excluir(Guid enderecoId)
        {
            var command = new MySqlCommand();

            try
            {
                command.Connection = _connection.Conectar();
                command.CommandText = "DELETE FROM endereco WHERE id = @Id";
                command.Parameters.AddWithValue("@Id", enderecoId);

                return command.ExecuteNonQuery() > 0
                    ? enderecoId
                    : Guid.Empty;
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
        /// Returns null when no row matches; if several did, the last one read wins because each
        /// pass replaces endereco.
        /// </summary>
        public EnderecoModel Get(Guid enderecoId)
        {
            var command = new MySqlCommand();

            try
            {
                command.Connection = _connection.Conectar();
                command.CommandText = "SELECT * FROM endereco WHERE id = @enderecoId";
                command.Parameters.AddWithValue("@enderecoId", enderecoId);

                var dataReader = command.ExecuteReader();
                EnderecoModel endereco = null;
                while (dataReader.Read())
                {
                    // GetString and GetGuid run without null checks, so a NULL column makes the
                    // read throw and surface as the wrapped Exception.
                    endereco = new EnderecoModel
                    {
                        Id = dataReader.GetGuid("Id"),
                        Cep = dataReader.GetString("Cep"),
                        Logradouro = dataReader.GetString("Logradouro"),
                        Numero = dataReader.GetString("Numero"),
                        Bairro = dataReader.GetString("Bairro"),
                        Cidade = dataReader.GetString("Cidade"),
                        Uf = dataReader.GetString("Uf"),
                    };
                }
                dataReader.Close();

                return endereco;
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
    }
}
