namespace Obbezo.Xam.SM.Controls
{
    /// <summary>
    /// Form field heading (title over its content); the same control as ServiceControlHeading.
    /// </summary>
    public class FormControlHeading : ServiceControlHeading
    {
    }
}
