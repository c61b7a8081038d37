/*
 * Settings page for a SettingsVM view model. It builds two list item templates in code, each
 * showing a bound code field above the item's Description, and passes the save button and project
 * selection events on to the view model. Template properties create a new DataTemplate on every
 * read, and each label looks up its style by key when it is created.
 */
namespace Obbezo.Xam.SFDC.Views
{
    using Acr.UserDialogs;
    using Plugin.Media.Abstractions;
    using Obbezo.Xam.SFDC.Controls;
    using Obbezo.Xam.SFDC.ViewModels.Infrastructure;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Settings : ViewPage<SettingsVM>
    {
        public Settings() { InitializeComponent(); }

        #region Templates
        /// <summary>
        /// The factory runs once per displayed item; its top label binds to the item's JobNumber
        /// property.
        /// </summary>
        public DataTemplate JobTemplate => new DataTemplate(() => CreateItemLayout("JobNumber"));

        public DataTemplate CostCodeTemplate => new DataTemplate(() => CreateItemLayout("CostCode"));
        #endregion

        #region Methods
        /// <summary>
        /// codePath names the property bound to the top label, while the lower label binds
        /// Description in both templates.
        /// </summary>
        StackLayout CreateItemLayout(string codePath)
        {
            var layout = new StackLayout();

            var codeLabel = new Label
            {
                Margin = new Thickness(5, 0, 0, 0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Style = FindStyle("LabelFieldStyle"),
                HeightRequest = 25
            };
            codeLabel.SetBinding(Label.TextProperty, new Binding(codePath));
            layout.Children.Add(codeLabel);

            var descriptionLabel = new Label
            {
                Margin = new Thickness(15, -5, 0, 0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Style = FindStyle("LabelGreyFieldStyle"),
                HeightRequest = 25
            };
            descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
            layout.Children.Add(descriptionLabel);

            return layout;
        }

        /// <summary>
        /// Saves the settings; the view model validates them, checks the server version and then
        /// moves on to the PIN page.
        /// </summary>
        void Save_Clicked(object sender, System.EventArgs e)
        {
            ViewModel.SaveClose();
        }

        /// <summary>
        /// A newly chosen default project loads its project items to choose from.
        /// </summary>
        async void Project_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            await ViewModel.CollectProjectItems();
        }

        /// <summary>
        /// A key in the page's own resources wins over the same key in application resources; a
        /// missing key or a value that is not a Style gives null.
        /// </summary>
        Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var local))
                return local as Style;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var shared))
                return shared as Style;
            return null;
        }
        #endregion
    }
}
