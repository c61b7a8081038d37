using System;

namespace Obbezo.Xam.SM.Models.Objects.Classes
{
    /// <summary>
    /// The web API has no endpoint at the requested address, as an older server version answers
    /// for features it does not have.
    /// </summary>
    public class NotFound404Exception : Exception
    {
        public NotFound404Exception(string message) : base(message)
        {
        }
    }
}
