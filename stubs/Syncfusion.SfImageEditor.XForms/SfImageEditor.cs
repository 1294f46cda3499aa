// Stands in for Syncfusion.SfImageEditor.XForms.SfImageEditor (package
// Syncfusion.Xamarin.SfImageEditor): Source (bound in ImageEditor.xaml), ToolbarSettings.ToolbarItems
// (whose Text the page relabels) and the ImageSaving event. The editor shows the image and one
// button per toolbar item; the annotation items have no drawing engine behind them, the last (save)
// item raises ImageSaving with the image's bytes. If no handler cancels, the editor's own save to a
// gallery is skipped: this machine has none.
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Syncfusion.SfImageEditor.XForms
{
    public class SfImageEditor : ContentView
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(SfImageEditor), null);

        readonly StackLayout toolbar = new StackLayout { Orientation = StackOrientation.Horizontal };

        public SfImageEditor()
        {
            var image = new Image();
            image.SetBinding(Image.SourceProperty, new Binding(nameof(Source), source: this));
            Content = new StackLayout { Children = { image, toolbar } };

            ToolbarSettings = new ToolbarSettings();
            ToolbarSettings.ToolbarItems.Add(new EditorToolbarItem("Text"));
            ToolbarSettings.ToolbarItems.Add(new EditorToolbarItem("Path"));
            ToolbarSettings.ToolbarItems.Add(new EditorToolbarItem("Save", isSave: true));
            foreach (var item in ToolbarSettings.ToolbarItems)
            {
                var button = new Button();
                button.SetBinding(Button.TextProperty, new Binding(nameof(EditorToolbarItem.Text), source: item));
                if (item.IsSave)
                    button.Clicked += async (s, e) => await Save();
                toolbar.Children.Add(button);
            }
        }

        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }

        public ToolbarSettings ToolbarSettings { get; }

        public event EventHandler<ImageSavingEventArgs> ImageSaving;

        /// <summary>Hands the image to the ImageSaving handlers.</summary>
        public async Task Save()
        {
            Stream stream = null;
            if (Source is FileImageSource file && File.Exists(file.File))
                stream = new MemoryStream(File.ReadAllBytes(file.File));
            else if (Source is StreamImageSource streamSource && streamSource.Stream != null)
                stream = await streamSource.Stream(CancellationToken.None);
            if (stream == null)
                return;

            ImageSaving?.Invoke(this, new ImageSavingEventArgs(stream));
        }
    }

    public class ToolbarSettings
    {
        public ObservableCollection<EditorToolbarItem> ToolbarItems { get; } = new ObservableCollection<EditorToolbarItem>();
    }

    public class EditorToolbarItem : BindableObject
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(EditorToolbarItem), null);

        public EditorToolbarItem(string text, bool isSave = false)
        {
            Text = text;
            IsSave = isSave;
        }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        public bool IsSave { get; }
    }

    public class ImageSavingEventArgs : EventArgs
    {
        public ImageSavingEventArgs(Stream stream)
        {
            Stream = stream;
        }

        /// <summary>Set by a handler that saves the image itself.</summary>
        public bool Cancel { get; set; }

        public Stream Stream { get; }
    }
}
