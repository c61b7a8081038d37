/*
 * Shows one attachment's details: the constructor builds the XAML layout, creates a view model for
 * the attachment through an Autofac-resolved factory, and binds the page to it.
 */
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.ViewModels;
using Autofac;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Views.Infrastructure
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachmentDetailPage : SMContentPage
    {
        AttachmentDetailVM ViewModel;

        public AttachmentDetailPage(Attachment attachment)
        {
            InitializeComponent();

            // Assigning one instance to both the field and BindingContext means the XAML bindings
            // and the page's code share the same view model.
            BindingContext = ViewModel = AppContainer.Container.Resolve<AttachmentDetailVM.Factory>()(attachment);
        }
    }
}
