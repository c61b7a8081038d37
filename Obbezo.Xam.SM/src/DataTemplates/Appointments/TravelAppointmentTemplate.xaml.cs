/*
 * Code-behind for a XAML-compiled FrameViewCell template whose constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Obbezo.Xam.SM.Converters;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Controls;
namespace Obbezo.Xam.SM.DataTemplates.Appointments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelAppointmentTemplate : FrameViewCell
    {
        public TravelAppointmentTemplate()
        {
            // Loads the compiled XAML; named elements are null until this runs.
            InitializeComponent();

        }
    }
}
