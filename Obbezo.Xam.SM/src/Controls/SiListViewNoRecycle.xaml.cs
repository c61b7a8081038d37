/*
 * A SiListView variant that keeps each row's cells instead of recycling them.
 */
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class SiListViewNoRecycle : SiListView
    {
        public SiListViewNoRecycle() : base(Xamarin.Forms.ListViewCachingStrategy.RetainElement)
        {
        }
    }
}
