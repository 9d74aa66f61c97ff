
namespace SysControl.Pages
{
    public class FrmProdutoBuscar : FrmBase
    {
        public FrmProdutoBuscar()
        {
        }
    }
}
