/*
 * Names fourteen access rights with explicit numbers 0 to 13, so each member keeps its number if
 * the list is reordered.
 */
namespace Obbezo.Xam.SFDC.Models.Classes
{
    public enum Permissions
    {
        AccessAddStock = 0,
        AccessInternalIssue = 1,
        AccessJobIssue = 2,
        AccessKitting = 3,
        AccessPOP = 4,
        AccessPutAway = 5,
        AccessSOP = 6,
        AccessStocktake = 7,
        AccessWOP = 8,
        AccessStockTransferDespatch = 9,
        AccessStockTransferReceipt = 10,
        AccessStockTransfer = 11,
        AccessSOPReturns = 12,
        AccessPOPDespatch = 13
    }
}
