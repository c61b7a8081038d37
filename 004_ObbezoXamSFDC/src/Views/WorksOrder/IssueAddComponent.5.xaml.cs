using System;
using System.Linq;
using Newtonsoft.Json;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.ViewModels.WorksOrder;
using Syncfusion.XForms.ComboBox;
using ZXing.Net.Mobile.Forms;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obbezo.Xam.SFDC.Models.Master;
using Acr.UserDialogs;

namespace Obbezo.Xam.SFDC.Views.WorksOrder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IssueAddComponent : ViewPage<IssueAddComponentVM>,IScanHandler
    {
        /// <summary>
        /// Handler for a row's Delete context action; the row's IdentificationNo arrives as the
        /// menu item's CommandParameter from the list template.
        /// </summary>
        private void SerialDelete(object sender, EventArgs e)
        {
            var IdentificationNo = (sender as MenuItem).CommandParameter as string;
            // Removal runs only from the confirm callback, so dismissing the dialog leaves every
            // collection untouched.
            Program.UserDialog.Confirm(new ConfirmConfig() { Message = $"Are you sure you want to delete serial no {IdentificationNo}", OnConfirm = (returnValue) => removeSerial(IdentificationNo) });
        }

        void removeSerial(string IdentificationNo)
        {
            // An unknown serial is ignored silently, with no toast.
            if (ViewModel.Models.Any(p => p.Identification.IdentificationNo == IdentificationNo))
            {
                // The model entry is flagged IsDeleted rather than removed, while both selection
                // lists drop it outright.
                ViewModel.Models.Where(p => p.Identification.IdentificationNo == IdentificationNo).First().IsDeleted = true;
                ViewModel.SelectedIdentifications.Remove(ViewModel.SelectedIdentifications.FirstOrDefault(p => p.Identification.IdentificationNo == IdentificationNo));
                addItemIdVM.SelectedIdentifications.Remove(addItemIdVM.SelectedIdentifications.FirstOrDefault(p => p.Identification.IdentificationNo == IdentificationNo));
                Program.UserDialog.ShowSuccessToast("Successfully Removed");
            }
        }
    }
}
