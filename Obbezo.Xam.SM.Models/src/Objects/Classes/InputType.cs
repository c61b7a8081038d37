/*
 * Lists input kinds with implicit values from 0 (Default) to 8 (Url) in declaration order.
 */
namespace Obbezo.Xam.SM.Models.Objects.Classes
{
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
