/*
 * Carries a username with the old and new passwords for a password change.
 */
namespace Obbezo.Sage200.WebAPI.Models.SMMobile.Requests
{
    public class ChangePasswordRequest
    {
        public string Username { get; set; }
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
    }
}
