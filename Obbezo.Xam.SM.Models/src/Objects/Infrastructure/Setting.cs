using SQLite;

namespace Obbezo.Xam.SM.Models.Objects.Infrastructure
{
    /// <summary>
    /// One stored setting: the server's options under their AppSettings names, and the app's own
    /// keys such as LastWebAPIURL, UserLogin, UserActivity and LastSyncDate.
    /// </summary>
    public class Setting
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
