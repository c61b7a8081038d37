namespace Obbezo.Xam.SM.Models.Web
{
    /// <summary>
    /// What a data download learned about the server: its API version and where an app update
    /// can be found.
    /// </summary>
    public interface IObbezoWebService
    {
        int? APIVersion { get; }
        string UpdateURL { get; }
    }

    public class ObbezoWebService : IObbezoWebService
    {
        public int? APIVersion { get; set; }
        public string UpdateURL { get; set; }
    }
}
