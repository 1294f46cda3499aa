/*
 * Loads a XAML resource dictionary of text sizes and font family names and exposes each entry
 * through a static property. The constructor first lets InitializeComponent fill the dictionary,
 * then replaces every OnPlatform<double> or OnPlatform<string> entry with the value that
 * conversion yields for the running platform. The static getters read entries by key through
 * App.GetResourceValue and cast the result, so they depend on that unwrapping having happened.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewForms;

namespace evrenix.mobility.Touch.ViewForms.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Fonts : ResourceDictionary
    {
        public Fonts()
        {
            // This must run before the loop, because it loads the XAML entries; until then Keys
            // holds nothing to convert.
            InitializeComponent();
            // The views built in C# read these entries as plain sizes and families, so each one
            // holds the running platform's value.
            foreach (var key in Keys.ToList())
            {
                // The keys are copied to a list first because writing this[key] while enumerating
                // the live Keys collection would throw. The implicit OnPlatform conversion returns
                // the entry for Device.RuntimePlatform, or the wrapper's default when that
                // platform has none. Entries of any other type are left as they are.
                if (this[key] is OnPlatform<double> size) this[key] = (double)size;
                else if (this[key] is OnPlatform<string> family) this[key] = (string)family;
            }
        }

        /// <summary>
        /// Every size getter follows this pattern: the running platform's value the dictionary
        /// holds. For example, 10 on Android.
        /// </summary>
        public static double SmallTextSize
        {
            get
            {
                // The cast throws if the key holds anything other than a double. The lookup runs
                // again on every read; nothing is cached.
                return (double)App.GetResourceValue("SmallTextSize");
            }
        }

        public static double DefaultTextSize
        {
            get
            {
                // The cast is an unboxing, so only a boxed double passes. A boxed int under the
                // key fails with InvalidCastException, as does an OnPlatform wrapper the
                // constructor did not replace, and a null result throws NullReferenceException.
                return (double)App.GetResourceValue("DefaultTextSize");
            }
        }

        public static double MediumTextSize
        {
            get
            {
                return (double)App.GetResourceValue("MediumTextSize");
            }
        }

        public static double BelowLargeTextSize
        {
            get
            {
                return (double)App.GetResourceValue("BelowLargeTextSize");
            }
        }

        public static double LargeTextSize
        {
            get
            {
                return (double)App.GetResourceValue("LargeTextSize");
            }
        }

        public static double TextHeaderSize
        {
            get
            {
                return (double)App.GetResourceValue("TextHeaderSize");
            }
        }

        public static double ExtraLargeTextSize
        {
            get
            {
                return (double)App.GetResourceValue("ExtraLargeTextSize");
            }
        }

        public static double StrongTextSize
        {
            get
            {
                return (double)App.GetResourceValue("StrongTextSize");
            }
        }

        public static double ButtonTextSize
        {
            get
            {
                return (double)App.GetResourceValue("ButtonTextSize");
            }
        }

        public static double ButtonExtraTextSize
        {
            get
            {
                return (double)App.GetResourceValue("ButtonExtraTextSize");
            }
        }

        public static double FloatingActionButtonTextSize
        {
            get
            {
                return (double)App.GetResourceValue("FloatingActionButtonTextSize");
            }
        }

        public static double FloatingActionButtonDefaultTextSize
        {
            get
            {
                return (double)App.GetResourceValue("FloatingActionButtonDefaultTextSize");
            }
        }

        public static double FloatingActionButtonSmallTextSize
        {
            get
            {
                return (double)App.GetResourceValue("FloatingActionButtonSmallTextSize");
            }
        }

        /// <summary>
        /// The string cast lets null through unchanged and throws only for a value of another type.
        /// </summary>
        public static string RegularFont
        {
            get
            {
                // Font getters return the platform string unchanged, for example
                // "FiraSans-Regular.ttf#Fira Sans" on Android.
                return (string)App.GetResourceValue("RegularFont");
            }
        }

        public static string RegularFontItalic
        {
            get
            {
                return (string)App.GetResourceValue("RegularFontItalic");
            }
        }

        public static string SemiBoldFont
        {
            get
            {
                return (string)App.GetResourceValue("SemiBoldFont");
            }
        }

        public static string SemiBoldFontItalic
        {
            get
            {
                return (string)App.GetResourceValue("SemiBoldFontItalic");
            }
        }

        public static string BoldFont
        {
            get
            {
                // The key names are string literals, so the compiler does not check them against
                // the XAML. Renaming an entry there means changing the matching literal here too.
                return (string)App.GetResourceValue("BoldFont");
            }
        }
    }
}
