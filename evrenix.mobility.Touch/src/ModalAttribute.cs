/*
 * Class attribute, repeatable and not inherited. Its constructor takes a ModalPosition, CENTER by
 * default, and an animated flag, false by default.
 */
using System;

namespace evrenix.mobility.Touch
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class ModalAttribute : Attribute
    {
        public enum ModalPosition
        {
            TOP,
            BOTTOM,
            FULL,
            CENTER
        }

        public ModalAttribute(ModalPosition position = ModalPosition.CENTER, bool animated = false)
        { }
    }
}
