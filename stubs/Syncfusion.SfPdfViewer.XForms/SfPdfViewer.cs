// Stands in for Syncfusion.SfPdfViewer.XForms.SfPdfViewer and its Toolbar settings (package
// Syncfusion.Xamarin.SfPdfViewer): the properties PDFViewer.xaml sets. The viewer keeps the
// document stream bound to it; no page is rendered.
using System.IO;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    public class SfPdfViewer : View
    {
        public static readonly BindableProperty InputFileStreamProperty = BindableProperty.Create(nameof(InputFileStream), typeof(Stream), typeof(SfPdfViewer), null);
        public static readonly BindableProperty ToolbarProperty = BindableProperty.Create(nameof(Toolbar), typeof(Toolbar), typeof(SfPdfViewer), null);
        public static readonly BindableProperty EnableScrollHeadProperty = BindableProperty.Create(nameof(EnableScrollHead), typeof(bool), typeof(SfPdfViewer), true);
        public static readonly BindableProperty BookmarkNavigationEnabledProperty = BindableProperty.Create(nameof(BookmarkNavigationEnabled), typeof(bool), typeof(SfPdfViewer), true);

        public Stream InputFileStream { get => (Stream)GetValue(InputFileStreamProperty); set => SetValue(InputFileStreamProperty, value); }
        public Toolbar Toolbar { get => (Toolbar)GetValue(ToolbarProperty); set => SetValue(ToolbarProperty, value); }
        public bool EnableScrollHead { get => (bool)GetValue(EnableScrollHeadProperty); set => SetValue(EnableScrollHeadProperty, value); }
        public bool BookmarkNavigationEnabled { get => (bool)GetValue(BookmarkNavigationEnabledProperty); set => SetValue(BookmarkNavigationEnabledProperty, value); }
    }

    public class Toolbar
    {
        public bool Enabled { get; set; } = true;
    }
}
