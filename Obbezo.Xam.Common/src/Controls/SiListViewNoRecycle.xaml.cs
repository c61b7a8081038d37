/*
 * Passes RetainElement as the caching strategy to the SiListView base, so rows keep their cells
 * rather than recycling them.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class SiListViewNoRecycle : SiListView
    {
        public SiListViewNoRecycle() : base(ListViewCachingStrategy.RetainElement) { }
    }
}
