/*
 * Compiled XAML page bound to SelectContextVM that asks its view model to load data while the page
 * is being constructed.
 */
using System;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.ViewModels.Infrastructure;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectContext : Controls.ViewPage<SelectContextVM>
    {
        public SelectContext()
        {
            InitializeComponent();
            // Not awaited, so the constructor returns before loading finishes.
            LoadData();
        }
        private async void LoadData()
        {
            await ViewModel.LoadData(true);
        }
    }
}
