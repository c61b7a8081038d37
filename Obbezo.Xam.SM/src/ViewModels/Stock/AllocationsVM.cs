/*
 * Lists the allocations of one warehouse item level, each wrapped with the full traceable records
 * looked up for its serials in the local repository.
 */
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Stock;
using Obbezo.Xam.SM.ViewModels.Base;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using System.Threading.Tasks;
using Obbezo.Xam.SM.Models.Objects.Masterdata;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;

namespace Obbezo.Xam.SM.ViewModels.Stock
{
	public class AllocationsVM : ListVM<WarehouseAllocationWithHydratedSerials>
	{
		public delegate AllocationsVM Factory(WarehouseItemLevel whItemLevel);

		public AllocationsVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, WarehouseItemLevel whItemLevel) : base(uow, repo, errorHandler)
		{
			WHItemLevel = whItemLevel;
		}

		private WarehouseItemLevel _whItemLevel;
		public WarehouseItemLevel WHItemLevel
		{
			get { return _whItemLevel; }
			set
			{
				if (Equals(_whItemLevel, value)) return;
				_whItemLevel = value;
				OnPropertyChanged();
			}
		}

		public override string LoadingMessage => "Loading Allocations";

		/// <summary>
		/// Selecting an allocation does nothing.
		/// </summary>
		public override ICommand ItemSelectedCommand => new Command(() => { });

		 protected override Task<IEnumerable<WarehouseAllocationWithHydratedSerials>> LoadDataInternal()
		{
			// If Allocations is null, the task's result is null rather than an empty list. The
			// Select is deferred, so the repository lookups run only when the result is
			// enumerated. A serial with no matching TraceableBinItemID yields null.
			return Task.FromResult(WHItemLevel.Allocations?.Select(alloc => 
				new WarehouseAllocationWithHydratedSerials(alloc.Serials?.Select(d =>
					LocalRepo.SingleOrDefault<WarehouseTraceableItem>(e => e.TraceableBinItemID == d.TraceableBinItemID)), alloc)));
		}
	}
}
