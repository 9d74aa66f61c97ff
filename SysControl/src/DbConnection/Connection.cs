/*
 * Opens and closes MySQL connections using the connection string named connectionString in the
 * application config. Each instance remembers only the connection from its latest Conectar call,
 * and Desonectar closes that one. Opens and closes on one instance must therefore alternate.
 */
using MySql.Data.MySqlClient;
using System;
using System.Configuration;

namespace SysControl.DbConnection
{
    public class Connection
    {
        /// <summary>
        /// Read when the instance is created, so a missing entry throws from the constructor.
        /// </summary>
        private string strCon = ConfigurationManager.ConnectionStrings["connectionString"].ConnectionString;
        private MySqlConnection conexao;

        public MySqlConnection Conectar()
        {
            try
            {
                conexao = new MySqlConnection(strCon);
                conexao.Open();

                return conexao;
            }
            catch (System.Exception e)
            {
                // Rethrows as a plain Exception carrying only the messages; the original exception
                // object is not attached.
                throw new Exception($"Origem: {e.TargetSite?.DeclaringType?.FullName}\nException: {e.Message}\nInnerException: {e.InnerException?.Message}");
            }
        }

        public MySqlConnection Desonectar()
        {
            try
            {
                // Throws, wrapped below, if Conectar was never called and conexao is still null.
                conexao.Close();

                return conexao;
            }
            catch (System.Exception e)
            {
                throw new Exception($"Class 'Connection'\n\nException: {e.Message}\nInnerException: {e.InnerException?.Message}");
            }
        }
    }
}
