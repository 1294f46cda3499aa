/*
 * List item that adds an exception text to ModelItem.
 */
using System;

using core;

namespace evrenix.mobility.Touch
{
    public class LogModel : ModelItem
    {
        public string Exception { get; set; }
    }
}
