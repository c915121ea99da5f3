using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Pfim;

namespace AutoLoL.Logic.Parsers
{
    /// <summary>
    /// Turns image files into WPF bitmaps. Every result is frozen, so it can be made on a worker
    /// thread and shown on the UI thread.
    /// </summary>
    public static class ImageParser
    {
        public static BitmapSource DdsToBitmapSource(byte[] data)
        {
            using (var image = Dds.Create(data, new PfimConfig()))
            {
                return ToBitmapSource(image);
            }
        }

        public static BitmapSource TgaToBitmapSource(byte[] data)
        {
            using (var image = Targa.Create(data, new PfimConfig()))
            {
                return ToBitmapSource(image);
            }
        }

        /// <summary>
        /// Reads an image file (e.g. .png or .jpg). With cacheOnLoad the whole image is read at once
        /// and the file is closed; otherwise it is read when first shown.
        /// </summary>
        public static BitmapImage FileToBitmapImage(string path, bool cacheOnLoad)
        {
            var bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.CacheOption = cacheOnLoad ? BitmapCacheOption.OnLoad : BitmapCacheOption.OnDemand;
            bitmapImage.UriSource = new Uri(Path.GetFullPath(path));
            bitmapImage.EndInit();
            bitmapImage.Freeze();

            return bitmapImage;
        }

        /// <summary>
        /// Pfim gives the pixels in blue-green-red byte order, which the Bgr formats of WPF match.
        /// </summary>
        private static BitmapSource ToBitmapSource(IImage image)
        {
            PixelFormat pixelFormat;

            switch (image.Format)
            {
                case ImageFormat.Rgba32:
                    pixelFormat = PixelFormats.Bgra32;
                    break;
                case ImageFormat.Rgb24:
                    pixelFormat = PixelFormats.Bgr24;
                    break;
                case ImageFormat.Rgb8:
                    pixelFormat = PixelFormats.Gray8;
                    break;
                case ImageFormat.R5g6b5:
                    pixelFormat = PixelFormats.Bgr565;
                    break;
                case ImageFormat.R5g5b5:
                    pixelFormat = PixelFormats.Bgr555;
                    break;
                default:
                    throw new NotSupportedException(string.Format("Pixel format {0} is not supported.", image.Format));
            }

            var bitmapSource = BitmapSource.Create(image.Width, image.Height, 96, 96, pixelFormat, null, image.Data, image.Stride);
            bitmapSource.Freeze();

            return bitmapSource;
        }
    }
}
