using System.Threading.Tasks;
using SysControl.Controller;

namespace SysControl.Service
{
    public class WorkerService
    {
        private readonly WorkerController _workerController = new WorkerController();

        /// <summary>
        /// Runs off the UI thread, so FrmHome can poll LoadingControl while it works.
        /// </summary>
        public Task ValidaVencimentosPagamentos()
        {
            return Task.Run(() => _workerController.ValidaVencimentosPagamentos());
        }

        public void DataBaseBackup()
        {
            _workerController.DataBaseBackup();
        }
    }
}
