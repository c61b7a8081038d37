namespace Obbezo.Xam.SFDC.Models.Enumerations.LoadAction
{
    /// <summary>
    /// Imported with "using static" by list view models beside their LoadAction calls; those calls
    /// go to the view models' own LoadAction method, and no member of this enum is named.
    /// </summary>
    public enum LoadAction
    {
    }
}
