// Stand-in for MAUI's Android host classes: the application builds the MAUI app and creates its IApplication, the
// activity opens that application's window and keeps it, as they do on Android.
namespace Microsoft.Maui;

using Android.Runtime;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;

public abstract class MauiApplication
{
    protected MauiApplication(IntPtr handle, JniHandleOwnership ownership) { }

    public static MauiApplication Current { get; private set; }

    public IServiceProvider Services { get; private set; }

    public IApplication Application { get; private set; }

    protected abstract MauiApp CreateMauiApp();

    public void OnCreate()
    {
        Current = this;
        Services = CreateMauiApp().Services;
        Application = Services.GetRequiredService<IApplication>();
    }
}

public class MauiAppCompatActivity
{
    public IWindow Window { get; private set; }

    public void OnCreate() =>
        Window = MauiApplication.Current.Application.CreateWindow(new ActivationState(new MauiContext(MauiApplication.Current.Services)));
}
