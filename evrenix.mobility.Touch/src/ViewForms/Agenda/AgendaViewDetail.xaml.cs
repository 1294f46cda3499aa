/*
 * Builds the item template for a row of agenda day cells. Each cell shows a short day name above a
 * 30×30 circle that holds a tappable layout with the day number. Data triggers on the item's
 * IsSelectedDay and IsCurrentDay flags recolor the circle and the number. A tap sends the day item
 * to the page's own ChangeDayCommand. Fonts and colors are looked up first in the page's
 * resources, then in the application's.
 */
using evrenix.mobility.Touch.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaViewDetail : ContentPage, IBasePage
    {
        private DataTemplate CreateDayTemplate()
        {
            // The factory runs once for each item the template is applied to, so every cell gets
            // its own controls and triggers, and FindStaticResource is called again for each cell.
            return new DataTemplate(() =>
            {
                var container = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 5,
                    Padding = new Thickness(5)
                };

                var dayNameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    FontFamily = (string)FindStaticResource("RegularFont"),
                    FontSize = (double)FindStaticResource("DefaultTextSize"),
                    TextColor = Color.Black
                };
                // The format adds a trailing period to the bound name, so "Mon" is shown as
                // "Mon.".
                dayNameLabel.SetBinding(Label.TextProperty, new Binding("DayShortName", stringFormat: "{0}."));
                container.Children.Add(dayNameLabel);

                // A corner radius of 15, half the 30-unit size, makes the frame a circle. Clipping
                // keeps the inner layout's colored background inside that circle.
                var dayFrame = new Frame
                {
                    WidthRequest = 30,
                    HeightRequest = 30,
                    CornerRadius = 15f,
                    HasShadow = false,
                    Padding = new Thickness(0),
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.White,
                    IsClippedToBounds = true
                };

                var dayLayout = new CustomTappedStackLayout
                {
                    TappedBackgroundColor = (Color)FindStaticResource("RollOver"),
                    Orientation = StackOrientation.Vertical,
                    BackgroundColor = Color.White,
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill
                };
                // The cell's binding context is the day item, so the command is taken from the
                // page's BindingContext through source: this rather than from the item.
                dayLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("BindingContext.ChangeDayCommand", source: this));
                // The "." path passes the whole day item as the command parameter.
                dayLayout.SetBinding(CustomTappedStackLayout.CommandParameterProperty, new Binding("."));

                // The selected and unselected triggers set the same background property, so the
                // circle follows IsSelectedDay both ways.
                var selectedDayTrigger = new DataTrigger(typeof(StackLayout))
                {
                    Binding = new Binding("IsSelectedDay"),
                    Value = "True"
                };
                selectedDayTrigger.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = FindStaticResource("BlueElectriqueEvrenix")
                });
                dayLayout.Triggers.Add(selectedDayTrigger);

                var unselectedDayTrigger = new DataTrigger(typeof(StackLayout))
                {
                    Binding = new Binding("IsSelectedDay"),
                    Value = "False"
                };
                unselectedDayTrigger.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = Color.White
                });
                dayLayout.Triggers.Add(unselectedDayTrigger);

                // CenterAndExpand options with centered text alignment place the number in the
                // middle of the circle.
                var dayNumberLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.Black,
                    FontFamily = (string)FindStaticResource("RegularFont"),
                    FontSize = (double)FindStaticResource("MediumTextSize")
                };
                dayNumberLabel.SetBinding(Label.TextProperty, new Binding("Date.Day"));

                // Three triggers set the number's text color: black when unselected, the resource
                // blue when the item is the current day, and white when selected.
                var unselectedTextTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("IsSelectedDay"),
                    Value = "False"
                };
                unselectedTextTrigger.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = Color.Black
                });
                dayNumberLabel.Triggers.Add(unselectedTextTrigger);

                var currentDayTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("IsCurrentDay"),
                    Value = "True"
                };
                currentDayTrigger.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = FindStaticResource("BlueElectriqueEvrenix")
                });
                dayNumberLabel.Triggers.Add(currentDayTrigger);

                var selectedTextTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("IsSelectedDay"),
                    Value = "True"
                };
                selectedTextTrigger.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = Color.White
                });
                dayNumberLabel.Triggers.Add(selectedTextTrigger);

                dayLayout.Children.Add(dayNumberLabel);
                dayFrame.Content = dayLayout;
                container.Children.Add(dayFrame);

                return container;
            });
        }

        /// <summary>
        /// Returns the value from the page's own Resources when the key is there. Otherwise it
        /// returns the value from the application's resources. Callers cast the result, so a value
        /// of another type fails at that cast.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // The ResourceDictionary indexer throws KeyNotFoundException when the application's
            // resources lack the key too.
            return Application.Current.Resources[key];
        }
        /// <summary>
        /// Gives IBasePage callers a public way to run the page's protected OnAppearing logic.
        /// </summary>
        public void ApplyOnAppearing()
        {
            OnAppearing();
        }
    }
}
