/*
 * Builds a modal text-entry page in code and returns a task that completes when the user leaves
 * that page. InputBox creates the labels, entry and buttons, pushes the page modally without
 * awaiting the push, focuses the entry, and returns the task of a TaskCompletionSource. Later, the
 * Submit and Cancel click handlers pop the modal and complete that task with the entered text or
 * null. The completion source is the only state the handlers share with the caller.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Controls
{
    public class InputControls
    {
        /// <summary>
        ///     Displays a modal form for a text entry of the message
        /// </summary>
        /// <param name="navigation">reference to the current navigation context</param>
        /// <param name="title">title for the message</param>
        /// <param name="text">instructions on what to enter</param>
        /// <returns>entered text, or null if they cancelled</returns>
        public static Task<string> InputBox(INavigation navigation, string title, string text)
        {
            // The returned task completes only from a button handler. TrySetResult returns false
            // instead of throwing if a later click finds the task already completed.
            var tcs = new TaskCompletionSource<string>();

            var lblTitle = new Label { Text = title };
            lblTitle.HorizontalOptions = LayoutOptions.Center;
            lblTitle.FontAttributes = FontAttributes.Bold;
            lblTitle.FontSize = Device.GetNamedSize(NamedSize.Large, lblTitle);

            var promplLbl = new Label { Text = text };
            promplLbl.FontSize = Device.GetNamedSize(NamedSize.Large, promplLbl);

            var txtInput = new Entry { Text = String.Empty };
            txtInput.FontSize = Device.GetNamedSize(NamedSize.Large, txtInput);

            var submitBtn = new Button { Text = "Submit" };
            submitBtn.HorizontalOptions = LayoutOptions.FillAndExpand;
            submitBtn.Clicked += async (s, e) =>
            {
                var result = txtInput.Text;
                // The result is set only after the modal has been popped, so a caller awaiting the
                // task resumes once the page is gone.
                await navigation.PopModalAsync();
                tcs.TrySetResult(result);
            };

            var cancelBtn = new Button { Text = "Cancel" };
            cancelBtn.HorizontalOptions = LayoutOptions.FillAndExpand;
            cancelBtn.Clicked += async (s, e) =>
            {
                await navigation.PopModalAsync();
                // A null result marks a cancel, while Submit with an untouched entry yields the
                // empty string set at creation.
                tcs.TrySetResult(null);
            };

            var btnStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            btnStack.HorizontalOptions = LayoutOptions.FillAndExpand;
            btnStack.Children.Add(cancelBtn);
            btnStack.Children.Add(submitBtn);

            var stack = new StackLayout();
            stack.Padding = new Thickness(50, 100, 50, 0);
            stack.VerticalOptions = LayoutOptions.StartAndExpand;
            stack.HorizontalOptions = LayoutOptions.FillAndExpand;
            stack.Orientation = StackOrientation.Vertical;
            stack.Children.Add(lblTitle);
            stack.Children.Add(promplLbl);
            stack.Children.Add(txtInput);
            stack.Children.Add(btnStack);

            var page = new ContentPage();
            page.Content = stack;
            // The push is not awaited, so focus is requested and the task returned while the page
            // may still be appearing.
            navigation.PushModalAsync(page);

            txtInput.Focus();

            return tcs.Task;

        }
    }
}
