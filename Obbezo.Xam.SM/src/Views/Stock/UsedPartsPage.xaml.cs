/*
 * Builds the page by loading its XAML markup in the constructor.
 */
using Obbezo.Xam.SM.Models.Objects.Stock;

namespace Obbezo.Xam.SM.Views.Stock
{
    public partial class UsedPartsPage
    {
        public UsedPartsPage()
        {
            InitializeComponent();
        }
    }
}
