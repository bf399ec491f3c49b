/*
 * Small LINQ-style helpers for draining a concurrent queue, filling an observable collection and
 * dropping duplicates by key.
 */
using SollaRo.Razl.Domain;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Cryptography;

namespace SollaRo.Razl.Extensions {
	public static class EnumerableExtensions {
		/// <summary>
		/// Runs lazily: nothing leaves the queue until the result is enumerated, the cap is taken
		/// from the queue size at that moment, and fewer items come back if other consumers dequeue
		/// first.
		/// </summary>
		public static IEnumerable<T> TakeAndRemove<T>(this System.Collections.Concurrent.ConcurrentQueue<T> queue, int count) {
			count = Math.Min(queue.Count, count);
			for (int i = 0; i < count; i++) {
				if (queue.TryDequeue(out T item))
					yield return item;
			}
		}
		/// <summary>
		/// Adds the items one by one, in order, so each raises its own change notice.
		/// </summary>
		public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items) {
			foreach (var item in items)
				collection.Add(item);
		}
		public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector) {
			// Keeps the first element for each key under the default equality comparer; later
			// elements with a key already seen are skipped.
			HashSet<TKey> seenKeys = new HashSet<TKey>();
			foreach (TSource element in source)
				if (seenKeys.Add(keySelector(element)))
					yield return element;
		}
	}
}
