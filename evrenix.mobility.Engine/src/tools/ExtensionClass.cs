using System;
using System.Collections.Generic;

namespace tools
{
    /// <summary>
    /// Extension methods the engine calls on sequences.
    /// </summary>
    public static class ExtensionClass
    {
        /// <summary>
        /// Runs the action on each element, in order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T element in source)
                action(element);
        }
    }
}
