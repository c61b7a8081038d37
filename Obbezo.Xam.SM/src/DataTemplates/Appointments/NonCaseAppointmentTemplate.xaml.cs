/*
 * Code-behind for a FrameViewCell template whose XAML is compiled at build time and loaded on
 * construction.
 */
using Obbezo.Xam.SM.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.DataTemplates.Appointments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NonCaseAppointmentTemplate : FrameViewCell
    {
        public NonCaseAppointmentTemplate()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
