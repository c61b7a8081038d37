/*
 * Cell type whose whole layout is declared in its paired XAML.
 */
namespace Obbezo.Xam.SFDC.Controls
{
    public partial class BatchSerialViewCell : BaseViewCell
    {
        public BatchSerialViewCell()
        {
            // Builds the XAML elements; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
