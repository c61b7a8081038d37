/*
 * Chooses the cell template for each item in a list of serial items: batch-traced items get the
 * batch cell and all other traceable items get the plain serial cell. Both templates are built
 * once in the constructor and the same two instances are returned for every item.
 */
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Models.Objects.WorksOrders;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Obbezo.Xam.SFDC.DataTemplates
{
    public class SerialDataTemplateSelector : DataTemplateSelector
    {
        private bool initialised = false;

        private readonly DataTemplate BatchSerialViewCell;
        private readonly DataTemplate SerialViewCell;

        public SerialDataTemplateSelector()
        {
            BatchSerialViewCell = new DataTemplate(typeof(BatchSerialViewCell));
            SerialViewCell = new DataTemplate(typeof(SerialViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Runs only on the first selection: both shared templates receive this container's
            // binding context as their parent binding context, and later calls leave that value as
            // it is.
            if (!initialised)
            {
                initialised = true;
                BatchSerialViewCell.SetValue(Controls.BaseViewCell.ParentBindingContextProperty, container.BindingContext);
                SerialViewCell.SetValue(Controls.BaseViewCell.ParentBindingContextProperty, container.BindingContext);
            }

            // Items that are not a TraceableItem, null included, get no template.
            if ((item as TraceableItem) is TraceableItem ti)
            {
                switch (ti.TraceableTypeEnum)
                {
                    case TraceableType.Batch:
                        return BatchSerialViewCell;
                    // Any traceable type other than Batch falls through to the plain serial cell.
                    case TraceableType.Normal:
                    default:
                        return SerialViewCell;
                }
            }
            return null;
        }
    }
}
