// Stand-in for AndroidX's FileProvider: content URIs for the files of the stand-in device.
namespace AndroidX.Core.Content;

using Android.Content;
using Uri = Android.Net.Uri;

public static class FileProvider
{
    public static Uri GetUriForFile(Context context, string authority, Java.IO.File file) =>
        Uri.Parse($"content://{authority}/{Path.GetRelativePath(Context.DeviceDirectory, file.AbsolutePath)}");
}
