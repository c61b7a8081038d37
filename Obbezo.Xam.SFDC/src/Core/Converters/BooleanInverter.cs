using Obbezo.Xam.SFDC.Converters;

namespace Obbezo.Xam.SFDC.Core.Converters
{
    /// <summary>
    /// The name the pages use for the bool-inverting converter; the inversion itself is
    /// NegativeBooleanConverter's.
    /// </summary>
    public class BooleanInverter : NegativeBooleanConverter
    {
    }
}
