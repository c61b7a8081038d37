/*
 * Dependency contract with one parameterless call that shows a feedback dialog.
 */
namespace Obbezo.Xam.SFDC.Dependency
{
   public interface IFeedbackHandler
    {
        void ShowFeedbackDialog();
    }
}
