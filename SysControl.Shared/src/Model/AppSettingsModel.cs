namespace SysControl.Shared.Model
{
    /// <summary>
    /// The update server's appsettings.json.
    /// </summary>
    public class AppSettingsModel
    {
        public decimal VersaoServer { get; set; }
    }
}
