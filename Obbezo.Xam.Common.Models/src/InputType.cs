namespace Obbezo.Xam.Common.Models.Classes
{
    /// <summary>
    /// The kind of text MessagingServiceAskInput asks for; the keyboard the prompt shows.
    /// </summary>
    public enum InputType
    {
        Default,
        Email,
        Name,
        Number,
        DecimalNumber,
        Password,
        NumericPassword,
        Phone,
        Url,
    }
}
