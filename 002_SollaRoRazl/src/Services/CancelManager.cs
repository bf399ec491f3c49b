/*
 * Broadcasts a cancel request to two kinds of subscriber: Cancelling handlers, which stay
 * subscribed across requests, and CancelOnce handlers, which are dropped when a request fires.
 * CreateTracker returns a CancelTracker that subscribes to one of the two.
 */
using System;

namespace SollaRo.Razl.Services
{
    public class CancelManager
    {
        public event EventHandler Cancelling
        {
            add
            {
                _cancelling += value;
            }
            remove
            {
                _cancelling -= value;
            }
        }

        private event EventHandler _cancelling;

        public event EventHandler CancelOnce
        {
            add
            {
                lock (this)
                {
                    _cancelOnce += value;
                }
            }
            remove
            {
                lock (this)
                {
                    _cancelOnce -= value;
                }
            }
        }

        private event EventHandler _cancelOnce;

        public void RequestCancel(object sender)
        {
            var args = new EventArgs();

            // Copied to a local so that a handler removed between the null check and the call
            // cannot leave a null delegate to invoke.
            var cancelling = _cancelling;
            if (cancelling != null)
            {
                // Cancelling handlers run before any CancelOnce handler, on the thread that calls
                // RequestCancel.
                cancelling(sender, args);
            }

            // Taken and cleared in one step before invoking, so every CancelOnce handler is
            // called at most once and one subscribed meanwhile waits for the next request.
            EventHandler cancelOnce;
            lock (this)
            {
                cancelOnce = _cancelOnce;
                _cancelOnce = null;
            }
            if (cancelOnce != null)
            {
                cancelOnce(sender, args);
            }
        }

        public Services.CancelTracker CreateTracker(bool isOnce = true, Action additionalAction = null)
        {
            return new Services.CancelTracker(this, isOnce, additionalAction);
        }
    }
}
