/*
 * List view that passes RetainElement caching to its base constructor, so cells are retained
 * rather than recycled.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class SiGroupedListViewNoRecycle : SiListView
    {
        public SiGroupedListViewNoRecycle()
            :base(ListViewCachingStrategy.RetainElement)
        {
        }

    }
}
