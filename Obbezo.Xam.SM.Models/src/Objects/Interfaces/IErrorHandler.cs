/*
 * Declares an error handler returning a bool, with an optional action description defaulting to
 * empty and a quiet flag defaulting to false.
 */
using System;

namespace Obbezo.Xam.SM.Models.Objects.Interfaces {
    public interface IErrorHandler {
        bool HandleError ( Exception ex , string actionThatFailed = "" , bool quietly = false );
    }
}
