/*
 * Converts images between System.Drawing, WPF and byte-array forms, and builds WPF images from a
 * URL, from a file's associated icon, or from the icon of an .exe found in a folder. The folder
 * and file lookups both go through Get_ImageSource_From_Icon. The URL, folder, file and icon
 * methods return null instead of throwing on failure.
 */
using HtmlAgilityPack;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace EVRINO.Belsatix.App.Main.Helpers
{
    public static class H_ImageWorks
    {
        public static BitmapImage? Get_BitmapImage_FromImage(System.Drawing.Image src)
        {
            using (var memStream = new MemoryStream())
            {
                // The image is re-encoded as BMP and copied into a fresh MemoryStream. Without the
                // OnLoad cache option, BitmapImage may keep reading from its stream, so that copy
                // is left open while memStream is disposed.
                src.Save(memStream, ImageFormat.Bmp);
                var result = new BitmapImage();
                result.BeginInit();
                result.StreamSource = new MemoryStream(memStream.ToArray());
                result.EndInit();
                return result;
            }
        }

        public static BitmapImage? Get_BitmapImage_FromBytes(byte[] filedata)
        {
            using (MemoryStream s = new MemoryStream())
            {
                var result = new BitmapImage();
                result.BeginInit();
                // The stream wraps the caller's array and is left open for the same reason as
                // above.
                result.StreamSource = new MemoryStream(filedata);
                result.EndInit();
                return result;
            }
        }

        public static byte[] Get_ByteArray_FromImage(System.Drawing.Image imageIn)
        {
            using (var memStream = new MemoryStream())
            {
                // RawFormat saves the image in the format it was loaded from; for example, a PNG
                // read from disk comes back as PNG bytes.
                imageIn.Save(memStream, imageIn.RawFormat);
                return memStream.ToArray();
            }
        }

        public static BitmapImage? Get_BitmapImage_FromUrl(string url)
        {
            try
            {
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                // UriKind.Absolute makes a relative path throw, which the catch turns into null.
                // For a web address, the download can still be in progress when the object is
                // returned.
                bitmapImage.UriSource = new Uri(url, UriKind.Absolute);
                bitmapImage.EndInit();

                return bitmapImage;
            }
            catch { return null; }
        }

        public static ImageSource? Get_ImageSource_From_FolderPath(string folderPath)
        {
            ImageSource? result = null;
            if (Directory.Exists(folderPath))
            {
                try
                {
                    // Получить первый исполняемый файл в папке
                    string? firstExePath = Directory.GetFiles(folderPath, "*.exe", SearchOption.AllDirectories)
                        .FirstOrDefault();

                    if (!string.IsNullOrWhiteSpace(firstExePath))
                    {
                        System.Drawing.Icon? icon = System.Drawing.Icon.ExtractAssociatedIcon(firstExePath);

                        if (icon != null)
                        {
                            return Get_ImageSource_From_Icon(icon);
                        }
                    }
                }
                catch { }
            }
            return result;
        }

        public static ImageSource? Get_ImageSource_From_FilePath(string filePath)
        {
            ImageSource? result = null;
            if (File.Exists(filePath))
            {
                try
                {
                    System.Drawing.Icon? icon = System.Drawing.Icon.ExtractAssociatedIcon(filePath);

                    if (icon != null)
                    {
                        return Get_ImageSource_From_Icon(icon);
                    }
                }
                catch { }
            }
            return result;
        }

        // Преобразование иконки в ImageSource
        public static ImageSource? Get_ImageSource_From_Icon(System.Drawing.Icon icon)
        {
            ImageSource? result = null;
            try
            {
                // The source rectangle covers the icon's own size, so a 32x32 icon yields a 32x32
                // bitmap.
                return icon != null ?
                        Imaging.CreateBitmapSourceFromHIcon(icon.Handle, new Int32Rect(0, 0, icon.Width, icon.Height), BitmapSizeOptions.FromEmptyOptions())
                        : result;
            }
            catch { }
            return result;
        }

        public static byte[] CompressImage(BitmapSource image, int quality)
        {
            // QualityLevel must be in the range 1 to 100. The output is JPEG, so any transparency
            // is lost.
            var encoder = new JpegBitmapEncoder
            {
                QualityLevel = quality
            };

            encoder.Frames.Add(BitmapFrame.Create(image));

            using (var ms = new MemoryStream())
            {
                encoder.Save(ms);
                return ms.ToArray();
            }
        }
    }
}
