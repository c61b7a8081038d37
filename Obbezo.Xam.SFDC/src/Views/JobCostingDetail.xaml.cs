/*
 * Shows one costing job as a page built entirely in code, with a header, a Reset button, five
 * stacked lists (phases, stages, activities, operation headers and the user's operations), a rate
 * picker, a timer and START and STOP/PAUSE buttons. Each list gets a card template whose frame
 * carries a tap recognizer. The tap handler reads the tapped item from the frame's BindingContext
 * and passes it to the matching view-model method. The page can start from a bare job, which
 * collects its phases, or from a saved selection, which restores the chosen phase, stage,
 * activity, operation header and operation and then reloads the levels. Card styles and colours
 * come from a two-step lookup: a local dictionary first, then the application's resources. The
 * page's own dictionary holds only BooleanInverter, so in practice every style key comes from the
 * application. Appearing sets the view model visible, and disappearing disposes it.
 */
using System;
using System.Threading.Tasks;
using Obbezo.Xam.SFDC.Models.Objects.JobCosting;
using Obbezo.Xam.SFDC.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Obbezo.Xam.SFDC.Controls;
using Syncfusion.XForms.ComboBox;
using System.Collections.Generic;
using FormsToolkit;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Xamarin.Forms.Internals;
using ZXing;
using Plugin.Media.Abstractions;
using Acr.UserDialogs;
using static Xamarin.Forms.Internals.Profile;
using Syncfusion.SfPicker.XForms;
using Syncfusion.XForms.Picker;
using Syncfusion.DataSource;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Obbezo.Xam.SFDC.Core.Converters;
using Autofac;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfNumericUpDown.XForms;
using ZXing.Net.Mobile.Forms;
using ZXing.Common;
using Newtonsoft.Json;
using ZXing.Mobile;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.PopupLayout;


namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobCostingDetail : Obbezo.Xam.SFDC.Controls.ViewPage<JobCostingDetailVM>
    {
        /// <summary>
        /// Opens the page for a job with nothing selected: Job is assigned, and then the phase list
        /// is collected through the view model.
        /// </summary>
        public JobCostingDetail(JobCostingJob job)
        {
            // Builds the whole visual tree first, so the lists and bindings exist before the view
            // model's Job and phases are filled in.
            InitializeComponent();
            ViewModel.Job = job;
            ViewModel.CollectPhases();
        }

        /// <summary>
        /// Restores a saved drill-down. All five selections are copied onto the view model first,
        /// and then the page decides how to reload the levels below them.
        /// </summary>
        public JobCostingDetail(JobCostingDetails jobDetails)
        {
            InitializeComponent();
            this.ViewModel.Job = jobDetails.Job;
            ViewModel.SelectedPhase = jobDetails.JobPhase;
            ViewModel.SelectedStage = jobDetails.JobStage;
            ViewModel.SelectedActivity = jobDetails.JobActivity;
            ViewModel.SelectedOperationHeader = jobDetails.JobOperationHeader;
            ViewModel.SelectedSubOperation = jobDetails.JobOperation;

            // With no saved operation, the else branch below reloads the phase, stage and activity
            // levels without an operation.
            if (jobDetails.JobOperation != null)
            {
                // An operation with a positive SiOperationID goes straight to
                // SubOperationSelected, and the levels are not reloaded. For example, an ID of 12
                // takes this path, while an ID of 0 or below takes the reload chain.
                if (jobDetails.JobOperation.SiOperationID > 0)
                {
                    ViewModel.SubOperationSelected(jobDetails.JobOperation);
                }
                else
                {
                    // The returned task is not awaited, so the constructor returns before the
                    // chain finishes. Inside it, each step awaits the previous one, so the stages
                    // load only after the phase, and the activities only after the stage.
                    Task.Run(async () =>
                    {
                        await ViewModel.PhaseSelected(jobDetails.JobPhase);
                        await ViewModel.StageSelected(jobDetails.JobStage);
                        // The operation's IsActive flag is passed along with the activity. A
                        // non-null JobOperation is guaranteed by the enclosing check.
                        await ViewModel.ActivitySelected(jobDetails.JobActivity, jobDetails.JobOperation.IsActive);
                    });

                }
            }
            else
            {
                // JobOperation is null on this path, so the IsActive expression below always
                // evaluates to false.
                Task.Run(async () =>
                {
                    await ViewModel.PhaseSelected(jobDetails.JobPhase);
                    await ViewModel.StageSelected(jobDetails.JobStage);
                    await ViewModel.ActivitySelected(jobDetails.JobActivity, jobDetails.JobOperation?.IsActive ?? false);
                });

            }


        }

        /// <summary>
        /// Tap handler for phase cards. The sender is the Frame that the template attached the
        /// recognizer to, and its BindingContext is the list item that the card displays.
        /// </summary>
        public async void PhaseSelected(object sender, EventArgs e)
        {
            // The cast fails with an InvalidCastException if this handler is attached to anything
            // other than a frame bound to a JobCostingPhase.
            var phase = (JobCostingPhase)((Frame)sender).BindingContext;
           await ViewModel.PhaseSelected(phase);
        }

        /// <summary>
        /// Wired to the Reset button. It only delegates to the view model, which owns what gets
        /// cleared.
        /// </summary>
        void ResetClicked(object sender, EventArgs e)
        {
            ViewModel.Reset();
        }

        /// <summary>
        /// Tap handler for stage cards, attached through StageTemplateLoader. It follows the same
        /// Frame-to-BindingContext pattern as PhaseSelected.
        /// </summary>
        async void StageSelected(object sender, EventArgs e)
        {
            var stage = (JobCostingStage)((Frame)sender).BindingContext;
            await ViewModel.StageSelected(stage);
        }

        /// <summary>
        /// Tap handler for activity cards, created by the parameterless LoadDataTemplate. It uses
        /// the view model's single-argument ActivitySelected overload.
        /// </summary>
        async void ActivitySelected(object sender, EventArgs e)
        {
            var activity = (JobCostingActivity)((Frame)sender).BindingContext;
            await ViewModel.ActivitySelected(activity);
        }

        /// <summary>
        /// Tap handler for operation-header cards built by cp. The header is read from the frame's
        /// binding context and handed to the view model.
        /// </summary>
        async void OperationHeaderSelected(object sender, EventArgs e)
        {
            var opHeader = (JobCostingOperationHeader)((Frame)sender).BindingContext;
            ViewModel.OperationHeaderSelected(opHeader);
        }

       /// <summary>
       /// Tap handler for the "My Operations" cards built by SubOperationTemplate. It forwards the
       /// JobCostingOperation to the view model.
       /// </summary>
       async void SubOperationSelected(object sender, EventArgs e)
        {
            var subOp = (JobCostingOperation)((Frame)sender).BindingContext;
            ViewModel.SubOperationSelected(subOp);
        }

        /// <summary>
        /// START button handler. Whether the button can be pressed comes from the
        /// StartButtonEnabled binding, not from this method.
        /// </summary>
        void Start_Clicked(object sender, EventArgs e)
        {
            ViewModel.StartOperation();
        }

        /// <summary>
        /// STOP/PAUSE button handler. Its enabled state is bound to EndButtonEnabled.
        /// </summary>
        void End_Clicked(object sender, EventArgs e)
        {
            ViewModel.StopOperation();
        }

        /// <summary>
        /// Runs each time the page comes on screen, after the base handling, and marks the view
        /// model as visible.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.IsVisible = true;
        }

        /// <summary>
        /// Disposes the view model every time the page leaves the screen. Anything that runs after
        /// this works with a disposed view model.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel.Dispose();
        }

        /// <summary>
        /// Builds the phase card: a white, outlined frame holding a one-row grid, with a 40 by 40
        /// grey badge showing Sequence on the left and the truncated Description in the remaining
        /// star-width column.
        /// </summary>
        private DataTemplate CreatePhaseTemplate()
        {
            return new DataTemplate(() =>
            {
                var tap = new TapGestureRecognizer();
                // A new recognizer is created and subscribed for every card the list inflates, so
                // each card routes its own taps to PhaseSelected.
                tap.Tapped += PhaseSelected;

                var frame = new Frame
                {
                    CornerRadius = 8f,
                    Margin = new Thickness(5),
                    Padding = new Thickness(0),
                    BackgroundColor = Color.White,
                    OutlineColor = Color.Gray,
                    HasShadow = false
                };
                frame.GestureRecognizers.Add(tap);

                var grid = new Grid { Padding = new Thickness(0) };
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // The BoxView and the sequence label share cell 0,0. The label is added after the
                // box, so it draws on top of the grey badge.
                var badge = new BoxView
                {
                    CornerRadius = new CornerRadius(8),
                    BackgroundColor = (Color)LookupResource("ObbezoGrey"),
                    Margin = new Thickness(1, 1, 0, 1)
                };
                Grid.SetRow(badge, 0);
                Grid.SetColumn(badge, 0);
                grid.Children.Add(badge);

                var sequenceLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0),
                    Style = (Style)LookupResource("LabelWhiteMediumFieldStyle")
                };
                sequenceLabel.SetBinding(Label.TextProperty, "Sequence");
                Grid.SetRow(sequenceLabel, 0);
                Grid.SetColumn(sequenceLabel, 0);
                grid.Children.Add(sequenceLabel);

                var descriptionLabel = new Label
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Style = (Style)LookupResource("LabelGreyFieldStyle")
                };
                // Description sits in the star column and truncates at the tail, so long names
                // stay on the single 40-unit row.
                descriptionLabel.SetBinding(Label.TextProperty, "Description");
                Grid.SetRow(descriptionLabel, 0);
                Grid.SetColumn(descriptionLabel, 1);
                grid.Children.Add(descriptionLabel);

                frame.Content = grid;
                return frame;
            });
        }

        /// <summary>
        /// Checks the page's own dictionary first and otherwise uses the application dictionary's
        /// indexer. Unlike FindStyle and FindStaticResource, it has no path that returns null. At
        /// construction the page dictionary holds only BooleanInverter, so a key such as
        /// LabelGreyFieldStyle resolves from Application.Current.
        /// </summary>
        private object LookupResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

		private sealed partial class StageTemplateLoader
		{
			/// <summary>
			/// Builds the stage card with the same shape as the phase card. The taps go to the page
			/// through root, because this nested class has no access to an instance of the page
			/// otherwise.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var frame = new Frame
				{
					CornerRadius = 8f,
					Margin = new Thickness(5),
					Padding = new Thickness(0),
					BackgroundColor = Color.White,
					OutlineColor = Color.Gray,
					HasShadow = false
				};

				var tapGestureRecognizer = new TapGestureRecognizer();
				// root must be set before the list inflates a card, or creating this delegate
				// throws. InitializeComponent sets it in the object initializer, together with the
				// template.
				tapGestureRecognizer.Tapped += root.StageSelected;
				frame.GestureRecognizers.Add(tapGestureRecognizer);

				var grid = new Grid { Padding = new Thickness(0) };
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

				var sequenceBox = new BoxView
				{
					CornerRadius = new CornerRadius(8),
					BackgroundColor = (Color)FindResource("ObbezoGrey"),
					Margin = new Thickness(1, 1, 0, 1)
				};
				Grid.SetRow(sequenceBox, 0);
				Grid.SetColumn(sequenceBox, 0);
				grid.Children.Add(sequenceBox);

				var sequenceLabel = new Label
				{
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(0)
				};
				Grid.SetRow(sequenceLabel, 0);
				Grid.SetColumn(sequenceLabel, 0);
				sequenceLabel.SetBinding(Label.TextProperty, "Sequence");
				sequenceLabel.Style = (Style)FindResource("LabelWhiteMediumFieldStyle");
				grid.Children.Add(sequenceLabel);

				var descriptionLabel = new Label
				{
					Margin = new Thickness(10, 0, 0, 0),
					HorizontalOptions = LayoutOptions.StartAndExpand,
					VerticalOptions = LayoutOptions.Center,
					LineBreakMode = LineBreakMode.TailTruncation
				};
				Grid.SetRow(descriptionLabel, 0);
				Grid.SetColumn(descriptionLabel, 1);
				descriptionLabel.SetBinding(Label.TextProperty, "Description");
				descriptionLabel.Style = (Style)FindResource("LabelGreyFieldStyle");
				grid.Children.Add(descriptionLabel);

				frame.Content = grid;
				return frame;
			}

			/// <summary>
			/// Walks parentValues in order and returns the first VisualElement dictionary that has
			/// the key. It then tries the application resources and throws KeyNotFoundException if
			/// neither has the key. Non-visual entries in parentValues are skipped.
			/// </summary>
			private object FindResource(string key)
			{
				if (parentValues != null)
				{
					foreach (object parent in parentValues)
					{
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
							return value;
					}
				}

				if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue))
					return appValue;

				throw new KeyNotFoundException(key);
			}
		}

		private sealed partial class DataTemplateContext
		{
			/// <summary>
			/// Holds the same two fields as the loader classes below: ancestor objects for resource
			/// lookup and the owning page.
			/// </summary>
			internal object[] parentValues;
			internal JobCostingDetail root;
		}

        /// <summary>
        /// Builds the activity card, with the same layout as the phase and stage cards. Here the
        /// template lambda closes over the page directly instead of going through a loader object.
        /// </summary>
        DataTemplate LoadDataTemplate() {
			// Lookup order: page resources, then application resources, and otherwise null. A null
			// Style leaves the label with its default appearance, while a null colour fails at the
			// Color cast.
			object FindStaticResource(string key)
			{
				if (Resources != null && Resources.TryGetValue(key, out object value))
					return value;
				if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
					return value;
				return null;
			}

			// The lambda runs once per card the list creates. FindStaticResource is therefore
			// called again for every card instead of once per template.
			DataTemplate d1 = new DataTemplate(() =>
			{
				// Create views with bindings for displaying each property.
				Frame frame = new Frame {
					CornerRadius = 8,
					Margin = new Thickness(5, 5, 5, 5),
					Padding = new Thickness(0, 0, 0, 0),
					BackgroundColor = Color.White,
					OutlineColor = Color.Gray,
					HasShadow = false
				};
				TapGestureRecognizer picker_tap_gesture_recognizer = new TapGestureRecognizer();
				// Subscribes the page's ActivitySelected handler. A tap passes the frame as
				// sender, which the handler relies on for its cast.
				picker_tap_gesture_recognizer.Tapped += ActivitySelected;
				frame.GestureRecognizers.Add(picker_tap_gesture_recognizer);

				Grid grid = new Grid {
					Padding = new Thickness(0, 0, 0, 0)
				};	

				RowDefinition rowDefinition1 = new RowDefinition();
				rowDefinition1.Height = new GridLength(40);
				
				grid.RowDefinitions.Add(rowDefinition1);
				ColumnDefinition columnDefinition1 = new ColumnDefinition();
				columnDefinition1.Width = new GridLength(40);
				
				grid.ColumnDefinitions.Add(columnDefinition1);
				ColumnDefinition columnDefinition2 = new ColumnDefinition();
				columnDefinition2.Width = GridLength.Star;
				
				grid.ColumnDefinitions.Add(columnDefinition2);
				
				BoxView boxView1 = new BoxView();
				Grid.SetRow(boxView1, 0);
				Grid.SetColumn(boxView1, 0);
				boxView1.CornerRadius = new CornerRadius(8);
				// The cast throws if "ObbezoGrey" is missing or not a Color, because a null
				// cannot be unboxed to Color.
				boxView1.BackgroundColor = (Color)FindStaticResource("ObbezoGrey");
				boxView1.Margin = new Thickness(1, 1, 0, 1);
				grid.Children.Add(boxView1);
				Label label1 = new Label();
				Grid.SetRow(label1, 0);
				Grid.SetColumn(label1, 0);
				label1.SetBinding(Label.TextProperty, new Binding("Sequence"));
				label1.HorizontalOptions = LayoutOptions.Center;
				label1.VerticalOptions = LayoutOptions.Center;
				label1.Margin = new Thickness(0, 0, 0, 0);
				label1.Style = (Style)FindStaticResource("LabelWhiteMediumFieldStyle");
				grid.Children.Add(label1);
				
				Label label2 = new Label();
				Grid.SetRow(label2, 0);
				Grid.SetColumn(label2, 1);
				label2.SetBinding(Label.TextProperty, new Binding("Description"));
				label2.Margin = new Thickness(10, 0, 0, 0);
				label2.HorizontalOptions = LayoutOptions.StartAndExpand;
				label2.VerticalOptions = LayoutOptions.Center;
				label2.LineBreakMode = LineBreakMode.TailTruncation;
				label2.Style = (Style)FindStaticResource("LabelGreyFieldStyle");
				grid.Children.Add(label2);
				

				frame.Content = grid;
				return frame;
			});
			return d1;
		}

        private sealed partial class cp
        {
            /// <summary>
            /// Builds the operation-header card. Its grid has two equal star rows and columns of
            /// 30, star and star. The grey badge with Sequence fills column 0 across both rows, ID
            /// and DueDate share the top row, and Description fills the bottom row across columns 1
            /// and 2.
            /// </summary>
            internal object LoadDataTemplate()
            {
                Xamarin.Forms.TapGestureRecognizer tapGestureRecognizer;
                Xamarin.Forms.RowDefinition rowDefinition;
                Xamarin.Forms.RowDefinition rowDefinition1;
                Xamarin.Forms.ColumnDefinition columnDefinition;
                Xamarin.Forms.ColumnDefinition columnDefinition1;
                Xamarin.Forms.ColumnDefinition columnDefinition2;
                Xamarin.Forms.BoxView boxView;
                Xamarin.Forms.Label label;
                Xamarin.Forms.Label label1;
                Xamarin.Forms.StackLayout stackLayout;
                Xamarin.Forms.Label label2;
                Xamarin.Forms.Label label3;
                Xamarin.Forms.Grid grid;
                Xamarin.Forms.Frame frame;
                frame = new Xamarin.Forms.Frame();
                frame.CornerRadius = 8f;
                frame.Margin = new Xamarin.Forms.Thickness(5d);
                frame.Padding = new Xamarin.Forms.Thickness(0d);
                frame.BackgroundColor = Xamarin.Forms.Color.White;
                frame.OutlineColor = Xamarin.Forms.Color.Gray;
                frame.HasShadow = false;
                tapGestureRecognizer = new Xamarin.Forms.TapGestureRecognizer();
                // Uses root, so this loader must be created with root set, as InitializeComponent
                // does.
                tapGestureRecognizer.Tapped += new System.EventHandler(root.OperationHeaderSelected);
                frame.GestureRecognizers.Add(tapGestureRecognizer);
                grid = new Xamarin.Forms.Grid();
                grid.Padding = new Xamarin.Forms.Thickness(0d);
                rowDefinition = new Xamarin.Forms.RowDefinition();
                // Both rows use one star, so they split the card's height equally. The row height
                // follows from the auto-fitted content, not from a fixed value.
                rowDefinition.Height = new Xamarin.Forms.GridLength(1d, Xamarin.Forms.GridUnitType.Star);
                grid.RowDefinitions.Add(rowDefinition);
                rowDefinition1 = new Xamarin.Forms.RowDefinition();
                rowDefinition1.Height = new Xamarin.Forms.GridLength(1d, Xamarin.Forms.GridUnitType.Star);
                grid.RowDefinitions.Add(rowDefinition1);
                columnDefinition = new Xamarin.Forms.ColumnDefinition();
                // An absolute width of 30 makes this badge narrower than the 40-unit badge on the
                // phase, stage and activity cards.
                columnDefinition.Width = new Xamarin.Forms.GridLength(30d);
                grid.ColumnDefinitions.Add(columnDefinition);
                columnDefinition1 = new Xamarin.Forms.ColumnDefinition();
                columnDefinition1.Width = new Xamarin.Forms.GridLength(1d, Xamarin.Forms.GridUnitType.Star);
                grid.ColumnDefinitions.Add(columnDefinition1);
                columnDefinition2 = new Xamarin.Forms.ColumnDefinition();
                columnDefinition2.Width = new Xamarin.Forms.GridLength(1d, Xamarin.Forms.GridUnitType.Star);
                grid.ColumnDefinitions.Add(columnDefinition2);
                boxView = new Xamarin.Forms.BoxView();
                boxView.SetValue(Xamarin.Forms.Grid.RowProperty, 0);
                boxView.SetValue(Xamarin.Forms.Grid.ColumnProperty, 0);
                // RowSpan 2 stretches the badge down the full card height next to both text rows.
                boxView.SetValue(Xamarin.Forms.Grid.RowSpanProperty, 2);
                boxView.CornerRadius = new Xamarin.Forms.CornerRadius(8d);
                boxView.BackgroundColor = (Xamarin.Forms.Color)FindResource("ObbezoGrey");
                boxView.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(1d, 1d, 0d, 1d));
                grid.Children.Add(boxView);
                label = new Xamarin.Forms.Label();
                label.SetValue(Xamarin.Forms.Grid.RowProperty, 0);
                label.SetValue(Xamarin.Forms.Grid.ColumnProperty, 0);
                label.SetValue(Xamarin.Forms.Grid.RowSpanProperty, 2);
                label.SetBinding(Xamarin.Forms.Label.TextProperty, "Sequence");
                label.Style = (Xamarin.Forms.Style)FindResource("LabelWhiteMediumFieldStyle");
                label.HorizontalOptions = Xamarin.Forms.LayoutOptions.Center;
                label.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;
                grid.Children.Add(label);
                stackLayout = new Xamarin.Forms.StackLayout();
                stackLayout.SetValue(Xamarin.Forms.Grid.RowProperty, 0);
                stackLayout.SetValue(Xamarin.Forms.Grid.ColumnProperty, 1);
                // The stack spans columns 1 and 2, so the date label placed in column 2 shares its
                // space. The date is end-aligned, while the ID is start-aligned.
                stackLayout.SetValue(Xamarin.Forms.Grid.ColumnSpanProperty, 2);
                stackLayout.Orientation = Xamarin.Forms.StackOrientation.Horizontal;
                label1 = new Xamarin.Forms.Label();
                // The horizontal stack holds only this ID label.
                label1.SetBinding(Xamarin.Forms.Label.TextProperty, "ID");
                label1.Style = (Xamarin.Forms.Style)FindResource("LabelFieldValueStyle");
                label1.HorizontalOptions = Xamarin.Forms.LayoutOptions.Start;
                label1.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;
                label1.Margin = new Xamarin.Forms.Thickness(10d, 5d, 0d, 0d);
                label1.LineBreakMode = Xamarin.Forms.LineBreakMode.TailTruncation;
                stackLayout.Children.Add(label1);
                grid.Children.Add(stackLayout);
                label2 = new Xamarin.Forms.Label();
                label2.SetValue(Xamarin.Forms.Grid.RowProperty, 0);
                label2.SetValue(Xamarin.Forms.Grid.ColumnProperty, 2);
                // The format applies only to the text.
                label2.SetBinding(Xamarin.Forms.Label.TextProperty, "DueDate", stringFormat: "{0:dd/MM/yyyy}");
                label2.Style = (Xamarin.Forms.Style)FindResource("LabelGreyFieldStyle");
                // Like the sibling bindings, this reads the card's header directly.
                label2.SetBinding(Xamarin.Forms.Label.TextColorProperty, "DateBG");
                label2.HorizontalOptions = Xamarin.Forms.LayoutOptions.End;
                label2.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;
                label2.Margin = new Xamarin.Forms.Thickness(0d, 5d, 10d, 0d);
                grid.Children.Add(label2);
                label3 = new Xamarin.Forms.Label();
                label3.SetValue(Xamarin.Forms.Grid.RowProperty, 1);
                label3.SetValue(Xamarin.Forms.Grid.ColumnProperty, 1);
                label3.SetValue(Xamarin.Forms.Grid.ColumnSpanProperty, 2);
                // The bottom row spans both star columns, with 10-unit side margins, and truncates
                // long descriptions at the tail.
                label3.SetBinding(Xamarin.Forms.Label.TextProperty, "Description");
                label3.Style = (Xamarin.Forms.Style)FindResource("LabelGreyFieldStyle");
                label3.Margin = new Xamarin.Forms.Thickness(10d, 0d, 10d, 0d);
                label3.HorizontalOptions = Xamarin.Forms.LayoutOptions.StartAndExpand;
                label3.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;
                label3.LineBreakMode = Xamarin.Forms.LineBreakMode.TailTruncation;
                grid.Children.Add(label3);
                frame.Content = grid;
                return frame;
            }

            /// <summary>
            /// Searches parentValues like StageTemplateLoader does, but ends with the application
            /// dictionary's indexer instead of TryGetValue and a throw. There is no null check on
            /// Application.Current before that call.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is Xamarin.Forms.VisualElement element
                            && element.Resources != null
                            && element.Resources.TryGetValue(key, out var value))
                        {
                            return value;
                        }
                    }
                }

                return Xamarin.Forms.Application.Current.Resources[key];
            }
        }

        /// <summary>
        /// Builds only the visual tree. Job, selections and phases are left as the view model
        /// provides them.
        /// </summary>
        public JobCostingDetail()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Content of the popup opened through the ActivityStoppedPopup binding: a centred fixed
        /// confirmation message on a white stack with 10-unit side margins.
        /// </summary>
        private DataTemplate CreateActivityStoppedTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(10, 0, 10, 0)
                };

                var message = new Label
                {
                    Text = "Project Activity Stopped/Paused Successfully.",
                    LineBreakMode = LineBreakMode.WordWrap,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Style = FindStyle("LabelGreenTitleStyle"),
                    Margin = new Thickness(5, 0, 5, 0)
                };

                layout.Children.Add(message);
                return layout;
            });
        }

        /// <summary>
        /// Returns the local entry if present, otherwise the application entry. The as-cast turns a
        /// missing key, or a value that is not a Style, into null instead of throwing.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var local))
                return local as Style;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var shared))
                return shared as Style;

            return null;
        }

        
        private sealed partial class SubOperationTemplate {
            
            /// <summary>
            /// Builds the "My Operations" card with the same grid as the operation-header card. All
            /// views are created first and placed afterwards, and the sequence badge binds
            /// SequenceNo instead of Sequence.
            /// </summary>
            internal object LoadDataTemplate() {
                var __frame = new Xamarin.Forms.Frame();
                var __tapGesture = new Xamarin.Forms.TapGestureRecognizer();
                var __grid = new Xamarin.Forms.Grid{
                    Padding = new Xamarin.Forms.Thickness(0)
                };
                var __rowdef1 = new Xamarin.Forms.RowDefinition();
                var __rowdef2 = new Xamarin.Forms.RowDefinition();
                var __coldef1 = new Xamarin.Forms.ColumnDefinition();
                var __coldef2 = new Xamarin.Forms.ColumnDefinition();
                var __coldef3 = new Xamarin.Forms.ColumnDefinition();
                var __boxview = new Xamarin.Forms.BoxView{
                    CornerRadius = new Xamarin.Forms.CornerRadius(8),
                    BackgroundColor = (Xamarin.Forms.Color)FindResource("ObbezoGrey"),
                    Margin = new Xamarin.Forms.Thickness(1, 1, 0, 1)
                };
                var __label1 = new Xamarin.Forms.Label{
                    Style = (Xamarin.Forms.Style)FindResource("LabelWhiteMediumFieldStyle"),
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.Center,
                    VerticalOptions = Xamarin.Forms.LayoutOptions.Center
                };
                // SequenceNo is the sequence property on JobCostingOperation items, whereas the
                // other cards bind Sequence.
                __label1.SetBinding(Xamarin.Forms.Label.TextProperty, "SequenceNo");
                var __stacklayout1 = new Xamarin.Forms.StackLayout{
                    Orientation = Xamarin.Forms.StackOrientation.Horizontal
                };
                var __label2 = new Xamarin.Forms.Label{
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.Start,
                    VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
                    Margin = new Xamarin.Forms.Thickness(10, 5, 0, 0),
                    LineBreakMode = Xamarin.Forms.LineBreakMode.TailTruncation,
                    Style = (Xamarin.Forms.Style)FindResource("LabelFieldValueStyle")
                };
                __label2.SetBinding(Xamarin.Forms.Label.TextProperty, "ID");
                var __label3 = new Xamarin.Forms.Label{
                    Margin = new Xamarin.Forms.Thickness(0, 5, 10, 0),
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.End,
                    VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
                    Style = (Xamarin.Forms.Style)FindResource("LabelGreyFieldStyle")
                };
                // Same date format and DateBG colour binding as on the operation-header card, so
                // both lists show due dates alike.
                __label3.SetBinding(Xamarin.Forms.Label.TextProperty, "DueDate", stringFormat: "{0:dd/MM/yyyy}");
                __label3.SetBinding(Xamarin.Forms.Label.TextColorProperty, "DateBG");
                var __label4 = new Xamarin.Forms.Label{
                    Margin = new Xamarin.Forms.Thickness(10, 0, 10, 0),
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.StartAndExpand,
                    VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
                    LineBreakMode = Xamarin.Forms.LineBreakMode.TailTruncation,
                    Style = (Xamarin.Forms.Style)FindResource("LabelGreyFieldStyle")
                };
                __label4.SetBinding(Xamarin.Forms.Label.TextProperty, "Description");
                __frame.CornerRadius = 8;
                __frame.Margin = new Xamarin.Forms.Thickness(5);
                __frame.Padding = new Xamarin.Forms.Thickness(0);
                __frame.BackgroundColor = Xamarin.Forms.Color.White;
                __frame.OutlineColor = Xamarin.Forms.Color.Gray;
                __frame.HasShadow = false;
                // Routes taps to the page's SubOperationSelected through root, which
                // InitializeComponent sets when creating this template.
                __tapGesture.Tapped += root.SubOperationSelected;
                __frame.GestureRecognizers.Add(__tapGesture);
                // The string "*" converts to one star, which gives the same value as the
                // GridLength(1, Star) used in cp.
                __rowdef1.Height = (Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*");
                __grid.RowDefinitions.Add(__rowdef1);
                __rowdef2.Height = (Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*");
                __grid.RowDefinitions.Add(__rowdef2);
                // The string "30" converts to an absolute width of 30, matching the badge column
                // of the operation-header card.
                __coldef1.Width = (Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("30");
                __grid.ColumnDefinitions.Add(__coldef1);
                __coldef2.Width = (Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*");
                __grid.ColumnDefinitions.Add(__coldef2);
                __coldef3.Width = (Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*");
                __grid.ColumnDefinitions.Add(__coldef3);
                Grid.SetRow(__boxview, 0);
                Grid.SetColumn(__boxview, 0);
                // The box and the sequence label both span two rows, placed in the same order as
                // in cp, so the label draws over the badge.
                Grid.SetRowSpan(__boxview, 2);
                __grid.Children.Add(__boxview);
                Grid.SetRow(__label1, 0);
                Grid.SetColumn(__label1, 0);
                Grid.SetRowSpan(__label1, 2);
                __grid.Children.Add(__label1);
                Grid.SetRow(__stacklayout1, 0);
                Grid.SetColumn(__stacklayout1, 1);
                Grid.SetColumnSpan(__stacklayout1, 2);
                __stacklayout1.Children.Add(__label2);
                __grid.Children.Add(__stacklayout1);
                Grid.SetRow(__label3, 0);
                Grid.SetColumn(__label3, 2);
                __grid.Children.Add(__label3);
                Grid.SetRow(__label4, 1);
                Grid.SetColumn(__label4, 1);
                Grid.SetColumnSpan(__label4, 2);
                __grid.Children.Add(__label4);
                // Setting ContentProperty through SetValue has the same effect as assigning the
                // frame's Content.
                __frame.SetValue(Xamarin.Forms.ContentView.ContentProperty, __grid);
                return __frame;
            }
            
            /// <summary>
            /// Looks only in root's dictionary and then in the application's, and returns null if
            /// neither has the key. It does not take a parentValues list.
            /// </summary>
            private object FindResource(string key) {
                object value;
                // Checking root for null first lets this lookup fall through to the application
                // when no page is attached.
                if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out value))
                    return value;
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                return null;
            }
        }
        private sealed partial class StageTemplateLoader
        {
            /// <summary>
            /// Searched in order by FindResource. InitializeComponent passes an array holding only
            /// the page.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// The page that supplies StageSelected as the tap target for each stage card.
            /// </summary>
            internal JobCostingDetail root;
        }

        private sealed partial class cp
        {
            /// <summary>
            /// Ancestors searched by cp's FindResource. InitializeComponent passes only the page
            /// here as well.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// The page whose OperationHeaderSelected handler each operation-header card subscribes
            /// to.
            /// </summary>
            internal JobCostingDetail root;
        }

        private sealed partial class SubOperationTemplate
        {
            /// <summary>
            /// The sole link to the page: it supplies both the tap handler and the first resource
            /// dictionary searched.
            /// </summary>
            internal JobCostingDetail root;
        }

        /// <summary>
        /// Builds the page in code: the project header, one list per level (phases, stages,
        /// activities, operation headers and the user's operations), the rate, timer and
        /// start/stop buttons, the "stopped" popup, and a busy layer shown while IsBusy is true.
        /// </summary>
        private void InitializeComponent()
        {
            var booleanInverter = new BooleanInverter();
            Resources = new ResourceDictionary();
            Resources.Add("BooleanInverter", booleanInverter);
            Title = "Project Detail";
            Padding = new Thickness(0);

            var rootLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };

            var detailLayout = new StackLayout { Margin = new Thickness(5), Padding = new Thickness(0) };
            detailLayout.SetBinding(IsVisibleProperty, new Binding("IsBusy", converter: booleanInverter));

            var jobNumberLabel = new Label { Style = LookupResource("LabelFieldValueStyle") as Style, Margin = new Thickness(5, 5, 5, 0) };
            jobNumberLabel.SetBinding(Label.TextProperty, "Job.JobNumber");
            detailLayout.Children.Add(jobNumberLabel);
            var jobDescriptionLabel = new Label { Style = LookupResource("LabelGreyFieldStyle") as Style, Margin = new Thickness(5, 0, 5, 5), LineBreakMode = LineBreakMode.WordWrap };
            jobDescriptionLabel.SetBinding(Label.TextProperty, "Job.Description");
            detailLayout.Children.Add(jobDescriptionLabel);

            var resetButton = new Button { Text = "Reset", Style = LookupResource("ButtonGrayButtonStyle") as Style, CornerRadius = 8, HorizontalOptions = LayoutOptions.End };
            resetButton.Clicked += ResetClicked;
            detailLayout.Children.Add(resetButton);

            detailLayout.Children.Add(CreateLevelList("Phases", "Phases", CreatePhaseTemplate()));
            detailLayout.Children.Add(CreateLevelList("Stages", "Stages", new DataTemplate(new StageTemplateLoader { root = this, parentValues = new object[] { this } }.LoadDataTemplate)));
            detailLayout.Children.Add(CreateLevelList("Activities", "Activities", LoadDataTemplate()));
            detailLayout.Children.Add(CreateLevelList("Operations", "OperationHeaders", new DataTemplate(new cp { root = this, parentValues = new object[] { this } }.LoadDataTemplate)));
            detailLayout.Children.Add(CreateLevelList("My Operations", "SubOperations", new DataTemplate(new SubOperationTemplate { root = this }.LoadDataTemplate)));

            var rateCombo = new SfComboBox { Watermark = "Select Rate", DisplayMemberPath = "Name", IsEditableMode = false, HeightRequest = 40, Margin = new Thickness(5) };
            rateCombo.SetBinding(SfComboBox.DataSourceProperty, "Rates");
            rateCombo.SetBinding(SfComboBox.SelectedItemProperty, new Binding("SelectedRate", BindingMode.TwoWay));
            detailLayout.Children.Add(rateCombo);

            var timerLabel = new Label { Style = LookupResource("LabelGreenTitleStyle") as Style, HorizontalOptions = LayoutOptions.Center };
            timerLabel.SetBinding(Label.TextProperty, "CurrentActiveTime");
            timerLabel.SetBinding(IsVisibleProperty, "OperationActive");
            detailLayout.Children.Add(timerLabel);

            var buttonGrid = new Grid { Margin = new Thickness(5) };
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var startButton = new Button { Text = "START", Style = LookupResource("ButtonGreenButtonStyle") as Style, CornerRadius = 8 };
            startButton.Clicked += Start_Clicked;
            startButton.SetBinding(IsEnabledProperty, "StartButtonEnabled");
            buttonGrid.Children.Add(startButton, 0, 0);
            var endButton = new Button { Text = "STOP/PAUSE", Style = LookupResource("ButtonGreenButtonStyle") as Style, CornerRadius = 8 };
            endButton.Clicked += End_Clicked;
            endButton.SetBinding(IsEnabledProperty, "EndButtonEnabled");
            buttonGrid.Children.Add(endButton, 1, 0);
            detailLayout.Children.Add(buttonGrid);

            var scrollView = new ScrollView { Content = detailLayout };
            AbsoluteLayout.SetLayoutFlags(scrollView, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(scrollView, new Rectangle(0, 0, 1, 1));
            rootLayout.Children.Add(scrollView);

            var stoppedPopup = new SfPopupLayout
            {
                PopupView = new PopupView
                {
                    ShowHeader = false,
                    ShowFooter = false,
                    HeightRequest = 150,
                    WidthRequest = 400,
                    AnimationMode = AnimationMode.None,
                    ContentTemplate = CreateActivityStoppedTemplate()
                }
            };
            stoppedPopup.SetBinding(SfPopupLayout.IsOpenProperty, "ActivityStoppedPopup");
            AbsoluteLayout.SetLayoutFlags(stoppedPopup, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(stoppedPopup, new Rectangle(0, 0, 1, 1));
            rootLayout.Children.Add(stoppedPopup);

            var busyLayout = new StackLayout { Margin = new Thickness(0), Padding = new Thickness(0), BackgroundColor = Color.Transparent };
            AbsoluteLayout.SetLayoutFlags(busyLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(busyLayout, new Rectangle(0, 0, 1, 1));
            busyLayout.SetBinding(IsVisibleProperty, "IsBusy");
            busyLayout.Children.Add(new Syncfusion.SfBusyIndicator.XForms.SfBusyIndicator
            {
                Title = "Loading Project...",
                AnimationType = Syncfusion.SfBusyIndicator.XForms.AnimationTypes.MovieTimer,
                Scale = 1.5,
                BackgroundColor = Color.Transparent,
                TextColor = (Color)LookupResource("ObbezoGreen"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            });
            rootLayout.Children.Add(busyLayout);

            Content = rootLayout;
        }

        /// <summary>
        /// A titled list of one level of the project.
        /// </summary>
        private View CreateLevelList(string title, string itemsPath, DataTemplate itemTemplate)
        {
            // Places the list 5 units below the previous section, with its green title label above
            // it.
            var layout = new StackLayout { Margin = new Thickness(0, 5, 0, 0) };
            layout.Children.Add(new Label { Text = title, Style = LookupResource("LabelGreenTitleStyle") as Style, Margin = new Thickness(5, 0, 5, 0) });
            // DynamicHeight lets each card size itself to its content, so the two-row operation
            // cards can be taller than the 40-unit single-row cards.
            var list = new Syncfusion.ListView.XForms.SfListView
            {
                AutoFitMode = Syncfusion.ListView.XForms.AutoFitMode.DynamicHeight,
                ItemTemplate = itemTemplate
            };
            // The items path resolves against the page's binding context. For example, the "My
            // Operations" list binds SubOperations, and the phase list binds Phases.
            list.SetBinding(Syncfusion.ListView.XForms.SfListView.ItemsSourceProperty, itemsPath);
            layout.Children.Add(list);
            return layout;
        }
    }
}

