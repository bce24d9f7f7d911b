// Stand-in for the client framework's cancellation token and its source; both hand on to
// System.Threading.
using System;

namespace Ace.Tasking.Cancellation
{
    public struct CancellationToken
    {
        private readonly System.Threading.CancellationToken token;

        public CancellationToken(System.Threading.CancellationToken token)
        {
            this.token = token;
        }

        /// <summary>Never cancelled.</summary>
        public static CancellationToken None => default;

        /// <summary>Runs the action on cancellation, at once when already cancelled.</summary>
        public void Register(Action action)
        {
            token.Register(action);
        }
    }

    public class CancellationTokenSource
    {
        private readonly System.Threading.CancellationTokenSource source = new System.Threading.CancellationTokenSource();

        public CancellationToken Token => new CancellationToken(source.Token);

        public void Cancel()
        {
            source.Cancel();
        }
    }
}
