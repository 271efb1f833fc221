/*
 * Resolves folders and files under Platform.coreDirectory and creates them on demand. Each public
 * method first makes sure the core directory exists. It then ensures its named child (Update,
 * Settings, DLL, Cloudstorage, or the Versions.json file) and returns the full path, so callers
 * can use it without checking. Platform.coreDirectory must be set first: with null,
 * Directory.Exists returns false and CreateDirectory throws.
 */
namespace GalneVel.Helper;

using Android.OS;
using System.IO;

public static class DirectoryHelper
{
    private static string GetBRISANIXCoreDirectory()
    {
        return Platform.coreDirectory;
    }

    /// <summary>
    /// Creates the parent before the child, although CreateDirectory on the child path would also
    /// create any missing parents.
    /// </summary>
    public static string GetBRISANIXUpdateDirectory()
    {
        string main = GetBRISANIXCoreDirectory();
        if (!Directory.Exists(main))
        {
            Directory.CreateDirectory(main);
        }
        string update = Path.Combine(main, "Update");
        if (!Directory.Exists(update))
        {
            Directory.CreateDirectory(update);
        }
        return update;
    }

    public static string GetUserSettingsDirectory()
    {
        string main = GetBRISANIXCoreDirectory();
        if (!Directory.Exists(main))
        {
            Directory.CreateDirectory(main);
        }
        string settings = Path.Combine(main, "Settings");
        if (!Directory.Exists(settings))
        {
            Directory.CreateDirectory(settings);
        }
        return settings;
    }

    public static string GetDLLDirectory()
    {
        string main = GetBRISANIXCoreDirectory();
        if (!Directory.Exists(main))
        {
            Directory.CreateDirectory(main);
        }
        string dll = Path.Combine(main, "DLL");
        if (!Directory.Exists(dll))
        {
            Directory.CreateDirectory(dll);
        }
        return dll;
    }

    public static string GetCloudstorageDirectory()
    {
        string main = GetBRISANIXCoreDirectory();
        if (!Directory.Exists(main))
        {
            Directory.CreateDirectory(main);
        }
        string cloudstorage = Path.Combine(main, "Cloudstorage");
        if (!Directory.Exists(cloudstorage))
        {
            Directory.CreateDirectory(cloudstorage);
        }
        return cloudstorage;
    }

    public static string GetInstalledVersionsPath()
    {
        string main = GetBRISANIXCoreDirectory();
        if (!Directory.Exists(main))
        {
            Directory.CreateDirectory(main);
        }
        string file = Path.Combine(main, "Versions.json");
        if (!File.Exists(file))
        {
            // A missing file is seeded with an empty JSON array, so a reader finds a parsable list
            // on first run; an existing file is left as it is.
            File.WriteAllText(file, "[]");
        }
        return file;
    }
}
