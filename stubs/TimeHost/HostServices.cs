// Stand-in for the app's Android project: the implementations of the app's DependencyService
// interfaces, with what this machine has (files in MobileServiceClient.DefaultDatabasePath, no mail
// client, no printer, the photo named by TIME_PHOTO as the picked picture).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.MobileServices;
using Time;

namespace TimeHost
{
    class HostServices : ILocalize, IHeight, IFileSystem, ISendMail, IPrinter, IPicturePicker
    {
        static string Folder => MobileServiceClient.DefaultDatabasePath;

        public CultureInfo GetCurrentCultureInfo() => CultureInfo.CurrentUICulture;
        public void SetLocale() => Time.Resx.AppResources.Culture = GetCurrentCultureInfo();

        public double StatusBarHeight() => 24;
        public void RateThisApp() { }

        public void CreateFolderStructure() => Directory.CreateDirectory(Folder);
        // The media stand-in makes no temporary copies, so there is nothing to delete.
        public void DeleteTempImagesFromDisk(string imagePath) { }
        public string GetBaseUrl() => new Uri(AppDomain.CurrentDomain.BaseDirectory).AbsoluteUri;

        public string SavePdf(string base64, string fileName)
        {
            string path = Path.Combine(Folder, fileName + ".pdf");
            File.WriteAllBytes(path, Convert.FromBase64String(base64));
            return path;
        }

        public string BackupDatabase(string originPath, string filename)
        {
            string path = Path.Combine(Folder, filename);
            File.Copy(originPath, path, true);
            return path;
        }

        /// <summary>Restores the newest backup in the data folder.</summary>
        public bool RestoreDatabase(string originPath)
        {
            var backup = new DirectoryInfo(Folder).GetFiles("backup-*").OrderByDescending(f => f.Name).FirstOrDefault();
            if (backup == null)
                return false;
            backup.CopyTo(originPath, true);
            return true;
        }

        public Task SaveAttributionDetails() => Task.CompletedTask;

        /// <summary>Files handed to the mail client so far.</summary>
        public static readonly List<string> Mailed = new List<string>();

        public void SendMail(string filePath, Xamarin.Forms.Page presentingPage, Dictionary<string, string> translations)
        {
            Mailed.Add(filePath);
            Console.WriteLine("mail (no mail client here): " + filePath);
        }

        public bool PrintPdf(string pdfFilePath, int numberPages) => false;

        public Task<Stream> GetImageStreamAsync()
        {
            string path = Environment.GetEnvironmentVariable("TIME_PHOTO");
            return Task.FromResult<Stream>(string.IsNullOrEmpty(path) || !File.Exists(path) ? null : File.OpenRead(path));
        }
    }

    class HostPhotoResizer : IPhotoResizer
    {
        /// <summary>Scales so that the longer side is at most length pixels; JPEG out.</summary>
        public byte[] Resize(byte[] imageBytes, int length)
        {
            using (var image = Image.FromStream(new MemoryStream(imageBytes)))
            {
                double scale = Math.Min(1.0, (double)length / Math.Max(image.Width, image.Height));
                return Draw(image, (int)(image.Width * scale), (int)(image.Height * scale), ImageFormat.Jpeg);
            }
        }

        public byte[] ResizeKeepAspect(byte[] imageBytes, int newHeight)
        {
            using (var image = Image.FromStream(new MemoryStream(imageBytes)))
                return Draw(image, Math.Max(1, image.Width * newHeight / image.Height), newHeight, ImageFormat.Png);
        }

        static byte[] Draw(Image image, int width, int height, ImageFormat format)
        {
            using (var bitmap = new Bitmap(Math.Max(1, width), Math.Max(1, height)))
            {
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.DrawImage(image, 0, 0, bitmap.Width, bitmap.Height);
                }
                var output = new MemoryStream();
                bitmap.Save(output, format);
                return output.ToArray();
            }
        }
    }
}
