/*
 * Cell template, derived from FrameViewCell, whose constructor builds its visual content from the
 * companion XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.DataTemplates.Appointments
{
    public partial class WorkAppointmentTemplate : Obbezo.Xam.SM.Controls.FrameViewCell
    {
        public WorkAppointmentTemplate()
        {
            InitializeComponent();
        }
    }
}
