using System;

namespace Xamarin.Forms
{
    /// <summary>
    /// Names a constructor parameter that XAML sets as an attribute (CachingStrategy on the
    /// ListView subclasses); the XAML compiler matches it by its full name, and Xamarin.Forms keeps
    /// its own copy internal.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    internal sealed class ParameterAttribute : Attribute
    {
        public ParameterAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
