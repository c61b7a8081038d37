using System;

namespace Obbezo.Xam.Common.Models.Classes
{
    /// <summary>
    /// Error whose message is meant to be shown to the user unchanged. Serializable, so an error
    /// kept while offline is stored with its message and read back as an Exception.
    /// </summary>
    [Serializable]
    public class FriendlyWebException : Exception
    {
        public FriendlyWebException(string msg) : base(msg)
        {
        }
    }
}
