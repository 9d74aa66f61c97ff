using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SysControl.Controller;
using SysControl.Model;

namespace SysControl.Service
{
    public class ParcelaService
    {
        private readonly ParcelaController _parcelaController = new ParcelaController();
        /// <summary>
        /// Same class name from another namespace; Get and Alterar take and return
        /// Parcela.Model.ParcelaModel, not SysControl.Model's.
        /// </summary>
        private readonly Parcela.Controllers.ParcelaController _parcelaVendaController = new Parcela.Controllers.ParcelaController();

        /// <summary>
        /// Read to the end here, so the connection is closed before the caller uses the list.
        /// </summary>
        public Task<IEnumerable<ParcelaModel>> GetByVendaIdAsync(Guid vendaId)
        {
            // ToList runs inside Task.Run, so the whole read happens off the calling thread.
            return Task.Run(() => (IEnumerable<ParcelaModel>)_parcelaController.GetByVendaId(vendaId).ToList());
        }

        public void Editar(ParcelaModel parcela)
        {
            _parcelaController.Editar(parcela);
        }

        public Parcela.Model.ParcelaModel Get(Guid parcelaId)
        {
            return _parcelaVendaController.Get(parcelaId);
        }

        public Parcela.Model.ParcelaModel Alterar(Parcela.Model.ParcelaModel parcela)
        {
            return _parcelaVendaController.Alterar(parcela);
        }
    }
}
