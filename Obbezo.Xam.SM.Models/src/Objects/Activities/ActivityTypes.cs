/*
 * Lists activity kinds with explicit numbers not in declaration order: TravelTo is 1, Work 2,
 * Unknown -1.
 */
namespace Obbezo.Xam.SM.Models.Objects.Activities
{
    public enum ActivityTypes
    {
        Break = 0,
        Work = 2,
        TravelTo = 1,
        TravelFrom = 3,
        Unknown = -1
    }
}
