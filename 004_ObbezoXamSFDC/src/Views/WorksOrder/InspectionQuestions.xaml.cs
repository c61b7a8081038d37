using Obbezo.Xam.SFDC.ViewModels.WorksOrder;
using Xamarin.Forms;
using System;
using Autofac;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Xamarin.Forms.Xaml;
using Obbezo.Xam.SFDC.Models.Objects;
using Obbezo.Xam.SFDC.Models.Objects.Infrastructure;
using Obbezo.Xam.SFDC.Controls;
using System.Collections.Generic;
using Plugin.Media;
using Syncfusion.XForms.Buttons;

namespace Obbezo.Xam.SFDC.Views.WorksOrder
{
    public partial class InspectionQuestions : ViewPage<InspectionQuestionsVM>
    {
        /// <summary>
        /// Constructor called by Activity
        /// </summary>
        /// <param name="startActivityAction">StartActivity</param>
        public InspectionQuestions(Action startActivityAction, WorkOrder workOrder, long siWorksOrderLineID)
        {
            // Any failure, including a null siOperation in other overloads, goes to the central
            // handler instead of escaping the constructor.
            try
            {
                InitializeComponent();

                ViewModel.StartActivityAction = startActivityAction;
                ViewModel.WorkOrder = workOrder;
                ViewModel.SiWorksOrderLineID = siWorksOrderLineID;
                // Exactly one of SiWorksOrderLineID and SiOperationID is non-zero per constructor,
                // and zero marks the unused one; this one targets a works order line.
                ViewModel.SiOperationID = 0;

                // LoadData runs last, after every ViewModel field it may read has been set.
                LoadData();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        public InspectionQuestions(Action startActivityAction, WorkOrder workOrder, Operation siOperation)
        {
            try
            {
                InitializeComponent();

                ViewModel.StartActivityAction = startActivityAction;
                ViewModel.WorkOrder = workOrder;
                // Targets an operation instead of a line, so the line ID is zeroed.
                ViewModel.SiWorksOrderLineID = 0;
                ViewModel.SiOperationID = siOperation.SiOperationID;

                LoadData();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        public InspectionQuestions(Action<List<Operation>, bool> startActivityAction, WorkOrder workOrder, Operation siOperation, bool rework)
        {
            try
            {
                InitializeComponent();

                // This overload sets StartActivityWithNoSupplementaryOperations rather than
                // StartActivityAction, and IsRework is set only here, keeping its default
                // elsewhere.
                ViewModel.StartActivityWithNoSupplementaryOperations = startActivityAction;
                ViewModel.WorkOrder = workOrder;
                ViewModel.SiWorksOrderLineID = 0;
                ViewModel.SiOperationID = siOperation.SiOperationID;
                ViewModel.IsRework = rework;

                LoadData();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        public InspectionQuestions(Action<decimal> endActivityAction, decimal qtyToComplete, WorkOrder workOrder, long SiOperationID)
        {
            try
            {
                InitializeComponent();

                // The only overload that sets EndActivityAction and QtyToComplete, so this is the
                // finishing path; the others set a start action instead.
                ViewModel.EndActivityAction = endActivityAction;
                ViewModel.WorkOrder = workOrder;
                ViewModel.SiWorksOrderLineID = 0;
                ViewModel.SiOperationID = SiOperationID;
                // QtyToComplete is set before LoadData so loading can already see it.
                ViewModel.QtyToComplete = qtyToComplete;

                LoadData();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        /// <summary>
        /// async void so constructors can start loading without awaiting; the page may show before
        /// data arrives. Exceptions are caught here because an async void method has no caller to
        /// receive them.
        /// </summary>
        private async void LoadData()
        {
            try
            {
                await ViewModel.LoadData();           
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        /// <summary>
        /// Callback called when Take Photo button is clicked
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">Event arguments</param>
        private async void TakePhoto_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Initialize is awaited before the availability checks, whose results are read
                // straight after.
                await CrossMedia.Current.Initialize();

                // When no camera is available or capture is unsupported, nothing happens and no
                // message is shown.
                if (CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakePhotoSupported)
                {
                    var photo = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                    {
                        SaveToAlbum = false,
                        DefaultCamera = Plugin.Media.Abstractions.CameraDevice.Rear
                    });

                    // Null means the user cancelled, so nothing is attached.
                    if (photo != null)
                    {
                        // The button's BindingContext is the InspectionQuestion of its template
                        // row, which ties the photo to that question.
                        ViewModel.PhotoSelected(photo, (sender as SfButton).BindingContext as InspectionQuestion);
                    }
                }
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        /// <summary>
        /// Callback called when Select Photo button is clicked
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">Event arguments</param>
        private async void SelectPhoto_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Unlike TakePhoto_Clicked, Initialize is not called before this check.
                if (CrossMedia.Current.IsPickPhotoSupported)
                {
                    var photo = await CrossMedia.Current.PickPhotoAsync();

                    if (photo != null)
                    {
                        ViewModel.PhotoSelected(photo, (sender as SfButton).BindingContext as InspectionQuestion);
                    }
                }
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }

        /// <summary>
        /// Callback called when Conform button is clicked
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">Event arguments</param>
        private async void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Awaited so any exception from the confirm logic reaches the handler below.
                await ViewModel.OnConfirmCommand();
            }
            catch (Exception ex)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex, "", false);
            }
        }
    }
}
