/*
 * An internal class with no members, holding no data or behaviour.
 */
namespace Obbezo.Xam.SM.Models.Interfaces
{
    class IScanHandler
    {
    }
}
