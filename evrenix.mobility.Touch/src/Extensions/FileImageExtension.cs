using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.Extensions
{
    /// <summary>
    /// {FileImage Path=x.png}: the image file of the app's resources named by Path.
    /// </summary>
    [ContentProperty(nameof(Path))]
    public class FileImageExtension : IMarkupExtension<FileImageSource>
    {
        public string Path { get; set; }

        public FileImageSource ProvideValue(IServiceProvider serviceProvider)
        {
            return Convert(Path);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }

        public static FileImageSource Convert(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            return (FileImageSource)ImageSource.FromFile(path);
        }
    }

    /// <summary>
    /// {File x.png}: the same as FileImage, the path given without a name.
    /// </summary>
    [ContentProperty(nameof(Path))]
    public class FileExtension : FileImageExtension
    {
    }

    /// <summary>
    /// {Icon Name=x.png}: an icon file of the app's resources.
    /// </summary>
    [ContentProperty(nameof(Name))]
    public class IconExtension : IMarkupExtension<FileImageSource>
    {
        public string Name { get; set; }

        public FileImageSource ProvideValue(IServiceProvider serviceProvider)
        {
            return FileImageExtension.Convert(Name);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }

    public static class ImageSourceExtensions
    {
        /// <summary>
        /// "x.png".Convert(): the image file named by the string.
        /// </summary>
        public static FileImageSource Convert(this string path)
        {
            return FileImageExtension.Convert(path);
        }
    }
}
