/*
 * Shows a signature pad bound to a case-departure view model and keeps the view model's
 * DepartureSignature in step with what is drawn. Each time the pad's layout changes, the view
 * model loads the stored signature into the pad. Stroke and clear events then write the pad's JSON
 * back to the view model. Exceptions go to the app's shared error handler.
 */
using System;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CaseDepartureSignaturePage : SMContentPage
    {
        private CaseDepartureVM ViewModel;

        public CaseDepartureSignaturePage(CaseDepartureVM vm)
        {
            try
            {
                InitializeComponent();

                ViewModel = vm;
                BindingContext = ViewModel;

                sigPad.LayoutChanged += (sender, e) =>
                {
                    // Detaching before PopulateSignature keeps events raised while the stored
                    // signature loads from being written back, and stops repeated layout changes
                    // from attaching the handlers twice.
                    sigPad.StrokeCompleted -= SigPad_StrokeCompleted;
                    sigPad.Cleared -= SigPad_Cleared;

                    ViewModel.PopulateSignature(sigPad);

                    sigPad.StrokeCompleted += SigPad_StrokeCompleted;
                    sigPad.Cleared += SigPad_Cleared;
                };
            }
            catch (Exception ex)
            {
                SMAppContext.Instance.HandleError(ex);
            }
        }

        /// <summary>
        /// Uses the same write-back as stroke completion, so the view model holds the pad's current
        /// JSON after a clear.
        /// </summary>
        private void SigPad_Cleared(object sender, EventArgs e)
        {
            try
            {
                // Clear signature from ViewModel
                ViewModel.DepartureSignature = sigPad.GetJson();
            }
            catch (Exception ex)
            {
                SMAppContext.Instance.HandleError(ex);
            }
        }

        private void SigPad_StrokeCompleted(object sender, EventArgs e)
        {
            try
            {
                // Store signature in ViewModel
                ViewModel.DepartureSignature = sigPad.GetJson();
            }
            catch (Exception ex)
            {
                SMAppContext.Instance.HandleError(ex);
            }
        }
    }
}
