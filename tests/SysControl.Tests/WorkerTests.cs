/*
 * Check the background worker: one run of ValidaVencimentosPagamentos recomputes instalment and
 * sale statuses and each sale's amount owed from stored data, and DataBaseBackup writes a SQL dump
 * into the configured backup folder. Sales are inserted with statuses that do not match their
 * amounts and dates, so the run has to change them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using SysControl.Service;
using SysControl.Shared.Enums;
using SysControl.Utils;
using SysControl.Venda.Controllers;
using SysControl.Venda.Model;
using Xunit;
using ParcelaModel = SysControl.Parcela.Model.ParcelaModel;
using ParcelaController = SysControl.Parcela.Controllers.ParcelaController;

namespace SysControl.Tests
{
    public class WorkerTests
    {
        /// <summary>
        /// Stores a Carne sale with the given amount owed and status; ValorVenda is fixed and plays
        /// no part in the checks.
        /// </summary>
        private static VendaModel Venda(decimal totalPagar, StatusDaVenda status, params ParcelaModel[] parcelas)
        {
            var venda = new VendaModel
            {
                ClienteId = Guid.NewGuid(), DataVenda = DateTime.Today, ValorVenda = 100M,
                TotalPagar = totalPagar, Status = status, FormaPagamento = FormaDePagamento.Carne,
                Parcelas = new List<ParcelaModel>(parcelas)
            };
            return new VendaController().Incluir(venda);
        }

        private static ParcelaModel Parcela(decimal totalPagar, int dias, StatusDaVenda status) =>
            new ParcelaModel { ValorParcela = 50M, TotalPagar = totalPagar, DataVencimento = DateTime.Today.AddDays(dias), Status = status };

        [Fact]
        public void Sincronizar_AtualizaParcelasEVendasEMantemVendaPaga()
        {
            var paga = Parcela(0M, -5, StatusDaVenda.Pendente);
            var aVencer = Parcela(50M, 10, StatusDaVenda.Pendente);
            var vencida = Parcela(30M, -1, StatusDaVenda.EmDia);
            var quitadaEmDia = Parcela(0M, 5, StatusDaVenda.EmDia);
            var comVencida = Venda(0M, StatusDaVenda.EmDia, paga, aVencer, vencida, quitadaEmDia);
            var emDia = Venda(0M, StatusDaVenda.Pendente, Parcela(50M, 0, StatusDaVenda.EmDia));
            var carneQuitado = Venda(50M, StatusDaVenda.EmDia, Parcela(0M, -40, StatusDaVenda.Pago));
            var vistaPaga = Venda(0M, StatusDaVenda.Pago);
            var vistaDevendo = Venda(20M, StatusDaVenda.EmDia);

            // The run returns a Task; waiting on it bounds the test at 60 seconds.
            Assert.True(new WorkerService().ValidaVencimentosPagamentos().Wait(TimeSpan.FromSeconds(60)));

            Assert.Equal(100, LoadingControl.LoadingPorcent);
            var parcelas = new ParcelaController();
            // An instalment owing nothing is Pago whatever its date; one still owing is EmDia
            // before its due date and Pendente after it.
            Assert.Equal(StatusDaVenda.Pago, parcelas.Get(paga.Id).Status);
            Assert.Equal(StatusDaVenda.EmDia, parcelas.Get(aVencer.Id).Status);
            Assert.Equal(StatusDaVenda.Pendente, parcelas.Get(vencida.Id).Status);
            Assert.Equal(StatusDaVenda.Pago, parcelas.Get(quitadaEmDia.Id).Status);

            var vendas = new VendaController();
            // The sale owes the sum of its instalments, 0 + 50 + 30 + 0 = 80, and is Pendente
            // because one is overdue.
            Assert.Equal(80M, vendas.Get(comVencida.Id).TotalPagar);
            Assert.Equal(StatusDaVenda.Pendente, vendas.Get(comVencida.Id).Status);
            // An instalment due today is not yet late.
            Assert.Equal(StatusDaVenda.EmDia, vendas.Get(emDia.Id).Status);
            Assert.Equal(0M, vendas.Get(carneQuitado.Id).TotalPagar);
            Assert.Equal(StatusDaVenda.Pago, vendas.Get(carneQuitado.Id).Status);
            // Sales without instalments: a paid one stays Pago, and one still owing 20,00 becomes
            // Pendente.
            Assert.Equal(StatusDaVenda.Pago, vendas.Get(vistaPaga.Id).Status);
            Assert.Equal(StatusDaVenda.Pendente, vendas.Get(vistaDevendo.Id).Status);
        }

        [Fact]
        public void Backup_GravaODumpNaPastaConfigurada()
        {
            var arquivo = Path.Combine(AppConfig.GetBackupPath(), "sysControl-Backup.sql");
            File.Delete(arquivo);
            // Five folders up from the test binaries; putting it first on PATH, with the Unix ":"
            // separator, makes programs the backup launches resolve there before anywhere else.
            var stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs"));
            Environment.SetEnvironmentVariable("PATH", stubs + ":" + Environment.GetEnvironmentVariable("PATH"));

            new WorkerService().DataBaseBackup();

            // The dump may still be written after DataBaseBackup returns, so the file is polled
            // every 200 ms, up to 20 seconds, until it holds the completion line.
            for (var i = 0; i < 100 && !(File.Exists(arquivo) && File.ReadAllText(arquivo).Contains("-- Dump completed")); i++)
                Thread.Sleep(200);
            Assert.Contains("CREATE TABLE `venda`", File.ReadAllText(arquivo));
        }
    }
}
