/*
 * Stores, changes, deletes and looks up rows of the cliente table, each method running one
 * parameterized MySQL statement. Every method builds a command and opens the shared _connection.
 * It runs the statement and rethrows any failure as a new Exception carrying HandleMessage's text,
 * then calls Desonectar in finally. Reads go through Ler, which fills EnderecoId but no Endereco
 * object. Inserts take the address id from Endereco, and the endereco row itself is handled by
 * EnderecoController.
 */
using MySql.Data.MySqlClient;
using SysControl.Cliente.Model;
using SysControl.Shared.DataBase;
using SysControl.Shared.Extensions;
using System;
using System.Collections.Generic;

namespace SysControl.Cliente.Controllers
{
    public class ClienteController
    {
        /// <summary>
        /// One Connection per controller, shared by all methods; each opens it on entry and calls
        /// Desonectar in finally, on success or throw.
        /// </summary>
        readonly Connection _connection = new Connection();

        /// <summary>
        /// Writes the model's own Id, a fresh Guid unless overwritten, and returns the same object
        /// when ExecuteNonQuery reports a row, null when it reports zero.
        /// </summary>
        public ClienteModel Incluir(ClienteModel cliente)
        {
            var command = new MySqlCommand();

            try
            {
                command.Connection = _connection.Conectar();
                command.CommandText = @"INSERT INTO cliente (Id, Nome, Apelido, Cpf, Celular, Telefone, EnderecoId, Observacao, IsAtivo)
                                         VALUES (@Id, @Nome, @Apelido, @Cpf, @Celular, @Telefone, @EnderecoId, @Observacao, @IsAtivo)";
                command.Parameters.AddWithValue("Id", cliente.Id);
                command.Parameters.AddWithValue("Nome", cliente.Nome);
                command.Parameters.AddWithValue("Apelido", cliente.Apelido);
                command.Parameters.AddWithValue("Cpf", cliente.Cpf);
                command.Parameters.AddWithValue("Celular", cliente.Celular);
                command.Parameters.AddWithValue("Telefone", cliente.Telefone);
                // Endereco must be set: the link column takes Endereco.Id, not the model's
                // EnderecoId property, and a null Endereco throws here.
                command.Parameters.AddWithValue("EnderecoId", cliente.Endereco.Id);
                command.Parameters.AddWithValue("Observacao", cliente.Observacao);
                command.Parameters.AddWithValue("IsAtivo", cliente.IsAtivo);

                return command.ExecuteNonQuery() > 0
                    ? cliente
                    : null;
            }
            catch (Exception ex)
            {
                // Callers get a plain Exception with only HandleMessage's text; the caught
                // exception is not attached as InnerException.
                throw new Exception(ex.HandleMessage());
            }
            finally
            {
                _connection.Desonectar();
            }
        }

        /// <summary>
        /// Matches on Id and rewrites every column except Id and EnderecoId, so the address link
        /// never changes here; returns null when no row is reported, e.g. for an Id not in the
        /// table.
        /// </summary>
        public ClienteModel Alterar(ClienteModel cliente)
        {
            var command = new MySqlCommand();

            try
            {
                command.Connection = _connection.Conectar();
                command.CommandText = @"UPDATE cliente SET nome       = @nome,
                                                       apelido    = @apelido,
                                                       cpf        = @cpf,
                                                       celular    = @celular,
                                                       telefone   = @telefone,
                                                       observacao = @observacao,
                                                       isAtivo    = @isAtivo
                                                   WHERE id = @id";

                command.Parameters.AddWithValue("@id", cliente.Id);
                command.Parameters.AddWithValue("@nome", cliente.Nome);
                command.Parameters.AddWithValue("@apelido", cliente.Apelido);
                command.Parameters.AddWithValue("@cpf", cliente.Cpf);
                command.Parameters.AddWithValue("@celular", cliente.Celular);
                command.Parameters.AddWithValue("@telefone", cliente.Telefone);
                command.Parameters.AddWithValue("@observacao", cliente.Observacao);
                command.Parameters.AddWithValue("@isAtivo", cliente.IsAtivo);

                return command.ExecuteNonQuery() > 0
                    ? cliente
                    : null;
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
        /// Returns the id when a row was deleted and Guid.Empty when none matched, so a missing
        /// customer is not an error.
        /// </summary>
        public Guid Excluir(Guid clienteId)
        {
            var command = new MySqlCommand();

            try
            {
                command.Connection = _connection.Conectar();
                command.CommandText = "DELETE FROM cliente WHERE id = @ClienteId";
                command.Parameters.AddWithValue("@ClienteId", clienteId);

                return command.ExecuteNonQuery() > 0
                    ? clienteId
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
        /// Keeps the last row read; with the id filter that is the single match, and null remains
        /// when nothing matches.
        /// </summary>
        public ClienteModel Get(Guid clienteId)
        {
            var command = new MySqlCommand();

            try
            {
                command.Connection = _connection.Conectar();
                command.CommandText = "SELECT * FROM cliente WHERE id = @clienteId";
                command.Parameters.AddWithValue("@clienteId", clienteId);

                var dataReader = command.ExecuteReader();
                ClienteModel cliente = null;
                while (dataReader.Read())
                {
                    cliente = Ler(dataReader);
                }
                dataReader.Close();

                return cliente;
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
        /// Customers whose name contains the text, in name order; the list is read to the end
        /// before the connection closes.
        /// </summary>
        public List<ClienteModel> GetByNome(string nome)
        {
            var command = new MySqlCommand();

            try
            {
                command.Connection = _connection.Conectar();
                command.CommandText = "SELECT * FROM cliente WHERE Nome LIKE @nome ORDER BY Nome";
                // nome "Ana" becomes "%Ana%", which matches "Mariana"; a null nome concatenates as
                // empty, giving "%%", which matches every non-NULL Nome. A % or _ inside nome also
                // acts as a wildcard.
                command.Parameters.AddWithValue("@nome", "%" + nome + "%");

                var dataReader = command.ExecuteReader();
                var clientes = new List<ClienteModel>();
                while (dataReader.Read())
                {
                    clientes.Add(Ler(dataReader));
                }
                dataReader.Close();

                return clientes;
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
        /// Maps the current row by column name, leaving Endereco null so the address must be
        /// fetched by EnderecoId. The typed getters have no null checks, so a NULL in any of these
        /// columns makes the read throw.
        /// </summary>
        private static ClienteModel Ler(MySqlDataReader dataReader)
        {
            return new ClienteModel
            {
                Id = dataReader.GetGuid("Id"),
                Nome = dataReader.GetString("Nome"),
                Apelido = dataReader.GetString("Apelido"),
                Cpf = dataReader.GetString("Cpf"),
                Celular = dataReader.GetString("Celular"),
                Telefone = dataReader.GetString("Telefone"),
                EnderecoId = dataReader.GetGuid("EnderecoId"),
                Observacao = dataReader.GetString("Observacao"),
                IsAtivo = dataReader.GetBoolean("IsAtivo")
            };
        }
    }
}
