using Obbezo.Xam.SFDC.Constants;
using Obbezo.Xam.SFDC.Controls;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obbezo.Xam.SFDC.ViewModels;
using Xamarin.Forms.Internals;
using static System.Net.Mime.MediaTypeNames;
using ZXing;
using Plugin.Media.Abstractions;
using Acr.UserDialogs;
using static Xamarin.Forms.Internals.Profile;
using Syncfusion.SfPicker.XForms;
using Syncfusion.XForms.Picker;
using FormsToolkit;
using Syncfusion.DataSource;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobCostingDetail : ViewPage<JobCostingDetailVM>
    {
        public JobCostingDetail()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent so the handler exists before any context is
            // assigned.
            this.BindingContextChanged += JobCostingDetail_BindingContextChanged;
        }

        private void JobCostingDetail_BindingContextChanged(object sender, EventArgs e)
        {            
            // The busy indicator is cleared only when the new binding context is an
            // ObservableCollection of WorkOrderLineItem or a subclass of it; a null context or any
            // other type leaves it as it is.
            if (BindingContext != null && typeof(ObservableCollection<Models.SFDC.WorkOrderLineItem>).IsAssignableFrom(BindingContext.GetType()))
            {
                // BindingContextChanged can be raised off the UI thread, so the busy change is
                // marshalled to the main thread.
                Device.InvokeOnMainThreadAsync(() =>
                {
                    this.Busy(false);
                });
            }
        }
    }
}
