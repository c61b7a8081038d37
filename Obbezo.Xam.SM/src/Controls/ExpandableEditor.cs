using Xamarin.Forms;

namespace Obbezo.Xam.SM.Controls
{
    /// <summary>
    /// Editor that grows with its text instead of scrolling inside a fixed height.
    /// </summary>
    public class ExpandableEditor : Editor
    {
        public ExpandableEditor()
        {
            AutoSize = EditorAutoSizeOption.TextChanges;
        }
    }
}
