/*
 * Runs two maintenance jobs: recomputing installment and sale statuses inside one database
 * transaction, and launching a database dump in a console window. The status job reports progress
 * through LoadingControl.LoadingPorcent, which ends at 100 whether it commits or rolls back. Its
 * statements run in a fixed order. Installment statuses come first, then sale totals summed from
 * installments, then sale statuses that read both.
 */
using MySql.Data.MySqlClient;
using SysControl.DbConnection;
using SysControl.Utils;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace SysControl.Controller
{
    public class WorkerController
    {
        private readonly Connection _connection = new Connection();

        public void ValidaVencimentosPagamentos()
        {
            LoadingControl.LoadingPorcent = 5;

            MySqlCommand cmd = new MySqlCommand();
            // Opening the connection and beginning the transaction happen outside the try. A
            // failure here reaches the caller with no message box and no Desonectar call.
            var conn = _connection.Conectar();
            var transaction = conn.BeginTransaction();

            try
            {
                cmd.Connection = conn;
                cmd.Transaction = transaction;
                
                // Installments get status 1 when nothing is left to pay, 2 when an amount remains
                // and the due date is today or later, and 3 when an amount remains and the due
                // date has passed.
                cmd.CommandText = @"UPDATE parcela SET Status = 1 
                                            WHERE Status <> 1
                                              AND TotalPagar <= 0.000";
                cmd.ExecuteNonQuery();
                LoadingControl.LoadingPorcent = 15;

                cmd.CommandText = @"UPDATE parcela SET Status = 2 
                                            WHERE TotalPagar > 0.000
                                              AND DataVencimento >= CURRENT_DATE()";
                cmd.ExecuteNonQuery();
                LoadingControl.LoadingPorcent = 35;

                cmd.CommandText = @"UPDATE parcela SET Status = 3
                                            WHERE TotalPagar > 0.000
                                              AND DataVencimento < CURRENT_DATE()";
                cmd.ExecuteNonQuery();
                LoadingControl.LoadingPorcent = 55;

                // Sets each sale's TotalPagar to the sum of its installments' TotalPagar, and a
                // sale with no installments keeps its own value. For example, installments owing 0
                // and 50 give a sale total of 50.
                cmd.CommandText = @"UPDATE venda v SET v.TotalPagar = IF((SELECT COUNT(p.Id) FROM parcela p WHERE p.VendaId = v.Id) > 0,
                                                                         (SELECT SUM(p.TotalPagar) FROM parcela p WHERE p.VendaId = v.Id),
                                                                          v.TotalPagar)";
                cmd.ExecuteNonQuery();
                LoadingControl.LoadingPorcent = 60;


                // A sale with nothing left to pay is Pago; the statements after this one skip it,
                // so it stays Pago.
                cmd.CommandText = @"UPDATE venda SET Status = 1 WHERE TotalPagar <= 0.000";
                cmd.ExecuteNonQuery();
                LoadingControl.LoadingPorcent = 75;


                // Status 2 goes to sales that still owe money and have no installment in status 3.
                // This also catches sales without installments, which the next statement moves to
                // 3.
                cmd.CommandText = @"UPDATE venda v SET Status = 2 WHERE (SELECT COUNT(*) FROM parcela p WHERE p.VendaId = v.Id AND p.Status = 3) < 1
                                                                  AND v.TotalPagar > 0.000";
                cmd.ExecuteNonQuery();
                LoadingControl.LoadingPorcent = 80;

                // Status 3 applies when any installment is overdue, or when the sale has no
                // installments and still owes money. For example, installments at 0 (status 1) and
                // 50 due yesterday (status 3) leave the sale in status 3.
                cmd.CommandText = @"UPDATE venda v SET Status = 3 WHERE IFNULL((SELECT COUNT(*) FROM parcela p WHERE p.VendaId = v.Id AND p.Status = 3), 0) > 0 OR
                                                                  (IFNULL((SELECT COUNT(*) FROM parcela p WHERE p.VendaId = v.Id), 0) = 0 AND
                                                                   TotalPagar > 0.000)";
                cmd.ExecuteNonQuery();
                LoadingControl.LoadingPorcent = 90;

                // All seven updates are committed together or, through the catch, none are.
                transaction.Commit();
                LoadingControl.LoadingPorcent = 100;
            }
            catch (Exception ex)
            {
                LoadingControl.LoadingPorcent = 100;
                try
                {
                    //faz o rollback
                    transaction.Rollback();

                    MessageBox.Show($"Exception: {ex.Message}\n\nInnerException: {ex.InnerException}", "Worker Erro!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception oops)
                {
                    // When the rollback itself fails, this message is shown in place of the
                    // original error.
                    MessageBox.Show($"RollBack Error!\n\nException: {oops.Message}\n\nInnerException: {oops.InnerException}", "Worker Erro!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                _connection.Desonectar();
            }
        }

        public void DataBaseBackup()
        {
            var backupFileName = "sysControl-Backup";
            var backupPath = AppConfig.GetBackupPath();

            string command = "/C ";

            command += "echo ---------------------------------- &&";
            command += "echo Presione ENTER para fazer o backup &&";
            command += "echo ---------------------------------- &&";
            // -p with no value makes the dump tool prompt for the password in this console window.
            // The redirect overwrites any earlier backup with the same name in the configured
            // folder.
            command += $"C:\\xampp\\mysql\\bin\\mysqldump -u root -p syscontroldb > \"{backupPath}\\{backupFileName}.sql\"";

            // Returns as soon as the shell starts, and the dump's success or failure is not
            // checked.
            Process.Start("CMD.exe", command);
        }
    }
}
