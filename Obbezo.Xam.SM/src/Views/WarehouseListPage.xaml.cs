namespace Obbezo.Xam.SM.Views {
    public partial class WarehouseListPage : global::Obbezo.Xam.SM.Controls.SMContentPage {
        
        private global::Obbezo.Xam.SM.ViewModels.WarehouseListVM ViewModel;
        
        public WarehouseListPage(System.Action<global::Obbezo.Xam.SM.Models.Objects.Stock.Warehouse> onComplete) {
            this.InitializeComponent();
            this.BindingContext = this.ViewModel = global::Autofac.ResolutionExtensions.Resolve<global::Obbezo.Xam.SM.ViewModels.WarehouseListVM.Factory>(((global::Autofac.IComponentContext)(global::Obbezo.Xam.SM.Models.AppContainer.Container)))(onComplete);
        }
        
        protected override async void OnAppearing() {
            base.OnAppearing();
            await this.ViewModel.LoadData(true);
        }
    }
}
