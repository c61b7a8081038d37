/*
 * Chooses a cell template for each appointment item in a list. WorkAppointment items get the work
 * template, TravelAppointment items get the travel template, and anything else, including null,
 * gets the non-case template. Each template is built once in the constructor from its cell type.
 * On the first selection call, the container's binding context is copied into all three templates
 * as ParentBindingContextProperty, so the cells can reach that context.
 */
using Autofac;
using FormsToolkit;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.DataTemplates.Appointments;
using Obbezo.Xam.SM.Models.Objects;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.DataTemplates
{
    public class AppointmentTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// The context is copied only once for each selector, so a later change to the container's
        /// BindingContext does not reach the templates.
        /// </summary>
        private bool initialised = false;

        public DataTemplate WorkAppointmentTemplate { get; set; }
        public DataTemplate TravelAppointmentTemplate { get; set; }
        public DataTemplate NonCaseAppointmentTemplate { get; set; }

        public AppointmentTemplateSelector()
        {
            this.WorkAppointmentTemplate = new DataTemplate(typeof(WorkAppointmentTemplate));
            this.TravelAppointmentTemplate = new DataTemplate(typeof(TravelAppointmentTemplate));
            this.NonCaseAppointmentTemplate = new DataTemplate(typeof(NonCaseAppointmentTemplate));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (!initialised)
            {
                initialised = true;
                this.WorkAppointmentTemplate.SetValue(BaseViewCell.ParentBindingContextProperty, container.BindingContext);
                this.TravelAppointmentTemplate.SetValue(BaseViewCell.ParentBindingContextProperty, container.BindingContext);
                this.NonCaseAppointmentTemplate.SetValue(BaseViewCell.ParentBindingContextProperty, container.BindingContext);
            }

            if (item is WorkAppointment)
            {
                return this.WorkAppointmentTemplate;
            }
            else if (item is TravelAppointment)
            {
                return this.TravelAppointmentTemplate;
            }

            return this.NonCaseAppointmentTemplate;
        }
    }
}
