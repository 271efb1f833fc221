/*
 * Holds the process-wide platform value and core directory path that other code reads, such as
 * DirectoryHelper.
 */
namespace GalneVel;

using Android.Content;
using Android.Content.PM;
using Android.Provider;
using AndroidX.Core.Content;
using Java.IO;

public enum EnumPlatform
{
    WINDOWS,
    ANDROID,
    IOS,
}

public static class Platform
{
    public static EnumPlatform current;
    public static string coreDirectory;
}
