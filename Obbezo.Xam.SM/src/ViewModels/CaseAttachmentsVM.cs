/*
 * Lists a case's attachments, oldest-modified first, and lets the user preview, add and delete
 * them. LoadDataInternal supplies the items for the ListVM base and fills the case's attachment
 * children from local storage only when they are not yet loaded. Adding asks the file coordinator
 * for a file of any type, saves it through the unit of work, shows a success toast and reloads.
 * Deleting works only for attachments that are still local: it removes them through the unit of
 * work and from the case's list, then reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.DevicesFeatures;
using Obbezo.Xam.SM.Interfaces;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Coordinators;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.UICoordinators;
using Obbezo.Xam.SM.ViewModels.Base;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.ViewModels
{
    public class CaseAttachmentsVM : ListVM<Attachment>
    {
        private WorkAppointment _Appointment;
        private CaseModel _Case;
        private ICommand _ItemSelectedCommand;
        private ICommand _DeleteAttachmentCommand;
        private IFileRequiredCoordinator _FileRequiredCoordinator;

        public CaseAttachmentsVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, IFileRequiredCoordinator fileRequiredCoordinator, WorkAppointment app) : base(uow, repo, errorHandler)
        {
            FileRequiredCoordinator = fileRequiredCoordinator;
            Appointment = app;
            Case = app.Case;
            // Preview failures go to the error handler so a bad file does not break the list.
            _ItemSelectedCommand = new Command<Attachment>(async item =>
            {
                try
                {
                    await FilePreviewCoordinator.PreviewFile(item);
                }
                catch (Exception e)
                {
                    ErrorHandler.HandleError(e);
                }
            });
            // The command passes its parameter as object; HandleAttachmentDeletion ignores
            // anything that is not an Attachment.
            DeleteAttachmentCommand = new Command(HandleAttachmentDeletion);
        }

        public WorkAppointment Appointment
        {
            get => _Appointment;
            set
            {
                if (object.Equals(_Appointment, value))
                {
                    return;
                }

                _Appointment = value;
                OnPropertyChanged(nameof(Appointment));
            }
        }

        public CaseModel Case
        {
            get => _Case;
            set
            {
                if (object.Equals(_Case, value))
                {
                    return;
                }

                _Case = value;
                OnPropertyChanged(nameof(Case));
            }
        }

        public override string LoadingMessage => "Loading Attachments";

        /// <summary>
        /// Runs synchronously and wraps the result in a completed task. When Attachments is null,
        /// PopulateChildren loads the case's children from the local repository first. Sorting is
        /// ascending by LastModified, so the newest attachment is last.
        /// </summary>
        protected override Task<IEnumerable<Attachment>> LoadDataInternal()
        {
            if (Case.Attachments == null)
            {
                LocalRepo.PopulateChildren(Case);
            }

            return Task.FromResult(Case.Attachments.OrderBy(c => c.LastModified).AsEnumerable());
        }

        public override ICommand ItemSelectedCommand => _ItemSelectedCommand;

        public ICommand DeleteAttachmentCommand { get => _DeleteAttachmentCommand; set { if (object.Equals(_DeleteAttachmentCommand, value)) return; _DeleteAttachmentCommand = value; OnPropertyChanged(nameof(DeleteAttachmentCommand)); } }

        public ICommand NewAttachmentCommand => new Command(async () =>
        {
            // The title and GetFileTypes.Any are passed to the coordinator's file picker; its
            // result goes straight to HandleMediaChoice.
            FileResult file = await FileRequiredCoordinator.GetFilePath("New Attachment", GetFileTypes.Any);

            await HandleMediaChoice(file);
        });

        private IFileRequiredCoordinator FileRequiredCoordinator { get => _FileRequiredCoordinator; set { if (object.Equals(_FileRequiredCoordinator, value)) return; _FileRequiredCoordinator = value; OnPropertyChanged(nameof(FileRequiredCoordinator)); } }

        private async Task HandleMediaChoice(FileResult file)
        {
            try
            {
                // A null result or an empty path adds nothing, shows no toast and skips the
                // reload.
                if (!string.IsNullOrEmpty(file?.Path))
                {
                    // The IsImage flag from the picker result is passed through with the path, and
                    // the attachment is added to this case.
                    await LoadAction(async () => await UoW.AddAttachment(file.Path, file.IsImage, Case), "Adding Attachment");

                    FormsToolkit.MessagingService.Current.SendMessage("DisplayToast", new ToastRequest(ToastRequest.ToastType.Success, "Success", "Attachment Added Successfully", 3));

                    await LoadData(true);
                }
            }
            catch (Exception e)
            {
                ErrorHandler.HandleError(e);
            }
        }

        /// <summary>
        /// This is async void because it serves as the Command's action. Every exception is caught
        /// inside, since none could reach a caller.
        /// </summary>
        private async void HandleAttachmentDeletion(object item)
        {
            try
            {
                if (item is Attachment attach)
                {
                    // Only local attachments can be removed; synced ones get an alert with the
                    // error sound instead.
                    if (attach.IsLocal)
                    {
                        // The yes/no answer decides whether RemoveLocalAttachment also deletes the
                        // file from the device.
                        bool deleteFile = await RequestYesNo("Confirm", "Would you also like to delete the local file?");

                        await LoadAction(() => UoW.RemoveLocalAttachment(attach, deleteFile), "Removing Attachment");

                        // LoadDataInternal reuses Case.Attachments once it is non-null, so without
                        // this removal the reload could still show the deleted attachment. The
                        // Contains check covers the case where the unit of work has already
                        // removed it.
                        if (Case.Attachments.Contains(attach))
                        {
                            Case.Attachments.Remove(attach);
                        }

                        await LoadData(true);
                    }
                    else
                    {
                        RequestAlert("Unable to Delete", "This attachment has synced and cannot be deleted.", "OK", SMSoundPlayer.Sounds.Error);
                    }
                }
            }
            catch (Exception e)
            {
                ErrorHandler.HandleError(e);
            }
        }
        
        /// <summary>
        /// Matches the constructor's last parameter, so a caller supplies only the work
        /// appointment.
        /// </summary>
        public delegate CaseAttachmentsVM Factory(WorkAppointment app);
    }
}
