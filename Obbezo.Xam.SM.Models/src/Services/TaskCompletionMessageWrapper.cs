using System.Threading.Tasks;

namespace Obbezo.Xam.SM.Models.Services
{
    /// <summary>
    /// A message payload whose subscriber reports back through Source when it has finished with
    /// Data.
    /// </summary>
    public class TaskCompletionMessageWrapper<TData, TResult>
    {
        public TaskCompletionMessageWrapper(TData data)
        {
            Data = data;
            Source = new TaskCompletionSource<TResult>();
        }

        public TData Data { get; }

        public TaskCompletionSource<TResult> Source { get; }
    }
}
