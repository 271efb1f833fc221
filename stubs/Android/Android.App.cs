// Stand-in for Android.App: the app's context on the stand-in device, and the attributes that describe the app.
namespace Android.App;

using Android.Content;
using Android.Content.PM;

public static class Application
{
    public static Context Context { get; } = new Context();
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class ApplicationAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class ActivityAttribute : Attribute
{
    public string Label { get; set; }
    public string Icon { get; set; }
    public string Theme { get; set; }
    public bool MainLauncher { get; set; }
    public ConfigChanges ConfigurationChanges { get; set; }
}
