/*
 * Dependency contract exposing a read-only version string, with no setter declared.
 */
namespace Obbezo.Xam.SFDC.Dependency
{
    public interface IVersionNo
    {
        string Version { get; }
    }
}
