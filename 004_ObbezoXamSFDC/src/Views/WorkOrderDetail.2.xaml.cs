using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.ViewModels;
using System.Runtime.CompilerServices;
using Autofac;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Interfaces;
using ZXing.Net.Mobile.Forms;
using Obbezo.Xam.SFDC.Models.Models;
using Obbezo.Xam.SFDC.Classses;
using Rg.Plugins.Popup.Services;
using System.Security.Cryptography;

namespace Obbezo.Xam.SFDC.Views
{
    public partial class WorkOrderDetail : ViewPage<WorkOrderDetailVM>, IScanHandler
    {
        private void __InitComponentRuntime()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::Obbezo.Xam.SFDC.Views.WorkOrderDetail));
            // Each named element must match an x:Name in the page's XAML, and LoadFromXaml must
            // run first so the name scope exists.
            popUpQuantity = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.PopupLayout.SfPopupLayout>(this, "popUpQuantity");
            popUpBookInConfirmed = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.PopupLayout.SfPopupLayout>(this, "popUpBookInConfirmed");
            operationsListView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.ListView.XForms.SfListView>(this, "operationsListView");
            filterText = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.SearchBar>(this, "filterText");
            materialsListView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.ListView.XForms.SfListView>(this, "materialsListView");
            IssuePopup = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.PopupLayout.SfPopupLayout>(this, "IssuePopup");
        }

        /// <summary>
        /// An async void handler has no caller to observe exceptions, so any failure thrown here
        /// would escape to the UI thread; the catch below routes it to the app's shared error
        /// handler instead.
        /// </summary>
        private async void ShowFinishedItemsClicked(object sender, EventArgs e)
        {
            try
            {
                await this.ViewModel.ShowFinishedItemBins();
            }
            catch (Exception exception)
            {
                // The handler is resolved from the Autofac container at the moment of failure, so
                // this page holds no reference to it; the empty string and false are passed
                // unchanged.
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(exception, "", false);
            }
        }
    }
}
