/*
 * Shape of an error body, deserialized by GenerateException to choose which exception to throw.
 */
using System;

namespace Obbezo.Xam.SFDC.Models.Infrastructure
{
    public class ResponseError
    {
        public string ExceptionMessage { get; set; }
        public string Message { get; set; }
        public string Type { get; set; }
        public string ExceptionType { get; set; }

    }
}
