/*
 * Code-behind for a work log page tied to one appointment. The constructor resolves a view model
 * through the Autofac container's factory, makes it the binding context, subscribes to its
 * tracking-status event and loads its data. Any exception from loading goes to the app-wide error
 * handler. Each edit handler, for two text fields, a switch, a drop-down and the status button,
 * does nothing until the view model reports it is loaded. It then saves the whole work log and
 * flashes the edited control.
 */
using System;
using Autofac;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.ViewModels;
using Syncfusion.XForms.ComboBox;
using System.Threading.Tasks;
using static ColourAnimations;
using Plugin.Connectivity;
using Obbezo.Xam.SM.Controls;
using Xamarin.Forms;
using SelectionChangedEventArgs = Syncfusion.XForms.ComboBox.SelectionChangedEventArgs;

namespace Obbezo.Xam.SM.Views
{
    public partial class WorkLogPage : SMContentPage
    {
        private readonly WorkLogVM ViewModel;
        
        /// <summary>
        /// Border flash shared by the text, switch and drop-down handlers, running from transparent
        /// to the target colour.
        /// </summary>
        ColourAnimationData colourAnimationData = new ColourAnimationData {
            FromColour = Color.Transparent,
            ToColour = Color.FromHex("#A3C227"),
            Delay = 0,
            LengthIn = 250,
            LengthOut = 750,
            EasingIn = Easing.CubicInOut,
            EasingOut = Easing.CubicInOut
        };

        /// <summary>
        /// Used only for the status button's background, so the flash starts from a solid colour
        /// instead of transparent.
        /// </summary>
        ColourAnimationData buttonColourAnimationData = new ColourAnimationData {
            FromColour = Color.FromHex("#A3C227"),
            ToColour = Color.FromHex("#d2e293"),
            Delay = 0,
            LengthIn = 250,
            LengthOut = 750,
            EasingIn = Easing.CubicInOut,
            EasingOut = Easing.CubicInOut
        };
        
        public WorkLogPage(CaseAppointment app)
        {
            InitializeComponent();
            // The cast yields null when the appointment is not a WorkAppointment, and the factory
            // then gets null.
            this.BindingContext = ViewModel = AppContainer.Container.Resolve<WorkLogVM.Factory>().Invoke(app as WorkAppointment);
            ViewModel.CaseTrackingStatusUpdated +=BtnCaseTrackingStatus_StatusUpdated;
            try
            {
                ViewModel.LoadData();
            }
            catch (Exception ex)
            {
                SMAppContext.Instance.HandleError (ex);
            }
        }

        private void TxtWorkDone_Completed (object sender, EventArgs e)
        {   
            // Events raised before the view model is loaded neither save nor flash.
            if (!ViewModel.IsLoaded) return;
            ViewModel.SaveWorkLog ();
            // The handler does not await the animation and returns right away.
            Task.Run (() => 
                    ColourFlashFade (TxtWorkDoneBorder, c => TxtWorkDoneBorder.BorderColor = c, colourAnimationData));
        }

        void WorkCompleteSwitch_OnToggled (object sender, ToggledEventArgs e)
        {
            if (!ViewModel.IsLoaded) return;
            ViewModel.SaveWorkLog ();
            Task.Run (() => 
                    ColourFlashFade (SwitchWorkDoneBorder, c => SwitchWorkDoneBorder.BorderColor = c, colourAnimationData));
        }
        
        /// <summary>
        /// Raised by the view model rather than by a control, so it has no sender or event
        /// arguments.
        /// </summary>
        private void BtnCaseTrackingStatus_StatusUpdated()
        {
            if (!ViewModel.IsLoaded) return;
            ViewModel.SaveWorkLog ();
            Task.Run (() => 
                ColourFlashFade (BtnCaseTrackingStatus, c => BtnCaseTrackingStatus.BackgroundColor = c, buttonColourAnimationData));
        }

        void TxtFutherAction_Completed (object sender, EventArgs e)
        {
            if (!ViewModel.IsLoaded) return;
            ViewModel.SaveWorkLog ();
            Task.Run (() => 
                    ColourFlashFade (TxtFurtherActionBorder, c => TxtFurtherActionBorder.BorderColor = c, colourAnimationData));
        }

        void DropInternalTeam_SelectionChanged (object sender, SelectionChangedEventArgs e)
        {
            if (!ViewModel.IsLoaded) return;
            ViewModel.SaveWorkLog ();
            Task.Run (() => 
                    ColourFlashFade (DropInternalTeamBorder, c => DropInternalTeamBorder.BorderColor = c, colourAnimationData));
        }
    }
}
