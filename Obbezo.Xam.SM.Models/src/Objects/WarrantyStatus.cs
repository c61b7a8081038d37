/*
 * Lists warranty statuses; Either is 0 and so the default value of the type.
 */
namespace Obbezo.Xam.SM.Models.Objects {
	public enum WarrantyStatus {
		Either = 0,
		InWarranty = 1,
		OutOfWarranty = 2,
	}
}
