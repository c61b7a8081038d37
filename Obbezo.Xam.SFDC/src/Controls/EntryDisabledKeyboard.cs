/*
 * A plain Entry subclass whose constructor only calls the base constructor.
 */
namespace Obbezo.Xam.SFDC.Controls
{
    public class EntryDisabledKeyboard : Xamarin.Forms.Entry
    {
        public EntryDisabledKeyboard() : base()
        {
        }
    }
}
