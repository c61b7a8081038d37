using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Obbezo.Xam.Common.Models.Classes;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Controls
{
    /// <summary>
    /// Asks for a free-text answer. OK passes the text to the request's OnCompleted once its
    /// Validate (if any) accepts it; an answer it rejects keeps the popup open. Cancel passes an
    /// empty string, which callers take as "no change".
    /// </summary>
    public partial class EditorPopup : PopupPage
    {
        private readonly MessagingServiceAskInput Request;

        public EditorPopup(MessagingServiceAskInput request)
        {
            InitializeComponent();
            Request = request;
            BindingContext = request;
            editor.Text = request.CurrentValue;
            okButton.Command = new Command(Submit);
            cancelButton.Command = new Command(Cancel);
        }

        private async void Submit()
        {
            var answer = editor.Text ?? "";
            if (Request.Validate != null && !Request.Validate(answer))
                return;

            await Navigation.PopPopupAsync();
            Request.OnCompleted?.Invoke(answer);
        }

        private async void Cancel()
        {
            await Navigation.PopPopupAsync();
            Request.OnCompleted?.Invoke("");
        }
    }
}
