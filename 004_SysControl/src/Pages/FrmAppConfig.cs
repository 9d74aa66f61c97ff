
namespace SysControl.Pages
{
    public class FrmAppConfig : FrmBase
    {
        public FrmAppConfig()
        {
        }
    }
}
