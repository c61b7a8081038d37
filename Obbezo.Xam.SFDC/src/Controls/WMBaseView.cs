/*
 * An empty subclass of BaseView with a constructor that does nothing.
 */
using Xamarin.Forms;
using FormsToolkit;

namespace Obbezo.Xam.SFDC.Controls
{
    public class WMBaseView : BaseView
    {
        public WMBaseView()
        {
        }
    }
}
