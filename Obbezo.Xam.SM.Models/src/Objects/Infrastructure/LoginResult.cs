namespace Obbezo.Xam.SM.Models.Objects.Infrastructure
{
    /// <summary>
    /// The outcome of a login. On failure Message holds the server's reply.
    /// </summary>
    public class LoginResult
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public int? APIVersion { get; set; }
        public string UpdateURL { get; set; }
        public bool Enabled2FA { get; set; }
        public LoginEmployee Employee { get; set; }
    }

    /// <summary>
    /// The employee the login belongs to.
    /// </summary>
    public class LoginEmployee
    {
        public long SIJCEMPID { get; set; }
        public long WarehouseID { get; set; }
        /// <summary>
        /// The GUID of the last successful two-factor check, compared with the one kept on the
        /// device.
        /// </summary>
        public string AuthenticateGuid { get; set; }
    }
}
