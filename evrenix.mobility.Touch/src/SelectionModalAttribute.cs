/*
 * Marker attribute for classes, repeatable and not inherited, taking no arguments and holding no
 * data.
 */
using System;

namespace evrenix.mobility.Touch
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class SelectionModalAttribute : Attribute
    {
        public SelectionModalAttribute()
        { }
    }
}
