namespace Obbezo.Xam.SFDC.Controls
{
    /// <summary>
    /// Row of a serial-numbered item: one unit per row, so it shows only the serial number; its
    /// Delete action runs the list view model's RemoveCommand, reached through
    /// ParentBindingContext.
    /// </summary>
    public partial class SerialViewCell : BaseViewCell
    {
        public SerialViewCell()
        {
            InitializeComponent();
        }
    }
}
