/*
 * Lists warehouses from the unit of work with search support. Choosing one hands it to the
 * callback supplied at construction and then pops the page.
 */
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Stock;
using Obbezo.Xam.SM.ViewModels.Base;
using Obbezo.Xam.SM.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.ViewModels
{
	public class WarehouseListVM : ListWithSearchVM<Warehouse>
	{
		private bool _allowWarehouseChange;

		public bool AllowWarehouseChange
		{
			get { return _allowWarehouseChange; }
			set
			{
				if (_allowWarehouseChange == value) return;
				_allowWarehouseChange = value;
				OnPropertyChanged();
			}
		}

		private readonly Action<Warehouse> OnComplete;
		private bool RequiresUpdate = true;

		public WarehouseListVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, Action<Warehouse> onComplete) : base(uow, repo, errorHandler)
		{
			OnComplete = onComplete;
		}

		public delegate WarehouseListVM Factory(Action<Warehouse> onComplete);

		public override string LoadingMessage => "Loading Warehouse List";

		/// <summary>
		/// The callback runs before the page is popped. A null callback just closes the page. The
		/// cast throws if the selected item is not a Warehouse.
		/// </summary>
		public override ICommand ItemSelectedCommand => new NoOverlapCommand(async item =>
		{
			OnComplete?.Invoke((Warehouse)item);

			await PopAsync();
		});


		protected override async Task<IEnumerable<Warehouse>> LoadDataInternal()
		{
			// Warehouses come from the unit of work, not from the local repository.
			return await UoW.GetWarehouses();
		}
	}
}
