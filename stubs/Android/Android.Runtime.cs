// Stand-in for Android.Runtime (Xamarin.Android): the handle ownership that the application's constructor takes.
namespace Android.Runtime;

public enum JniHandleOwnership
{
    DoNotTransfer,
}
