using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaTemplates : ResourceDictionary
    {
        public AgendaTemplates()
        {
            // Loads the XAML styles and templates; lookups by key find nothing before this runs.
            InitializeComponent();
            // The agenda's time entry row, opened by a tap and deleted by a long press; the agenda's list is a CollectionView, so it takes the cell's view.
            Add("agenda-template-pointage", new DataTemplate(() => ((ViewCell)new PointageCellTemplate { parentValues = new object[] { this } }.LoadDataTemplate()).View));
        }
    }
}
