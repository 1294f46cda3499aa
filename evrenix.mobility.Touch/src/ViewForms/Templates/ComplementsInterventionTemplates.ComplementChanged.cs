/*
 * Adds an event to this partial resource dictionary that passes a complement intervention to
 * subscribers.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace evrenix.mobility.Touch.ViewForms.Templates
{
    public partial class ComplementsInterventionTemplates : ResourceDictionary
    {
        /// <summary>
        /// The event's delegate is null until a handler subscribes, so raising it needs a null
        /// check.
        /// </summary>
        public event Action<IComplementIntervention> InterventionComplementChanged;
    }
}
