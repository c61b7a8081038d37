/*
 * Declares begin, commit and cancel operations for a transaction.
 */
namespace Obbezo.Xam.SM.Models.Objects.Interfaces
{
    public interface ITransactional
    {
        void BeginTransaction();

        void CommitTransaction();

        void CancelTransaction();
    }
}
