/*
 * Shows a case appointment's arrival signature on a signature pad and saves every change back to
 * the view model's appointment. The constructor builds the view model from its factory and sets it
 * as the binding context. Each layout change of the pad, and each appearance of the page, reloads
 * the saved signature into the pad. User strokes and clears then write the pad's JSON to
 * ArrivalSignature.
 */
using Acr.UserDialogs;
using Autofac;
using Newtonsoft.Json;
using SignaturePad.Forms;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Services;
using Obbezo.Xam.SM.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CaseArrivalPage : SMContentPage
    {
        CaseArrivalVM ViewModel;
        WorkAppointment Appointment;

        public CaseArrivalPage(CaseAppointment app)
        {
            try
            {
                InitializeComponent();
                Appointment = app as WorkAppointment;
                // The same factory-built instance serves as binding context and as the ViewModel
                // used by the signature handlers.
                BindingContext = ViewModel = AppContainer.Container.Resolve<CaseArrivalVM.Factory>()(Appointment, true);
                sigPad.LayoutChanged += delegate
                {
                    PopulateSignature();
                };
            }
            catch (Exception ex)
            {
                SMAppContext.Instance.HandleError(ex);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The empty delay plus main-thread dispatch makes the reload run after OnAppearing
            // returns, still on the UI thread.
            Task.Delay(0).ContinueWith(t =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    PopulateSignature();
                });
            });
        }

        private void PopulateSignature()
        {
            try
            {
                // Handlers are detached while the stored signature loads, so loading cannot write
                // back, and reattached afterwards; detaching first also stops repeated reloads
                // from stacking subscriptions.
                sigPad.StrokeCompleted -= SigPad_StrokeCompleted;
                sigPad.Cleared -= SigPad_Cleared;
                ViewModel.PopulateSignature(sigPad);
                sigPad.StrokeCompleted += SigPad_StrokeCompleted;
                sigPad.Cleared += SigPad_Cleared;
            }
            catch (Exception ex)
            {
                SMAppContext.Instance.HandleError(ex);
            }
        }

        void SigPad_Cleared(object sender, EventArgs e)
        {
            try
            {
                // A clear saves the pad's current JSON, replacing the previously stored strokes.
                ViewModel.Appointment.ArrivalSignature = sigPad.GetJson();
            }
            catch (Exception ex)
            {
                SMAppContext.Instance.HandleError(ex);
            }
        }

        void SigPad_StrokeCompleted(object sender, EventArgs e)
        {
            try
            {
                ViewModel.Appointment.ArrivalSignature = sigPad.GetJson();
            }
            catch (Exception ex)
            {
                SMAppContext.Instance.HandleError(ex);
            }
        }
    }
}
