// Trigger action that slides the element to the translation (X, Y) (Xamarin.Forms TranslateTo).
using Xamarin.Forms;

namespace evrenix.mobility.UIKit.Animations
{
    public class TranslateToAnimation : TriggerAction<VisualElement>
    {
        public double X { get; set; }
        public double Y { get; set; }
        /// <summary>Length in milliseconds.</summary>
        public uint Duration { get; set; } = 250;
        public Easing Easing { get; set; } = Easing.Linear;

        protected override async void Invoke(VisualElement sender)
        {
            await sender.TranslateTo(X, Y, Duration, Easing);
        }
    }
}
