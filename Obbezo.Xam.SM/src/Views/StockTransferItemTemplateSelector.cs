/*
 * Picks the display template for a stock transfer item, based on whether it carries a real case
 * number.
 */
using Xamarin.Forms;
using Obbezo.Xam.SM.Models.Objects;

namespace Obbezo.Xam.SM.Views
{
    public class StockTransferItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate NoCaseTemplate { get; set; }
        public DataTemplate HasCaseTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var mg = (StockTransferItem)item;
            // A null, empty or "-" case number all count as having no case.
            if (string.IsNullOrEmpty(mg.CaseNumber)
                     || mg.CaseNumber == "-")
            { return NoCaseTemplate; }
            return HasCaseTemplate;
        }
    }
}
