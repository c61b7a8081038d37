/*
 * Shows the pending sync items from the local repository, oldest first, and lets the user upload
 * all of them, upload one, or delete one. Every action reloads the list afterwards. A
 * "RefreshSyncPage" message from elsewhere also triggers a reload. Deleting sends
 * "SyncItemRemoved", and a successful upload sends a "DisplayToast" message.
 */
using MvvmHelpers;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.ViewModels.Sync
{
	public class SyncPageVM : ListVM<SyncItem>, IViewModel
	{
		private bool _isModal;
		public bool IsModal
		{
			get { return _isModal; }
			set
			{
				if (_isModal == value) return;
				_isModal = value;
				OnPropertyChanged();
			}
		}

		public SyncPageVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler) : base(uow, repo, errorHandler)
		{
			// These commands are built once and cached, unlike CloseCommand and UploadCommand,
			// which are rebuilt on every get.
			_DeleteSyncItemCommand = new Command<SyncItem>(DeleteSyncItem);
			_UploadIndividualItemCommand = new Command<SyncItem>(UploadIndividualItem);
			// Subscribes on construction, replacing any earlier instance's handler for the refresh
			// message.
			RefreshView();
		}

		private Command _ItemSelectedCommand = new Command(() => { });
		private Command<SyncItem> _DeleteSyncItemCommand;
		private Command<SyncItem> _UploadIndividualItemCommand;

		private void RefreshView()
		{
			FormsToolkit.MessagingService.Current.Unsubscribe<string>("RefreshSyncPage");
			FormsToolkit.MessagingService.Current.Subscribe<string>("RefreshSyncPage", async (service, info) =>
			{
				// The message payload is ignored. Any refresh message just reloads the list.
				await LoadData(true);
			});
		}

		private async void DeleteSyncItem(SyncItem item)
		{
			if (await RequestYesNo("Confirm Sync Item Removal", "This may cause issues if later actions are reliant on this one succeeding. You will need to update your local data after clearing this list or you will be out of sync. Do you wish to continue?"))
			{
				// The item is removed locally before others are notified, so listeners already see
				// it gone.
				LocalRepo.DeleteByID(item);
				FormsToolkit.MessagingService.Current.SendMessage("SyncItemRemoved", "");
				await LoadData(true);
			}
		}

		private async void UploadIndividualItem(SyncItem item)
		{
			try
			{
				await LoadAction(async () =>
				{
					// Only the loaded list entry with the same SyncItemID is passed, not a fresh
					// repository read.
					await UoW.UploadChanges(ListItems.Where(x => x.SyncItemID == item.SyncItemID));
				}, "Uploading Data");
				FormsToolkit.MessagingService.Current.SendMessage("DisplayToast", new ToastRequest(ToastRequest.ToastType.Success, "Success", "Data Uploaded Successfully", 3));
			}
			catch (Exception exc)
			{
				ErrorHandler.HandleError(exc, "");
			}
			// The list reloads whether the upload succeeded or failed.
			await LoadData(true);
		}

		public override string LoadingMessage => "Loading Sync Items";

		public override ICommand ItemSelectedCommand => _ItemSelectedCommand;

		public ICommand DeleteSyncItemCommand => _DeleteSyncItemCommand;
		public ICommand UploadIndividualItemCommand => _UploadIndividualItemCommand;

		string IViewModel.Title => base.Title;

		protected override async System.Threading.Tasks.Task<IEnumerable<SyncItem>> LoadDataInternal()
		{
			// The method has no await, so it runs synchronously and returns a completed task.
			return LocalRepo.QueryList<SyncItem>(null, true).OrderBy(c => c.Time);
		}

		public ICommand CloseCommand => new RelayCommand(async () => await PopModalAsync());

		public ICommand UploadCommand => new Command(async () =>
		{
			// After a successful upload on a modal page, the page is popped, and this flag makes
			// finally skip reloading a page that is closing. If the upload fails, the flag stays
			// false and the list reloads.
			bool closing = false;
			try
			{
				await LoadAction(async () =>
				{
					await UoW.UploadChanges(ListItems);
				}, "Uploading Data");
				FormsToolkit.MessagingService.Current.SendMessage("DisplayToast", new ToastRequest(ToastRequest.ToastType.Success, "Success", "Data Uploaded Successfully", 3));
				if (IsModal)
				{
					closing = true;
					await PopModalAsync();
				}
			}
			catch (Exception exc)
			{
				ErrorHandler.HandleError(exc, "");
			}
			finally
			{
				if (!closing)
				{
					await LoadData(true);
				}
			}
		});

		public ICommand AddTestSyncItem => new Command(async () =>
		{
			// Inserts a dummy item stamped with the current time, announces it and reloads, so it
			// appears at the end of the time-ordered list.
			LocalRepo.Insert(new SyncItem() { Description = "Test", Time = DateTime.Now }, true);
			FormsToolkit.MessagingService.Current.SendMessage("SyncItemAdded", "Test");
			await LoadData(true);
		});
	}
}
