using Obbezo.API.Sage200.WebAPI.Models.TCM;
using Obbezo.Xam.SFDC.Models;
using System;
using Obbezo.Xam.SFDC.Models.Objects;
using Syncfusion.XForms.ComboBox;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.ViewModels;

using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views.Operations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NonConformance : ViewPage<NonCoformanceVM>
    {
        public NonConformance(WorkOrder workOrder, Operation operation, NCAttributeList ncType)
        {
            // The XAML must load before the view model properties are set, so bindings see the
            // work order, operation and NC type.
            InitializeComponent();
            ViewModel.WorkOrder = workOrder;
            ViewModel.Operation = operation;
            ViewModel.SelectedNCType = ncType;
        }

        async void Cancel_Clicked(object sender, EventArgs e)
        {
            await App.PopDetailAsync();
        }

        /// <summary>
        /// Submission only triggers verification; it does not leave the screen.
        /// </summary>
        void Submit_Clicked(object sender, EventArgs e)
        {
            ViewModel.VerifySubmission();
        }

        async void Finish_Clicked(object sender, EventArgs e)
        {
            await App.PopDetailAsync();
        }

        void NCDropdown_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            // The combo box's selected item is written back into the matching attribute list,
            // found by ListID, so the view model keeps one chosen value per list. A null selection
            // or an unmatched ListID makes this line throw.
            var c = (Syncfusion.XForms.ComboBox.SfComboBox)sender;
            NCAttributeListValue attList = (NCAttributeListValue)c.SelectedItem;
            ViewModel.NCAttributeLists.Find(x => x.ID == attList.ListID).SelectedValue = attList;
        }
    }
}
