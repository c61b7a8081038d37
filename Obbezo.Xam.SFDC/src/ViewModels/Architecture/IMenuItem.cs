/*
 * Read-only description of one Xamarin.Forms menu entry: its Command, colors, title, icon and
 * enabled flag; IconColor is nullable, so an entry may leave it unset.
 */
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.ViewModels.Architecture
{
    public interface IMenuItem
    {
        Command Command { get; }
        
        Color ForegroundColor { get; }
        
        Color BackgroundColor { get; }

        Color? IconColor { get; }
        
        string Title { get; }
        
        bool IsEnabled { get; }
        
        string Icon { get; }
    }
}
