/*
 * Defines an internal attribute that holds a byte array of flags, built either by wrapping a
 * single byte in a one-element array or by taking a given array.
 */
using System;

#pragma warning disable

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(
        AttributeTargets.Class | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.GenericParameter | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte a)
        {
            NullableFlags = new byte[] { a };
        }

        public NullableAttribute(byte[] a)
        {
            // Only the array reference is stored, so later changes to the caller's array show
            // through here.
            NullableFlags = a;
        }
    }
}
