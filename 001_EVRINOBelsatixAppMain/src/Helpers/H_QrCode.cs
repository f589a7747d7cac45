/*
 * Builds a Wi-Fi QR code image. The SSID, password and optional security type go into a WIFI:
 * payload, QRCoder renders it as a Base64-encoded image, and that is decoded into a WPF
 * BitmapImage.
 */
using QRCoder;
using System;
using System.IO;
using System.Net.Http;
using System.Windows.Media.Imaging;

namespace EVRINO.Belsatix.App.Main.Helpers
{
    public class H_QrCode
    {
        public static BitmapImage? GetQrCode(string Ssid, string Password, string? SecurityType = null)
        {
            string? QrCodeByte_Base64 = WIFI_QR_BySsidPassword_AsBase64(Ssid, Password, SecurityType);
            return GetImage(QrCodeByte_Base64);
        }

        private static string EscapeWifiValue(string Value)
        {
            // Backslashes are escaped first so the backslashes added for the other characters are
            // not doubled again. For example, "a;b" becomes "a\;b".
            return Value.Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace(":", "\\:").Replace("\"", "\\\"");
        }

        private static string? WIFI_QR_BySsidPassword_AsBase64(string Ssid, string Password, string? SecurityType = null)
        {
            string Data;
            // With no security type the T field is omitted. When one is given, it is inserted
            // without escaping.
            if (SecurityType == null)
                Data = $"WIFI:S:{EscapeWifiValue(Ssid)};P:{EscapeWifiValue(Password)};";
            else
                Data = $"WIFI:S:{EscapeWifiValue(Ssid)};T:{SecurityType};P:{EscapeWifiValue(Password)};";

            using (QRCodeGenerator qrGenerator = new QRCodeGenerator())
            {
                // ECC level Q lets a code be read with roughly a quarter of it damaged, at the
                // cost of a denser pattern.
                QRCodeData qrCodeData = qrGenerator.CreateQrCode(Data, QRCodeGenerator.ECCLevel.Q);
                using (Base64QRCode qrCode = new Base64QRCode(qrCodeData))
                {
                    // 20 is the pixel size of each QR module in the rendered image.
                    return qrCode.GetGraphic(20) ?? "";
                }
            }
        }

        private static BitmapImage? GetImage(string QrData)
        {
            if (QrData != null)
            {
                byte[] bytes = Convert.FromBase64String(QrData);
                using (var ms = new MemoryStream(bytes))
                {
                    var image = new BitmapImage();
                    image.BeginInit();
                    // OnLoad decodes the image during EndInit, so the MemoryStream can be disposed
                    // by the using block when the image is returned.
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = ms;
                    image.EndInit();
                    return image;
                }
            }
            else return null;
        }
    }
}
