/*
 * Records whether a cancel request has reached it since it was created. It subscribes to a
 * CancelManager event in the constructor and unsubscribes in Dispose, so it is meant to live in a
 * using block.
 */
using System;

namespace SollaRo.Razl.Services
{
    public class CancelTracker : IDisposable
    {
        private readonly CancelManager _manager;
        private readonly bool _isOnce;
        private readonly Action _additionalAction;

        public bool IsCancelled { get; set; }

        public CancelTracker(CancelManager manager, bool isOnce = true, Action additionalAction = null)
        {
            _manager = manager;
            _isOnce = isOnce;
            _additionalAction = additionalAction;

            IsCancelled = false;

            if (_isOnce)
            {
                // A CancelOnce tracker hears at most one request. After that request the manager
                // has already dropped this handler, so the removal in Dispose has nothing to
                // remove.
                _manager.CancelOnce += OnCancelled;
            }
            else
            {
                _manager.Cancelling += OnCancelled;
            }
        }

        private void OnCancelled(object sender, EventArgs e)
        {
            IsCancelled = true;

            if (_additionalAction != null)
            {
                _additionalAction();
            }
        }

        public void Dispose()
        {
            if (_isOnce)
            {
                _manager.CancelOnce -= OnCancelled;
            }
            else
            {
                _manager.Cancelling -= OnCancelled;
            }
        }

        public static implicit operator bool(CancelTracker tracker)
        {
            return tracker.IsCancelled;
        }
    }
}
