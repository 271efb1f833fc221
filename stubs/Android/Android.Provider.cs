// Stand-in for Android.Provider.MediaStore: the names the app uses to delete a file from shared storage.
namespace Android.Provider;

using Android.Net;

public static class MediaStore
{
    public static class MediaColumns
    {
        public const string Data = "_data";
    }

    public static class Files
    {
        public static Uri GetContentUri(string volumeName) => Uri.Parse($"content://media/{volumeName}/file");
    }
}
