/*
 * Wraps the interest rules that ConfigurationService.Get reads from app settings.
 */
using SysControl.Shared.Model;

namespace SysControl.Configuration.Model
{
    public class ConfigurationModel
    {
        public Juros Juros { get; set; }
    }
}
