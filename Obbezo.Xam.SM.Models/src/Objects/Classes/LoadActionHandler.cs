/*
 * Declares a delegate taking an async action, loading text and an optional completion source
 * defaulting to null.
 */
using System;
using System.Threading.Tasks;

namespace Obbezo.Xam.SM.Models.Objects.Classes
{
    public delegate Task LoadActionHandler(Func<Task> action, string loadingText, TaskCompletionSource<bool> tcs = null);
}
