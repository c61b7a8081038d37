/*
 * Plain Xamarin.Forms menu models: a list row bundling the command, icon, label and colour to
 * show, and a master page entry giving a title, an icon path and a page type.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Models.Objects.Infrastructure
{
	public class ListMenuItem
	{
		public ICommand Command { get; set; }
		public FileImageSource Icon { get; set; }
		public string Text { get; set; }
		public Color Color { get; set; }
	}

    public class MasterPageItem
    {
        public string Title { get; set; }

        public string IconSource { get; set; }

        /// <summary>
        /// Holds a Type, not a page instance.
        /// </summary>
        public System.Type TargetType { get; set; }
    }

}
