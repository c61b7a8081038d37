/*
 * Exposes a read-only title and loading flag for a view model.
 */
namespace Obbezo.Xam.SM.Models.Objects.Interfaces
{
    public interface IViewModel
    {
        string Title { get; }

        bool IsLoading { get; }
    }
}
