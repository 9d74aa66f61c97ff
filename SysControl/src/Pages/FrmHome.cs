/*
 * Runs the application's main window. On load it starts two independent background jobs. One
 * downloads a JSON settings document from the URL in the AppSettingsUrl config key and compares
 * its VersaoServer with VersaoLocal. The other is the due-date check in WorkerService, whose
 * progress this form reads from the shared LoadingControl.LoadingPorcent value. Both jobs return
 * to the UI thread through Invoke before touching controls. The remaining handlers open feature
 * forms modally, start a database backup, rerun the due-date check, or close the form and start
 * sysUpdate.bat.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using SysControl.Service;
using SysControl.Shared.Model;
using SysControl.Utils;

namespace SysControl.Pages
{
    /// <summary>
    /// Main window: the toolbar opens each feature as a modal dialog, and a label and progress bar
    /// at the bottom show how far the due-date check has gone.
    /// </summary>
    public class FrmHome : FrmBase
    {
        /// <summary>
        /// Created once in the constructor and shared by three callers: the load-time due-date
        /// check, the Sincronizar menu item and the Backup button.
        /// </summary>
        private readonly WorkerService _workerService;

        private ToolStrip toolStrip1;
        private ToolStripDropDownButton toolStripButton1;
        private ToolStripMenuItem btnProdutoCadastro;
        private ToolStripMenuItem btnProdutoBuscar;
        private ToolStripDropDownButton toolStripDropDownButton1;
        private ToolStripMenuItem btnClienteCadastro;
        private ToolStripButton btnIniciarVenda;
        private ToolStripMenuItem btnClienteBuscar;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ProgressBar homeProgressBar;
        private Label lblCarregando;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton btnBackup;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripDropDownButton toolStripButton2;
        private ToolStripMenuItem btnSaldoMes;
        private ToolStripMenuItem btnSinconizar;
        private ToolStripMenuItem btnConfiguracoes;
        private ToolStripMenuItem btnAtualizar;
        private IContainer components = null;

        public FrmHome()
        {
            // Runs first because it creates every control used below and wires the Load event to
            // FrmHome_Load.
            InitializeComponent();

            _workerService = new WorkerService();
        }

        /// <summary>
        /// The version check and the due-date check start every time this form loads, before the
        /// user does anything.
        /// </summary>
        private void FrmHome_Load(object sender, EventArgs e)
        {
            GetAppSettings();
            ValidaVencimentosPagamentos();
        }

        private void GetAppSettings()
        {
            // The download runs on a thread-pool thread, so a slow or unreachable server does not
            // stall the form while it loads.
            Task.Run(() =>
            {
                try
                {
                    using (var wc = new WebClient())
                    {
                        // DownloadString blocks this worker thread until the whole body arrives.
                        // Any network or HTTP error jumps to the catch below, and no version check
                        // is made.
                        var str = wc.DownloadString(ConfigurationManager.AppSettings["AppSettingsUrl"]);

                        // The body must be JSON that fits AppSettingsModel. Malformed text throws
                        // into the same catch.
                        var appSettings = JsonConvert.DeserializeObject<AppSettingsModel>(str);

                        // Invoke runs the comparison and any dialog on the UI thread and blocks
                        // the worker until the delegate returns.
                        this.Invoke(new MethodInvoker(() =>
                        {
                            // Only a strictly greater server version prompts. An equal or older
                            // one takes the else branch, which appends the local version to the
                            // title, so "SysControl" becomes "SysControl - " followed by
                            // VersaoLocal.
                            if (appSettings.VersaoServer > VersaoLocal)
                            {
                                var result = MessageBox.Show("Áh um nova versão do sistema, deseja atualizar?"
                                                                                , "Atualização"
                                                                                , MessageBoxButtons.YesNo
                                                                                , MessageBoxIcon.Question);

                                // Answering No leaves the title without the version suffix, since
                                // the suffix is only added in the else branch.
                                if (result == DialogResult.Yes)
                                {
                                    this.Close();

                                    Process.Start("sysUpdate.bat");
                                }
                            }
                            else
                                this.Text = $"{Text} - {VersaoLocal}";
                        }));
                    }
                }
                catch (Exception ex)
                {
                    // Catches failures in the download, the parsing, and the delegate run through
                    // Invoke, since Invoke rethrows them here. The form stays usable, and the
                    // message includes the inner exception.
                    MessageBox.Show($"Não foi possível consultar a versão do sistema!\nException: {ex.Message}\nInnerException: {ex.InnerException}"
                                                    , "Falha ao consultar appSettings"
                                                    , MessageBoxButtons.OK
                                                    , MessageBoxIcon.Information);
                }
            });
        }

        /// <summary>
        /// Starts the worker's check, then polls LoadingControl.LoadingPorcent every 500 ms and
        /// shows it. Polling stops only once the value reaches 100; until then the label and bar
        /// stay visible.
        /// </summary>
        private void ValidaVencimentosPagamentos()
        {
            // The worker is started before polling begins. The loop below only reads
            // LoadingControl.LoadingPorcent and never changes it.
            _workerService.ValidaVencimentosPagamentos();

            Task.Run(() =>
            {
                // The async lambda runs on the UI thread, so the controls can be touched directly.
                // Each await yields back to the message loop, which keeps the window responsive
                // while polling.
                this.Invoke(new MethodInvoker(async () =>
                {
                    // These are shown before the loop's first test. If the percent is already 100,
                    // the loop body is skipped, and the pair still appears for the final delay
                    // before hiding.
                    lblCarregando.Visible = true;
                    homeProgressBar.Visible = true;

                    while (LoadingControl.LoadingPorcent < 100)
                    {
                        await Task.Delay(500);

                        // At a reading of 40, for example, the label shows Carregando...40% and
                        // the bar is filled to 40 of 100.
                        lblCarregando.Text = $"Carregando...{LoadingControl.LoadingPorcent}%";
                        // The bar keeps its default range of 0 to 100, so LoadingPorcent must stay
                        // inside it or setting Value throws.
                        homeProgressBar.Value = LoadingControl.LoadingPorcent;
                    }

                    // Leaves the last reading, e.g. "Carregando...100%", on screen for a moment
                    // before hiding.
                    await Task.Delay(600);
                    lblCarregando.Visible = false;
                    homeProgressBar.Visible = false;
                }));
            });
        }

        #region Events

        #region Produto

        private void btnProdutoCadastro_Click(object sender, EventArgs e)
        {
            var frm = new FrmProdutoCadastro();

            // ShowDialog opens the form modally, so the home toolbar can't be used until it
            // closes. The other handlers that open forms follow the same pattern.
            frm.ShowDialog();
        }

        #endregion Produto

        #region Cliente

        private void btnClienteCadastro_Click(object sender, EventArgs e)
        {
            var frm = new FrmClienteCadastro();

            frm.ShowDialog();
        }

        #endregion Cliente

        #region Vendas

        private void btnIniciarVenda_Click(object sender, EventArgs e)
        {
            var frm = new FrmInicarVenda();

            frm.ShowDialog();
        }

        private void btnClienteBuscar_Click(object sender, EventArgs e)
        {
            var frm = new FrmClienteBuscar(null);

            frm.ShowDialog();
        }

        private void btnProdutoBuscar_Click(object sender, EventArgs e)
        {
            var frm = new FrmProdutoBuscar();

            frm.ShowDialog();
        }

        private void btnBackup_Click(object sender, EventArgs e)
        {
            // Unlike the due-date check, this handler neither shows nor updates the home label and
            // progress bar.
            _workerService.DataBaseBackup();
        }

        #endregion Vendas

        #region Utils

        private void btnSaldoMes_Click(object sender, EventArgs e)
        {
            var frm = new FrmHistoricoSaldo();

            frm.ShowDialog();
        }

        private void btnSinconizar_Click(object sender, EventArgs e)
        {
            // Runs the same check again. A click while an earlier run is still polling gives two
            // loops writing to the same label and bar.
            ValidaVencimentosPagamentos();
        }

        private void btnConfiguracoes_Click(object sender, EventArgs e)
        {
            var frm = new FrmAppConfig();

            frm.ShowDialog();
        }

        private void btnAtualizar_Click(object sender, EventArgs e)
        {
            var result = MessageBox.Show("Deseja buscar por atualizações?"
                                            , "Atualização"
                                            , MessageBoxButtons.YesNo
                                            , MessageBoxIcon.Question);

            if (result == DialogResult.Yes)
            {
                // The form is closed before the batch file starts. With shell execute, the
                // relative name sysUpdate.bat is resolved against the current working directory.
                this.Close();

                Process.Start("sysUpdate.bat");
            }
        }

        #endregion Utils

        #endregion Events

        #region Designer

        /// <summary>
        /// Components are disposed only on an explicit Dispose, not from a finalizer. The base form
        /// then releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the Cliente, Produto and Utils drop-downs, the Iniciar Venda button and a
        /// right-aligned Backup button. It also adds the hidden label and progress bar anchored
        /// bottom-left, and wires every item's Click and the form's Load event to the handlers
        /// above.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FrmHome));
            toolStrip1 = new ToolStrip();
            toolStripDropDownButton1 = new ToolStripDropDownButton();
            btnClienteCadastro = new ToolStripMenuItem();
            btnClienteBuscar = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            toolStripButton1 = new ToolStripDropDownButton();
            btnProdutoCadastro = new ToolStripMenuItem();
            btnProdutoBuscar = new ToolStripMenuItem();
            toolStripSeparator4 = new ToolStripSeparator();
            toolStripButton2 = new ToolStripDropDownButton();
            btnSaldoMes = new ToolStripMenuItem();
            btnSinconizar = new ToolStripMenuItem();
            btnConfiguracoes = new ToolStripMenuItem();
            toolStripSeparator2 = new ToolStripSeparator();
            btnIniciarVenda = new ToolStripButton();
            toolStripSeparator3 = new ToolStripSeparator();
            btnBackup = new ToolStripButton();
            homeProgressBar = new ProgressBar();
            lblCarregando = new Label();
            btnAtualizar = new ToolStripMenuItem();
            toolStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // toolStrip1
            // 
            toolStrip1.Items.AddRange(new ToolStripItem[] { toolStripDropDownButton1, toolStripSeparator1, toolStripButton1, toolStripSeparator4, toolStripButton2, toolStripSeparator2, btnIniciarVenda, toolStripSeparator3, btnBackup });
            toolStrip1.Location = new Point(0, 0);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Size = new Size(800, 54);
            toolStrip1.TabIndex = 0;
            toolStrip1.Text = "toolStrip1";
            // 
            // toolStripDropDownButton1
            // 
            toolStripDropDownButton1.DropDownItems.AddRange(new ToolStripItem[] { btnClienteCadastro, btnClienteBuscar });
            toolStripDropDownButton1.Image = (Image)resources.GetObject("toolStripDropDownButton1.Image");
            toolStripDropDownButton1.ImageScaling = ToolStripItemImageScaling.None;
            toolStripDropDownButton1.ImageTransparentColor = Color.Magenta;
            toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            toolStripDropDownButton1.Size = new Size(57, 51);
            toolStripDropDownButton1.Text = "Cliente";
            toolStripDropDownButton1.TextImageRelation = TextImageRelation.ImageAboveText;
            toolStripDropDownButton1.ToolTipText = "Cliente";
            // 
            // btnClienteCadastro
            // 
            btnClienteCadastro.Name = "btnClienteCadastro";
            btnClienteCadastro.Size = new Size(164, 22);
            btnClienteCadastro.Text = "Cadastrar Cliente";
            btnClienteCadastro.Click += new EventHandler(btnClienteCadastro_Click);
            // 
            // btnClienteBuscar
            // 
            btnClienteBuscar.Name = "btnClienteBuscar";
            btnClienteBuscar.Size = new Size(164, 22);
            btnClienteBuscar.Text = "Buscar Cliente";
            btnClienteBuscar.Click += new EventHandler(btnClienteBuscar_Click);
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(6, 54);
            // 
            // toolStripButton1
            // 
            toolStripButton1.DropDownItems.AddRange(new ToolStripItem[] { btnProdutoCadastro, btnProdutoBuscar });
            toolStripButton1.Image = (Image)resources.GetObject("toolStripButton1.Image");
            toolStripButton1.ImageScaling = ToolStripItemImageScaling.None;
            toolStripButton1.ImageTransparentColor = Color.Magenta;
            toolStripButton1.Margin = new Padding(6, 1, 0, 2);
            toolStripButton1.Name = "toolStripButton1";
            toolStripButton1.Size = new Size(63, 51);
            toolStripButton1.Text = "Produto";
            toolStripButton1.TextImageRelation = TextImageRelation.ImageAboveText;
            // 
            // btnProdutoCadastro
            // 
            btnProdutoCadastro.Name = "btnProdutoCadastro";
            btnProdutoCadastro.Size = new Size(171, 22);
            btnProdutoCadastro.Text = "Cadastrar Produto";
            btnProdutoCadastro.Click += new EventHandler(btnProdutoCadastro_Click);
            // 
            // btnProdutoBuscar
            // 
            btnProdutoBuscar.Name = "btnProdutoBuscar";
            btnProdutoBuscar.Size = new Size(171, 22);
            btnProdutoBuscar.Text = "Consultar Produto";
            btnProdutoBuscar.Click += new EventHandler(btnProdutoBuscar_Click);
            // 
            // toolStripSeparator4
            // 
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new Size(6, 54);
            // 
            // toolStripButton2
            // 
            toolStripButton2.DropDownItems.AddRange(new ToolStripItem[] { btnSaldoMes, btnSinconizar, btnConfiguracoes, btnAtualizar });
            toolStripButton2.Image = (Image)resources.GetObject("toolStripButton2.Image");
            toolStripButton2.ImageScaling = ToolStripItemImageScaling.None;
            toolStripButton2.ImageTransparentColor = Color.Magenta;
            toolStripButton2.Margin = new Padding(6, 1, 0, 2);
            toolStripButton2.Name = "toolStripButton2";
            toolStripButton2.Size = new Size(45, 51);
            toolStripButton2.Text = "Utils";
            toolStripButton2.TextImageRelation = TextImageRelation.ImageAboveText;
            // 
            // btnSaldoMes
            // 
            btnSaldoMes.Name = "btnSaldoMes";
            btnSaldoMes.Size = new Size(185, 22);
            btnSaldoMes.Text = "Historico de Saldo";
            btnSaldoMes.Click += new EventHandler(btnSaldoMes_Click);
            // 
            // btnSinconizar
            // 
            btnSinconizar.Name = "btnSinconizar";
            btnSinconizar.Size = new Size(185, 22);
            btnSinconizar.Text = "Sincronizar vendas";
            btnSinconizar.Click += new EventHandler(btnSinconizar_Click);
            // 
            // btnConfiguracoes
            // 
            btnConfiguracoes.Name = "btnConfiguracoes";
            btnConfiguracoes.Size = new Size(185, 22);
            btnConfiguracoes.Text = "Configurações";
            btnConfiguracoes.Click += new EventHandler(btnConfiguracoes_Click);
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(6, 54);
            // 
            // btnIniciarVenda
            // 
            btnIniciarVenda.Image = (Image)resources.GetObject("btnIniciarVenda.Image");
            btnIniciarVenda.ImageScaling = ToolStripItemImageScaling.None;
            btnIniciarVenda.ImageTransparentColor = Color.Magenta;
            btnIniciarVenda.Name = "btnIniciarVenda";
            btnIniciarVenda.Size = new Size(78, 51);
            btnIniciarVenda.Text = "Iniciar &Venda";
            btnIniciarVenda.TextImageRelation = TextImageRelation.ImageAboveText;
            btnIniciarVenda.Click += new EventHandler(btnIniciarVenda_Click);
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Alignment = ToolStripItemAlignment.Right;
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new Size(6, 54);
            // 
            // btnBackup
            // 
            btnBackup.Alignment = ToolStripItemAlignment.Right;
            btnBackup.Image = (Image)resources.GetObject("btnBackup.Image");
            btnBackup.ImageScaling = ToolStripItemImageScaling.None;
            btnBackup.ImageTransparentColor = Color.Magenta;
            btnBackup.Name = "btnBackup";
            btnBackup.Size = new Size(50, 51);
            btnBackup.Text = "Backup";
            btnBackup.TextImageRelation = TextImageRelation.ImageAboveText;
            btnBackup.ToolTipText = "Backup";
            btnBackup.Click += new EventHandler(btnBackup_Click);
            // 
            // homeProgressBar
            // 
            homeProgressBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            homeProgressBar.Location = new Point(12, 415);
            homeProgressBar.Name = "homeProgressBar";
            homeProgressBar.Size = new Size(272, 23);
            homeProgressBar.TabIndex = 2;
            homeProgressBar.Visible = false;
            // 
            // lblCarregando
            // 
            lblCarregando.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblCarregando.AutoSize = true;
            lblCarregando.Location = new Point(9, 395);
            lblCarregando.Name = "lblCarregando";
            lblCarregando.Size = new Size(89, 17);
            lblCarregando.TabIndex = 3;
            lblCarregando.Text = "Carregando...";
            lblCarregando.Visible = false;
            // 
            // btnAtualizar
            // 
            btnAtualizar.Name = "btnAtualizar";
            btnAtualizar.Size = new Size(185, 22);
            btnAtualizar.Text = "Verificar Atualizações";
            btnAtualizar.Click += new EventHandler(btnAtualizar_Click);
            // 
            // FrmHome
            // 
            AutoScaleDimensions = new SizeF(8F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 450);
            Controls.Add(lblCarregando);
            Controls.Add(homeProgressBar);
            Controls.Add(toolStrip1);
            Name = "FrmHome";
            Text = "SysControl";
            WindowState = FormWindowState.Maximized;
            Load += new EventHandler(FrmHome_Load);
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Designer
    }
}
