using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.Cultures
{
    /// <summary>
    /// {Translate Key=x} or {Translate x}: the translated text of a key, through Trad; the key
    /// itself when no text stands for it.
    /// </summary>
    [ContentProperty(nameof(Key))]
    public class TranslateExtension : IMarkupExtension<string>
    {
        public string Key { get; set; }

        public string ProvideValue(IServiceProvider serviceProvider)
        {
            if (string.IsNullOrEmpty(Key))
                return string.Empty;
            return Trad.Localization(Key) ?? Key;
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
