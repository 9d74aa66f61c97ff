using System;
using System.Configuration;
using System.Reflection;
using Newtonsoft.Json;
using SysControl.Configuration.Service;
using SysControl.Shared.Model;

namespace SysControl.Utils
{
    /// <summary>
    /// Values kept in the program's config file, so a saved value is read back after a restart.
    /// </summary>
    public static class AppConfig
    {
        public static string GetLastAddedProductCode() => ConfigurationManager.AppSettings["LastAddedProductCode"];

        public static void SetLastAddedProductCode(string codigo) => Set("LastAddedProductCode", codigo);

        public static string GetBackupPath() => ConfigurationManager.AppSettings["BackupPath"];

        public static void SetBackupPath(string pasta) => Set("BackupPath", pasta);

        public static Juros GetJuros() => new ConfigurationService().Get().Juros;

        public static void SetJuros(Juros juros) => Set("Juros", JsonConvert.SerializeObject(juros));

        private static void Set(string chave, string valor)
        {
            var map = new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile };
            var config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);

            config.AppSettings.Settings.Remove(chave);
            config.AppSettings.Settings.Add(chave, valor);
            config.Save(ConfigurationSaveMode.Modified);

            ConfigurationManager.RefreshSection("appSettings");

            // Mono's RefreshSection keeps its cached configuration; dropping it makes the next read
            // load the saved file. On .NET Framework the field is not there and nothing happens.
            var sistema = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic)?.GetValue(null);
            sistema?.GetType().GetField("cfg", BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(sistema, null);
        }
    }
}
