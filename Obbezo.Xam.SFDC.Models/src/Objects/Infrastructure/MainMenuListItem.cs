/*
 * Adds an optional Permissions value to a menu row; null means none is set.
 */
using Obbezo.Xam.SFDC.Models.Classes;

namespace Obbezo.Xam.SFDC.Models.Objects.Infrastructure
{
    public class MainMenuListItem : ListMenuItem
    {
        public Permissions? RequiredPermission { get; set; }
    }
}
