/*
 * Names an embedded image resource for a menu plugin class and turns that image into an icon.
 * GetMenuPlugin finds the attribute declared directly on a type, and GetImage loads the named
 * resource from that type's own assembly. GetIcon then draws the image into a square bitmap
 * through MakeIcon and returns a cloned icon. Each step returns null when its input is missing, so
 * a type without the attribute, an empty resource name or an absent resource all end in a null
 * icon.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Runtime.InteropServices;

using TIME.Management;

namespace TIME.Core.Metadata
{
    /// <summary>
    /// An attribute identifying a class (which is not an IManagedModel implementation) which provides a menu plugin,
    /// naming the embedded image resource used for its icon.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false), Serializable]
    public sealed class MenuPluginAttribute : Attribute
    {
        readonly string resourceName;
        public MenuPluginAttribute(string resourceName)
        {
            this.resourceName = resourceName;
        }
        public string ResourceName
        {
            get { return resourceName; }
        }
        public static MenuPluginAttribute GetMenuPlugin(Type t)
        {
            if (t.IsDefined(typeof(MenuPluginAttribute), false))
            {
                return (MenuPluginAttribute)t.GetCustomAttributes(typeof(MenuPluginAttribute), false)[0];
            }
            return null;
        }
        public static Image GetImage(Type t)
        {
            MenuPluginAttribute attr = GetMenuPlugin(t);
            if (attr == null)
            {
                return null;
            }
            Image img = null;
            if (attr.resourceName != null & attr.resourceName != "")
            {
                // The name must match the manifest resource name exactly. If the stream is null,
                // only a debug message is written and the method returns null.
                System.IO.Stream stream = t.Assembly.GetManifestResourceStream(attr.resourceName);
                if (stream == null)
                {
                    Log.WriteDebug(null, "Type:" + t.FullName + " MenuPluginAttribute.ResourceName Failed:" + attr.resourceName + " make sure that the resource has the 'Build Action' set to 'Embedded Resource'");
                }
                else
                {
                    img = Image.FromStream(stream);
                }
            }

            return img;
        }

        public static Icon GetIcon(Type t)
        {
            return GetIcon(t, 16);
        }

        public static Icon GetIcon(Type t, int size)
        {
            // The loaded image is disposed once MakeIcon has drawn it into its own bitmap, so the
            // returned icon does not depend on it.
            using (Image img = GetImage(t))
            {
                if (img != null)
                {
                    return MakeIcon(img, size, true);
                }
            }
            return null;
        }

        private static Icon MakeIcon(Image img, int size, bool keepAspectRatio)
        {
            using (Bitmap map = new Bitmap(size, size))
            using (Graphics graphics = Graphics.FromImage(map))
            {
            int x, y, width, height;
            if (!keepAspectRatio || img.Height == img.Width)
            {
                // just scale to fit
                x = y = 0;
                width = height = size;
            }
            else
            {
                // Aspect-preserving scaling centres a wide image vertically: a 32x16 image at size
                // 16 has aspect 2, which gives width 16, height 8, x 0 and y 4.
                float aspect = (float)img.Width / (float)img.Height;
                if (aspect > 1)
                { // width is greater than height
                    width = size;
                    height = (int)((float)size / aspect);
                    x = 0;
                    y = (size - height) / 2;
                }
                else
                {
                    // A tall image is centred horizontally instead: a 16x32 image at size 16 has
                    // aspect 0.5, which gives width 8, height 16, x 4 and y 0.
                    width = (int)((float)size * aspect);
                    height = size;
                    y = 0;
                    x = (size - width) / 2;
                }
            }
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.DrawImage(img, x, y, width, height);
            graphics.Flush();
            IntPtr hIcon = map.GetHicon();
            // The icon is cloned from the GetHicon handle before that handle is released.
            // DestroyIcon is called only when the platform reports Win32NT.
            Icon icon = (Icon)Icon.FromHandle(hIcon).Clone();
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                DestroyIcon(hIcon);
            return icon;
            }
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool DestroyIcon(IntPtr hIcon);
    }
}
