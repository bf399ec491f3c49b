using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace SollaRo.Razl.Support
{
  /// <summary>
  /// Only adds are locked. Reads go unlocked straight to the ConcurrentDictionary base, which
  /// is safe to read while another thread adds.
  /// </summary>
  internal class ThreadSafeAddDictionary<TKey, TValue> : ConcurrentDictionary<TKey, TValue>
  {
    private readonly object lockObject = new object();

    public void SafeAddIfNotContains(TKey key, TValue value)
    {
      // Double check for an add.  Most cases it will already be added so do not perform a lock like we normally would do.
      if (!base.ContainsKey(key))
      {
        lock (lockObject)
        {
          // Checked again under the lock, so concurrent callers add once and never hit a
          // duplicate-key exception.
          if (!base.ContainsKey(key))
            base.TryAdd(key, value);
        }
      }
    }
  }
}
