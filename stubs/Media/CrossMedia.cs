// Stands in for Plugin.Media (NuGet Xam.Plugin.Media, not served). The host has no camera; picking
// a photo from the "album" returns the image file named by the environment variable TIME_PHOTO, or
// nothing (as when the user cancels) when it is unset.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Small, Medium, Large, Full, Custom, MaxWidthHeight }
    public enum CameraDevice { Rear, Front }

    public class PickMediaOptions
    {
        public int CompressionQuality { get; set; } = 100;
        public PhotoSize PhotoSize { get; set; }
    }

    public class StoreCameraMediaOptions : PickMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public CameraDevice DefaultCamera { get; set; }
        public bool SaveToAlbum { get; set; }
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path) { Path = path; }
        public string Path { get; }
        public Stream GetStream() => File.OpenRead(Path);
        public void Dispose() { }
    }

    public interface IMedia
    {
        Task<bool> Initialize();
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
    }
}

namespace Plugin.Media
{
    using Plugin.Media.Abstractions;

    public static class CrossMedia
    {
        class HostMedia : IMedia
        {
            public Task<bool> Initialize() => Task.FromResult(true);
            public bool IsCameraAvailable => false;
            public bool IsTakePhotoSupported => false;
            public bool IsPickPhotoSupported => true;

            /// <summary>
            /// The options are ignored: the file comes back as it is, with no resizing or
            /// compression as the real plugin applies. A path to a missing file gives null.
            /// </summary>
            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
            {
                string path = Environment.GetEnvironmentVariable("TIME_PHOTO");
                return Task.FromResult(string.IsNullOrEmpty(path) || !File.Exists(path) ? null : new MediaFile(path));
            }

            /// <summary>
            /// This always gives null, as a cancelled capture does with the real plugin. The
            /// options are not read.
            /// </summary>
            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult<MediaFile>(null);
        }

        public static IMedia Current { get; } = new HostMedia();
    }
}
