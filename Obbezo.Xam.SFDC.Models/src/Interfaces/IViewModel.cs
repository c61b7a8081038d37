/*
 * Gives a view model's read-only title and loading flag.
 */
namespace Obbezo.Xam.SFDC.Models.Interfaces
{
    public interface IViewModel
    {
        string Title { get; }

        bool IsLoading { get; }
    }
}
