/*
 * Two exception types that carry only a message. NotFound404Exception derives from
 * FriendlyWebException, so a handler for the base type also catches it.
 */
using System;

namespace Obbezo.Xam.SFDC.Models.Classes
{
    public class FriendlyWebException : Exception
    {
        public FriendlyWebException(string msg)
            : base(msg)
        {
        }
    }

    public class NotFound404Exception : FriendlyWebException
    {
        public NotFound404Exception(string msg)
            : base(msg)
        {
        }
    }
}
