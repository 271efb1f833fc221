// Stand-in for Android.Net.Uri: a URI as the app builds and starts it.
namespace Android.Net;

public class Uri
{
    readonly string _text;

    Uri(string text) => _text = text;

    public static Uri Parse(string text) => new(text);

    public override string ToString() => _text;
}
