/*
 * Prepares and starts the game for the launch endpoint. Launch asks BRISANIXFortnite whether the
 * game is installed and is the required build. It then writes a settings JSON file into the public
 * Downloads folder and calls Start. Each failing step answers with a BaseErrorMessage and returns.
 * DeleteFile removes the previous settings file through MediaStore before the new one is written.
 */
namespace GalneVel.Controllers;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using AndroidX.Core.Content;
using GalneVel.Errors;
using GalneVel.Helper;
using GalneVel.HTTPServerV2;
using NetCoreServer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using Uri = Android.Net.Uri;

public class InstallModRequest
{
    [JsonPropertyName("fortnitePath")]
    public string fortnitePath { get; set; }

    [JsonPropertyName("pakDownload")]
    public string pakDownload { get; set; }
}

public class LaunchRequest
{
    [JsonPropertyName("extra_dlls")]
    public List<string> ExtraDLLs { get; set; }

    [JsonPropertyName("fortnite_path")]
    public string FortnitePath { get; set; }

    [JsonPropertyName("exchange_code")]
    public string ExchangeCode { get; set; }

    [JsonPropertyName("brisanix_token")]
    public string BRISANIXToken { get; set; }
}

internal static class LauncherControllerV2
{
    /// <summary>
    /// Deletes a file through the MediaStore files table by matching its absolute path in the Data
    /// column. Returns true when the file existed and the delete call was made, and false when the
    /// file was missing or anything threw.
    /// </summary>
    public static bool DeleteFile(string filePath)
    {
        try
        {
            var context = Application.Context;
            var file = new Java.IO.File(filePath);

            string where = MediaStore.MediaColumns.Data + "=?";
            string[] selectionArgs = new string[] { file.AbsolutePath };

            ContentResolver resolver = context.ContentResolver;
            Uri filesUri = MediaStore.Files.GetContentUri("external");
            if (file.Exists())
            {
                // The deleted-row count is ignored, so a file that MediaStore has not indexed
                // still returns true.
                resolver.Delete(filesUri, where, selectionArgs);
                return true;
            }
            return false;
        }
        catch (System.Exception)
        {
            return false;
        }
    }

    public static void Launch(HttpSession session, HttpRequest request)
    {
        LaunchRequest req = JsonSerializer.Deserialize<LaunchRequest>(request.Body);

        bool hybrid = false;
        // extra_dlls must be present, because the list is enumerated without a null check; any
        // entry containing "Hybrid" (case-sensitive) sets the flag.
        foreach(string extra in req.ExtraDLLs)
        {
            if (extra.Contains("Hybrid"))
            {
                hybrid = true;
                continue;
            }
        }
        // Both constructor arguments are null; the same instance is used for the install check,
        // the build check and the start.
        BRISANIXFortnite fortnite = new BRISANIXFortnite(null, null);

        if (!fortnite.IsFound())
        {
            GalneVel.HTTPServerV2.Helper.SendJson(new BaseErrorMessage()
            {
                ErrorCode = "ezfnlauncher.launcher.no_fortnite",
                ErrorMessage = "Sorry, looks like Fortnite is not installed!"
            }, session);
            return;
        }

        if (!fortnite.IsBRISANIX())
        {
            GalneVel.HTTPServerV2.Helper.SendJson(new BaseErrorMessage()
            {
                ErrorCode = "ezfnlauncher.launcher.no_brisanix",
                ErrorMessage = "Can't launch BRISANIX, you need to uninstall Fortnite and install BRISANIX!"
            }, session);
            return;
        }

        // The public Downloads folder, unlike the app-specific folder that the APK install
        // endpoint uses.
        var downloadsDirectory = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads);
        var settingsPath = Path.Combine(downloadsDirectory.ToString(), "BRISANIX_Settings.json");

        // The result is ignored; if the old file remains, WriteAllText below either overwrites it
        // or throws and sends couldnt_write_settings.
        DeleteFile(settingsPath);
        try
        {
            // For example, with a Hybrid entry and token abc this writes
            // {"isHybrid":true,"displayName":"not added","brisanixToken":"abc"}.
            File.WriteAllText(settingsPath, JsonSerializer.Serialize(new
            {
                isHybrid = hybrid,
                displayName = "not added",
                brisanixToken = req.BRISANIXToken,
            }));
        }
        catch (Exception)
        {
            GalneVel.HTTPServerV2.Helper.SendJson(new BaseErrorMessage()
            {
                ErrorCode = "ezfnlauncher.launcher.couldnt_write_settings",
                ErrorMessage = "Failed to write the settings, please manually go to your phones download folder and remove \"BRISANIX_Settings.json\"!",
            }, session);
            return;
        }
        try
        {
            // The token and the extra DLL list come straight from the request; the third argument
            // is always true here.
            fortnite.Start(req.BRISANIXToken, req.ExtraDLLs, true);

            // Success is also sent as a BaseErrorMessage: error_code carries the started notice
            // while error_message carries failure text, so clients tell the outcome apart by
            // error_code.
            GalneVel.HTTPServerV2.Helper.SendJson(new BaseErrorMessage()
            {
                ErrorCode = "Fortnite should start now",
                ErrorMessage = "Sorry, something wen't wrong while starting Fortnite!"
            }, session);
        } catch (Exception)
        {
            GalneVel.HTTPServerV2.Helper.SendJson(new BaseErrorMessage()
            {
                ErrorCode = "ezfnlauncher.launcher.not_started",
                ErrorMessage = "Sorry, something wen't wrong while starting Fortnite!"
            }, session);
        }
    }
}
