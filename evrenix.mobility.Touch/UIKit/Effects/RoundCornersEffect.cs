// RoundCornersEffect: rounds the corners of the view it is set on. The attached property
// CornerRadius (in XAML effects:RoundCornersEffect.CornerRadius="10", or SetValue in code) adds
// the effect to the view's Effects while it is above 0 and removes it at 0. The drawing belongs
// to the platform effect registered as "evrenix.RoundCornersEffect" (ResolutionGroupName
// "evrenix"), which reads the radius with GetCornerRadius; without one it draws nothing.
using System.Linq;
using Xamarin.Forms;

namespace evrenix.mobility.UIKit.Effects
{
    public class RoundCornersEffect : RoutingEffect
    {
        public const string EFFECT_ID = "evrenix.RoundCornersEffect";

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.CreateAttached("CornerRadius", typeof(int), typeof(RoundCornersEffect), 0,
                propertyChanged: OnCornerRadiusChanged);

        public RoundCornersEffect() : base(EFFECT_ID)
        {
        }

        public static int GetCornerRadius(BindableObject view)
        {
            return (int)view.GetValue(CornerRadiusProperty);
        }

        public static void SetCornerRadius(BindableObject view, int value)
        {
            view.SetValue(CornerRadiusProperty, value);
        }

        private static void OnCornerRadiusChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is Element element))
            {
                return;
            }
            Effect effect = element.Effects.FirstOrDefault(e => e is RoundCornersEffect);
            if ((int)newValue > 0 && effect == null)
            {
                element.Effects.Add(new RoundCornersEffect());
            }
            else if ((int)newValue <= 0 && effect != null)
            {
                element.Effects.Remove(effect);
            }
        }
    }
}
