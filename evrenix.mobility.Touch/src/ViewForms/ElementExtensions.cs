using System.Collections.Generic;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewForms
{
    public static class ElementExtensions
    {
        /// <summary>
        /// Enfants logiques d'un élément (pour un Frame, son contenu).
        /// </summary>
        public static IEnumerable<Element> GetChildren(this Element element)
        {
            return element.LogicalChildren;
        }
    }
}
