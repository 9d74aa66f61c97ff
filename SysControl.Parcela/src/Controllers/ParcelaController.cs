/*
 * Reads and updates rows of the parcela table with MySQL commands, mapping each row's six columns
 * onto ParcelaModel objects. Each method connects through the shared _connection field and calls
 * Desonectar when its work ends, so one controller instance reuses a single Connection object
 * across calls. Get and GetByVendaId use the same column mapping. Alterar writes back only the
 * value, total, due date and status, keyed on Id. Database errors are rethrown as a plain
 * Exception whose message comes from HandleMessage.
 */
namespace SysControl.Parcela.Controllers
{
    using MySql.Data.MySqlClient;
    using SysControl.Parcela.Model;
    using SysControl.Shared.DataBase;
    using SysControl.Shared.Enums;
    using SysControl.Shared.Extensions;
    using System;
    using System.Collections.Generic;

    public class ParcelaController
    {
        /// <summary>
        /// One Connection object is held for the controller's lifetime. An unfinished GetByVendaId
        /// enumeration and any other call on the same instance therefore both go through this
        /// object.
        /// </summary>
        private readonly Connection _connection = new Connection();

        public ParcelaController()
        {
        }

        /// <summary>
        /// Returns null when no row has this Id. The reader is consumed outside the try, so read
        /// errors propagate unwrapped. A failed query closes the connection before it is rethrown.
        /// </summary>
        public ParcelaModel Get(Guid parcelaId)
        {
            var command = new MySqlCommand();

            MySqlDataReader reader = null;

            try
            {
                command.Connection = _connection.Conectar();

                command.CommandText = @"SELECT Id,
                                            VendaId,
                                            ValorParcela,
                                            TotalPagar,
                                            DataVencimento,
                                            Status
                                     FROM parcela WHERE Id = @pId";

                command.Parameters.AddWithValue("pId", parcelaId.ToString());

                reader = command.ExecuteReader();
            }
            catch (Exception ex)
            {
                _connection.Desonectar();
                throw new Exception(ex.HandleMessage());
            }

            ParcelaModel parcela = null;

            // Id is expected to match at most one row. If several did, each would overwrite
            // parcela and the last one read would be returned.
            while (reader.Read())
            {
                // Status is stored as an integer and cast to StatusDaVenda. C# allows integer
                // values with no named enum member, so this cast does not check the value.
                parcela = new ParcelaModel
                {
                    Id = reader.GetGuid("Id"),
                    VendaId = reader.GetGuid("VendaId"),
                    ValorParcela = reader.GetDecimal("ValorParcela"),
                    TotalPagar = reader.GetDecimal("TotalPagar"),
                    DataVencimento = reader.GetDateTime("DataVencimento"),
                    Status = (StatusDaVenda)reader.GetInt32("Status")
                };
            }

            reader.Close();

            _connection.Desonectar();

            return parcela;
        }

        /// <summary>
        /// Lazy iterator: neither the connection nor the query runs until the caller starts
        /// enumerating, so query errors surface on the first MoveNext, not at this call. Rows come
        /// earliest due date first. The connection stays open while the caller iterates, and each
        /// new enumeration runs the query again.
        /// </summary>
        public IEnumerable<ParcelaModel> GetByVendaId(Guid vendaId)
        {
            var command = new MySqlCommand();

            MySqlDataReader reader = null;

            try
            {
                command.Connection = _connection.Conectar();

                command.CommandText = @"SELECT Id,
                                            VendaId,
                                            ValorParcela,
                                            TotalPagar,
                                            DataVencimento,
                                            Status
                                     FROM parcela WHERE VendaId = @pVendaId
                                     ORDER BY DataVencimento";

                command.Parameters.AddWithValue("pVendaId", vendaId.ToString());

                reader = command.ExecuteReader();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.HandleMessage());
            }

            try
            {
                while (reader.Read())
                {
                    // Each row becomes a new model handed to the caller before the next Read. The
                    // reader therefore has to stay open between yields.
                    yield return new ParcelaModel
                    {
                        Id = reader.GetGuid("Id"),
                        VendaId = reader.GetGuid("VendaId"),
                        ValorParcela = reader.GetDecimal("ValorParcela"),
                        TotalPagar = reader.GetDecimal("TotalPagar"),
                        DataVencimento = reader.GetDateTime("DataVencimento"),
                        Status = (StatusDaVenda)reader.GetInt32("Status")
                    };
                }
            }
            finally
            {
                // Also reached when a caller stops early or throws, so the reader and connection
                // are closed then too.
                reader.Close();

                _connection.Desonectar();
            }
        }

        /// <summary>
        /// Updates the four changeable columns of the row with parcela.Id; Id and VendaId are never
        /// written. Returns the same instance when ExecuteNonQuery reports more than zero rows,
        /// otherwise null. The finally block disconnects on success, on a null result and on a
        /// rethrown error alike.
        /// </summary>
        public ParcelaModel Alterar(ParcelaModel parcela)
        {
            var command = new MySqlCommand();

            try
            {
                command.Connection = _connection.Conectar();

                command.CommandText = @"UPDATE parcela SET ValorParcela = @ValorParcela,
                                                       TotalPagar = @TotalPagar,
                                                       DataVencimento = @DataVencimento,
                                                       Status = @Status
                                    WHERE Id = @pId";

                command.Parameters.AddWithValue("pId", parcela.Id);
                command.Parameters.AddWithValue("ValorParcela", parcela.ValorParcela);
                command.Parameters.AddWithValue("TotalPagar", parcela.TotalPagar);
                command.Parameters.AddWithValue("DataVencimento", parcela.DataVencimento);
                command.Parameters.AddWithValue("Status", parcela.Status);

                if (command.ExecuteNonQuery() > 0)
                {
                    return parcela;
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
    }
}
