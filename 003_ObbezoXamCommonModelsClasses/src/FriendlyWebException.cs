using System;

namespace Obbezo.Xam.Common.Models.Classes
{
    /// <summary>
    /// Error whose message is meant to be shown to the user unchanged.
    /// </summary>
    public class FriendlyWebException : Exception
    {
        public FriendlyWebException(string msg) : base(msg)
        {
        }
    }
}
