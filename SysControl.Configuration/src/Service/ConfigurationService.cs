using Newtonsoft.Json;
using SysControl.Configuration.Model;
using SysControl.Shared.Model;
using System.Configuration;

namespace SysControl.Configuration.Service
{
    /// <summary>
    /// Reads the program's configuration on every call, so a saved change is seen at once.
    /// </summary>
    public class ConfigurationService
    {
        public ConfigurationModel Get()
        {
            return new ConfigurationModel
            {
                Juros = JsonConvert.DeserializeObject<Juros>(ConfigurationManager.AppSettings["Juros"])
            };
        }
    }
}
