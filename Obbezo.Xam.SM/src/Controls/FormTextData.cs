namespace Obbezo.Xam.SM.Controls
{
    /// <summary>
    /// Read-only form field: a title with its Detail text; the same control as ServiceFormTextData.
    /// </summary>
    public class FormTextData : ServiceFormTextData
    {
    }
}
