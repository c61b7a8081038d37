/*
 * Defines two menu enums that share Logout and Operations at 1 and 2 and differ only at 0.
 */
namespace Obbezo.Xam.SFDC.Models.Objects.Infrastructure
{
    public enum MenuItems
    {
        Login = 0,
        Logout = 1,
        Operations = 2
    }

    public enum MenuOption
    {
        PINPage = 0,
        Logout = 1,
        Operations = 2
    }
}
