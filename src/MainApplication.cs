/*
 * Android application entry that records the platform and the app's private files directory in
 * Platform before handing off to the shared MAUI setup.
 */
using Android.App;
using Android.Runtime;

namespace GalneVel;

[Application]
public class MainApplication : MauiApplication
{
	public MainApplication(IntPtr handle, JniHandleOwnership ownership)
		: base(handle, ownership)
	{
	}

	protected override MauiApp CreateMauiApp()
	{
        Platform.current = EnumPlatform.ANDROID;
        Platform.coreDirectory = Android.App.Application.Context.FilesDir.AbsolutePath;
        
        return MauiProgram.CreateMauiApp();
    }
}
