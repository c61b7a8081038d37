namespace Obbezo.Xam.SM.Converters
{
    /// <summary>
    /// The same inversion as NegativeBooleanConverter, under the name the login and settings pages
    /// use.
    /// </summary>
    public class BooleanInverter : NegativeBooleanConverter
    {
    }
}
