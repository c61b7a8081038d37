/*
 * Collects a serial or batch identification number and a quantity for one warehouse item level and
 * returns them to the caller through a TaskCompletionSource the caller awaits. Adding completes
 * the task with a new TraceableItem and cancelling completes it with null; both then pop the modal
 * page. For non-batch items, adding first rejects a number already among the level's serials.
 */
using Obbezo.Xam.SM.DevicesFeatures;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Stock;
using Obbezo.Xam.SM.ViewModels.Base;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.ViewModels.Stock
{
	public class AddTraceableItemVM : NavigationVM
	{
		private string _identificationNo;
		public string IdentificationNo
		{
			get { return _identificationNo; }
			set
			{
				// Editing the number or quantity also raises a change for AddSerialCommand, whose
				// getter builds a new command, so bindings pick up a fresh can-execute.
				if (string.Equals(_identificationNo, value, StringComparison.Ordinal)) return;
				_identificationNo = value;
				OnPropertyChanged("AddSerialCommand");
				OnPropertyChanged();
			}
		}

		private decimal _quantity = 1;
		public decimal Quantity
		{
			get { return _quantity; }
			set
			{
				if (decimal.Equals(_quantity, value)) return;
				_quantity = value;
				OnPropertyChanged("AddSerialCommand");
				OnPropertyChanged();
			}
		}

		private bool _isBatch;
		public bool IsBatch
		{
			get { return _isBatch; }
			set
			{
				if (_isBatch == value) return;
				_isBatch = value;
				OnPropertyChanged();
			}
		}

		private WarehouseItemLevel _whItemLevel;
		private WarehouseItemLevel WHItemLevel
		{
			get { return _whItemLevel; }
			set
			{
				if (Equals(_whItemLevel, value)) return;
				_whItemLevel = value;
				OnPropertyChanged();
			}
		}

		private CaseAppointment _appointment;
		private CaseAppointment Appointment
		{
			get { return _appointment; }
			set
			{
				if (Equals(_appointment, value)) return;
				_appointment = value;
				OnPropertyChanged();
			}
		}

		public delegate AddTraceableItemVM Factory(WarehouseItemLevel whItemLevel, TaskCompletionSource<TraceableItem> tcs, CaseAppointment apt = null);

		public AddTraceableItemVM(IUnitOfWork oService, ILocalRepository repo, IErrorHandler errorHandler, WarehouseItemLevel whItemLevel, TaskCompletionSource<TraceableItem> tcs, CaseAppointment apt = null) : base(oService, repo, errorHandler)
		{
			WHItemLevel = whItemLevel;
			// Batch items skip the duplicate-serial check in AddSerialCommandAct.
			IsBatch = whItemLevel.StockItem.TraceableType == StockItem.ObbezoTraceableType.Batch;
			TaskCompletion = tcs;
			Appointment = apt;
		}

		private TaskCompletionSource<TraceableItem> _tcs;
		private TaskCompletionSource<TraceableItem> TaskCompletion
		{
			get { return _tcs; }
			set
			{
				if (Equals(_tcs, value)) return;
				_tcs = value;
				OnPropertyChanged();
			}
		}

		public ICommand CancelCommand => new Command(async () =>
		{
			// TrySetResult does not throw if the task has already completed, so cancelling after
			// an add leaves the first result in place.
			TaskCompletion?.TrySetResult(null);
			await PopModalAsync();
		});

		/// <summary>
		/// Completes with null but leaves the page open.
		/// </summary>
		public void CancelSelection()
		{
			TaskCompletion?.TrySetResult(null);
		}

		public ICommand AddSerialCommand => new RelayCommand(AddSerialCommandAct, AddSerialCommandCanExecute, this);

		private async void AddSerialCommandAct()
		{
			try
			{
				// The match ignores case, so "ab12" entered against a stored "AB12" is rejected
				// with an alert and the task stays pending.
				if (!IsBatch && WHItemLevel.Serials.Any(c => c.IdentificationNo.ToLower() == IdentificationNo?.ToLower()))
				{
					RequestAlert("Serial Already Recorded", "This serial number already exists in stock and cannot be added again.", "OK", SMSoundPlayer.Sounds.Error);
					return;
				}

				// Both stock and selected quantity take the entered amount.
				TaskCompletion?.TrySetResult(new TraceableItem()
				{
					IdentificationNo = IdentificationNo,
					QuantityInStock = Quantity,
					QuantitySelected = Quantity
				});
				await PopModalAsync();
			}
			catch (Exception ex)
			{
				ErrorHandler.HandleError(ex, "");
			}
		}

		private bool AddSerialCommandCanExecute()
		{
			// For example, Quantity 0 or an empty number disables adding.
			return Quantity > 0 && !string.IsNullOrEmpty(IdentificationNo);
		}
	}
}
