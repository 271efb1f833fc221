// Stand-in for Android.Content: the app's context on a device kept in one folder (ANDROID_DEVICE_DIR, else
// android-device in the temp folder), and the intents that it starts.
namespace Android.Content;

using Android.Content.PM;
using Android.Net;
using Java.IO;

public class Context
{
    internal static string DeviceDirectory =>
        System.Environment.GetEnvironmentVariable("ANDROID_DEVICE_DIR") ?? Path.Combine(Path.GetTempPath(), "android-device");

    // A folder of the device, there when asked for, as on a phone.
    internal static File Folder(string path) => new(Directory.CreateDirectory(Path.Combine(DeviceDirectory, path)).FullName);

    public File FilesDir => Folder("data/files");

    public PackageManager PackageManager { get; } = new();

    public ContentResolver ContentResolver { get; } = new();

    public File GetExternalFilesDir(string type) => Folder("sdcard/Android/data/com.companyname.galnevel/files/" + type);

    // The device cannot open another app: it tells what would be opened, on the console and in started-activities.log.
    public void StartActivity(Intent intent)
    {
        string line = $"{intent.Action} {intent.Data} {intent.Type} {intent.Flags}";
        Console.WriteLine(line);
        System.IO.File.AppendAllText(Path.Combine(Folder("").AbsolutePath, "started-activities.log"), line + "\n");
    }
}

public class Intent
{
    public const string ActionView = "android.intent.action.VIEW";

    internal string Action;
    internal Uri Data;
    internal string Type;
    internal ActivityFlags Flags;

    public Intent(string action) => Action = action;

    public Intent SetData(Uri data)
    {
        Data = data;
        return this;
    }

    public Intent SetDataAndType(Uri data, string type)
    {
        Data = data;
        Type = type;
        return this;
    }

    public Intent SetFlags(ActivityFlags flags)
    {
        Flags = flags;
        return this;
    }

    public Intent AddFlags(ActivityFlags flags)
    {
        Flags |= flags;
        return this;
    }
}

[Flags]
public enum ActivityFlags
{
    GrantReadUriPermission = 0x1,
    ClearTask = 0x8000,
    NewTask = 0x10000000,
}

public class ContentResolver
{
    // Only the MediaStore files selection "_data=?": deletes the file at that path and answers how many rows went.
    public int Delete(Uri uri, string where, string[] selectionArgs)
    {
        if (!System.IO.File.Exists(selectionArgs[0]))
            return 0;
        System.IO.File.Delete(selectionArgs[0]);
        return 1;
    }
}
