/*
 * Declares three attribute types under the names and namespaces that C# nullable reference
 * annotations are recorded with, so this assembly carries its own definitions. The two nullable
 * attributes only hold the bytes passed to their constructors in read-only fields.
 */
using System;

namespace Microsoft.CodeAnalysis
{
    sealed class EmbeddedAttribute : global::System.Attribute { public EmbeddedAttribute(){} }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Attribute should not be emitted if no embedded code used it.
    /// </summary>
    [global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Delegate | global::System.AttributeTargets.Method | global::System.AttributeTargets.Interface | global::System.AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableContextAttribute : System.Attribute
    {
        public readonly byte Flag;
        public NullableContextAttribute(byte a)
        {
            Flag = a;
        }
    }

    /// <summary>
    /// Attribute should not be emitted if no embedded code used it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.GenericParameter | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;
        public NullableAttribute(byte a)
        {
            // A single byte becomes a one-element array, so 2 gives {2}, and readers see an array
            // from either constructor.
            NullableFlags = new byte[] { a };
        }
        public NullableAttribute(byte[] a)
        {
            // Keeps the caller's array reference, not a copy.
            NullableFlags = a;
        }
    }
}
