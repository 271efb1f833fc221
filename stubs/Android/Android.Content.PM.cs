// Stand-in for Android.Content.PM: the packages installed on the stand-in device, listed in installed-packages.json
// in its folder as [{"packageName":"...","label":"...","versionName":"...","versionCode":1}].
namespace Android.Content.PM;

using System.Text.Json;
using System.Text.Json.Serialization;

public class PackageManager
{
    public class NameNotFoundException : Exception
    {
        public NameNotFoundException(string packageName) : base(packageName) { }
    }

    /// <summary>
    /// Flags are ignored here; on Android they choose which extra parts of the returned package
    /// info are filled in.
    /// </summary>
    public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
    {
        string list = Path.Combine(Context.DeviceDirectory, "installed-packages.json");
        var packages = File.Exists(list) ? JsonSerializer.Deserialize<List<PackageInfo>>(File.ReadAllText(list)) : new();
        return packages.Find(package => package.PackageName == packageName) ?? throw new NameNotFoundException(packageName);
    }

    public ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags) =>
        new() { Package = GetPackageInfo(packageName, flags) };

    public string GetApplicationLabel(ApplicationInfo info) => info.Package.Label;
}

public class PackageInfo
{
    [JsonPropertyName("packageName")]
    public string PackageName { get; set; }

    [JsonPropertyName("label")]
    public string Label { get; set; }

    [JsonPropertyName("versionName")]
    public string VersionName { get; set; }

    [JsonPropertyName("versionCode")]
    public int VersionCode { get; set; }

    public long LongVersionCode => VersionCode;
}

public class ApplicationInfo
{
    internal PackageInfo Package;
}

[Flags]
public enum PackageInfoFlags
{
    Activities = 0x1,
}

[Flags]
public enum ConfigChanges
{
    Orientation = 0x80,
    ScreenLayout = 0x100,
    UiMode = 0x200,
    ScreenSize = 0x400,
    SmallestScreenSize = 0x800,
}
