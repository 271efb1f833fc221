// Stand-in for Android.OS.Environment: the device's shared storage, sdcard/ in the stand-in device's folder.
namespace Android.OS;

public static class Environment
{
    public const string DirectoryDownloads = "Download";

    public static Java.IO.File GetExternalStoragePublicDirectory(string type) => Content.Context.Folder("sdcard/" + type);
}
