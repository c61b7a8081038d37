namespace Obbezo.Xam.SFDC.Models.Web
{
    /// <summary>
    /// Result of a successful post: HttpCode is the status name (for example "OK") and Content
    /// the response body.
    /// </summary>
    public class HttpResponse
    {
        public string HttpCode { get; set; }
        public string Content { get; set; }
    }
}
