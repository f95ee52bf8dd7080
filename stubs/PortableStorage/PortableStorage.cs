// Stand-in for PortableStorage (Storage Access Framework folders): the folder picker is the
// device's system screen; a picked folder is a real folder on DEVICE_DIR, written to as files.
using System;
using System.IO;

namespace PortableStorage
{
    public class StorageRoot
    {
        readonly string _strPath;
        public StorageRoot(string strPath) { _strPath = strPath; }
        public Uri Uri => new Uri(_strPath);
        public void WriteAllBytes(string name, byte[] bytes) => File.WriteAllBytes(Path.Combine(_strPath, name), bytes);
        public byte[] ReadAllBytes(string name) => File.ReadAllBytes(Path.Combine(_strPath, name));
    }
}

namespace PortableStorage.Models { }

namespace PortableStorage.Droid
{
    public static class SafStorageHelper
    {
        /// <summary>Opens the device's folder picker; its answer comes back to the activity's OnActivityResult.</summary>
        public static void BrowserFolder(Android.App.Activity activity, int requestCode)
        {
            var intent = new Android.Content.Intent(Android.Content.Intent.ActionOpenDocumentTree);
            activity.StartActivityForResult(intent, requestCode);
        }

        public static Uri ResolveFromActivityResult(Android.App.Activity activity, Android.Content.Intent data)
        {
            if (data?.Data == null) throw new ArgumentException("No folder was chosen");
            return new Uri(data.Data.ToString());
        }
    }

    public static class SafStorgeProvider
    {
        public static StorageRoot CreateStorage(Android.Content.Context context, Uri uri)
        {
            if (!uri.IsFile || !Directory.Exists(uri.LocalPath)) throw new DirectoryNotFoundException("No access to " + uri);
            return new StorageRoot(uri.LocalPath);
        }
    }
}
