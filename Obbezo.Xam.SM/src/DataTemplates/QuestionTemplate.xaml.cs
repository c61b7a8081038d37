/*
 * Code-behind for a FrameViewCell whose layout is built by InitializeComponent from its paired
 * XAML.
 */
namespace Obbezo.Xam.SM.DataTemplates {
    
    public partial class QuestionTemplate : global::Obbezo.Xam.SM.Controls.FrameViewCell {
        
        public QuestionTemplate() {
            InitializeComponent();
        }
    }
}
