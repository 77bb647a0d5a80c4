using System;
using System.Collections.Generic;

namespace SolviZa.ScenarioFrameworkCore
{
    public static class SafeDispose
    {
        /// <summary>
        /// Checks if an object is null before disposing it. Sets it to null afterwards.
        /// </summary>
        public static void Dispose<TDisposable>(ref TDisposable disposable)
            where TDisposable : class, IDisposable
        {
            if (disposable != null)
            {
                disposable.Dispose();
                disposable = null;
            }
        }

        /// <summary>
        /// Disposes objects, then clears a Dictionary.
        /// </summary>
        public static void DisposeDictionary<TKey, TValue>(Dictionary<TKey, TValue> dict)
            where TValue : IDisposable
        {
            if (dict == null)
            {
                return;
            }

            // A null value in the dictionary would throw here.
            foreach (TValue value in dict.Values)
            {
                value.Dispose();
            }
            dict.Clear();
        }

        /// <summary>
        /// Disposes objects, then clears an IList or ICollection.
        /// </summary>
        public static void DisposeList<TDisposable>(IList<TDisposable> list)
            where TDisposable : IDisposable
        {
            if (list == null)
            {
                return;
            }

            foreach (TDisposable disposable in list)
            {
                disposable.Dispose();
            }
            list.Clear();
        }
    }
}
