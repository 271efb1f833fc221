/*
 * Declares the launcher activity, labelled BRISANIX with a splash theme, which handles the listed
 * configuration changes itself instead of being recreated.
 */
using Android.App;
using Android.Content.PM;

namespace GalneVel;

[Activity(Label = "BRISANIX", Icon = "@drawable/brisanix", Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize)]
public class MainActivity : MauiAppCompatActivity
{
}
