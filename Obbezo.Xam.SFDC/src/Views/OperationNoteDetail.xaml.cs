/*
 * Page for showing an existing operation note read-only or entering a new one. The constructor
 * hands the note, its operation and the mode to the view model, and Save checks the title before
 * handing off to the view model.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.ViewModels;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperationNoteDetail : ViewPage<OperationNoteDetailVM>
    {
        public OperationNoteDetail(OperationNote operationNote, Operation operation, bool isNew)
        {
            InitializeComponent();
            ViewModel.OperationNote = operationNote;
            // A new note gets saving and editing; an existing one gets neither.
            ViewModel.SaveButtonEnabled = isNew;
            ViewModel.ReadOnly = !isNew;
            ViewModel.Operation = operation;
        }

        private void SaveButton_Clicked(object sender, EventArgs e)
        {
            // A blank or whitespace-only title stops the save, showing a red placeholder prompt
            // and refocusing the entry.
            if (string.IsNullOrWhiteSpace(Title.Text))
            {
                Title.Placeholder = "Title is required";
                Title.PlaceholderColor = Color.Red;
                Title.Focus();
                return;
            }

            ViewModel.SaveOperationNote();
        }

        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            // Leaves the page without saving.
            Navigation.PopAsync();
        }
    }
}
