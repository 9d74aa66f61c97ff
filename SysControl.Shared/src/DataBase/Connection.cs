/*
 * Opens and closes a MySQL connection whose connection string is read from application
 * configuration at construction; call Conectar before Desonectar, which closes the last connection
 * Conectar opened.
 */
using MySql.Data.MySqlClient;
using SysControl.Shared.Extensions;
using System;
using System.Configuration;

namespace SysControl.Shared.DataBase
{
    public class Connection
    {
        private MySqlConnection conexao;
        /// <summary>
        /// A missing entry makes the indexer return null, so constructing Connection throws.
        /// </summary>
        private string strCon = ConfigurationManager
            .ConnectionStrings["SysControl.Properties.Settings.syscontroldbConnectionString"]
            .ConnectionString;

        public MySqlConnection Conectar()
        {
            try
            {
                conexao = new MySqlConnection(strCon);
                conexao.Open();

                return conexao;
            }
            catch (Exception e)
            {
                // Failures are rethrown as a plain Exception carrying only the HandleMessage text,
                // so the original exception type is lost.
                throw new Exception(e.HandleMessage());
            }
        }

        public MySqlConnection Desonectar()
        {
            try
            {
                conexao.Close();
                return conexao;
            }
            catch (Exception e)
            {
                throw new Exception(e.HandleMessage());
            }
        }
    }
}
