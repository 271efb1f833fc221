/*
 * Wraps the installed Fortnite Android package: the constructor resolves its package name, IsFound
 * reports whether that worked, IsBRISANIX logs version details, and Start opens the game through
 * an fnauth deep link.
 */
using Android.Content;
using Android.Content.PM;
using Application = Android.App.Application;
using Android.Net;
using Console = System.Console;
using Exception = System.Exception;
using List = System.Collections.Generic.List<string>;
using String = System.String;

namespace GalneVel;

class BRISANIXFortnite
{
	public string ErrorMessage;
	/// <summary>
	/// Stays null when the constructor's package lookup fails, which is exactly what IsFound tests.
	/// </summary>
	public string FortnitePath; // e.g. com.epicgames.fortnite

	public bool ExtremeLaunch = false;
	public BRISANIXFortnite(string fnPath = null, string url = null)
	{
		// Without an explicit path, the package name is kept only if the package manager resolves
		// it; the swallowed exception leaves FortnitePath null.
		if (fnPath == null)
			
			try
			{
				Application.Context.PackageManager.GetPackageInfo("com.epicgames.fortnite", PackageInfoFlags.Activities);
				FortnitePath = "com.epicgames.fortnite";
			}
			catch (PackageManager.NameNotFoundException)
			{
		
			}
			else
			{
				FortnitePath = fnPath;
			}
        
	}

	public bool IsFound()
	{
        return FortnitePath != null;
	}

	public bool IsBRISANIX()
	{


        PackageManager pm = Application.Context.PackageManager;
		// Logs the label and version fields to the console, then returns true whatever they
		// contain.
		var applicationInfo = Application.Context.PackageManager.GetApplicationInfo("com.epicgames.fortnite", PackageInfoFlags.Activities);

		String applicationLabel = pm.GetApplicationLabel(applicationInfo);
        Console.WriteLine(Application.Context.PackageManager.GetPackageInfo("com.epicgames.fortnite", PackageInfoFlags.Activities).VersionName);
        Console.WriteLine(Application.Context.PackageManager.GetPackageInfo("com.epicgames.fortnite", PackageInfoFlags.Activities).VersionCode);
        Console.WriteLine(Application.Context.PackageManager.GetPackageInfo("com.epicgames.fortnite", PackageInfoFlags.Activities).LongVersionCode);
        Console.WriteLine(applicationLabel);

		return true;
    }

	public bool Start(String exchangeCode = null, List launchArgs = null, bool isMounted = true)
	{
        Console.WriteLine("Using exchange code: " + exchangeCode);

        Intent i = new Intent(Intent.ActionView);
       if(i != null) {
            // NewTask is needed because the activity is started from the application context
            // rather than from an Activity.
            i.SetFlags(ActivityFlags.NewTask);

            // A null exchange code concatenates as empty, giving a link with an empty code
            // parameter.
            i.SetData(Android.Net.Uri.Parse("com.epicgames.fortnite://fnauth/?code=" + exchangeCode));

            Application.Context.StartActivity(i);
            return true;
        }

        else
        {
            return true;
        }
    }

	

	public string GetSettingsPath()
	{
		return "";
	}
}
