namespace Obbezo.Xam.SM.Models.Constants
{
    /// <summary>
    /// Message names shared with the pages.
    /// </summary>
    public static class Constants
    {
        public const string ChangeCaseView = Context.MessageKeys.ChangeCaseView;
    }
}
