/*
 * Keeps an in-memory list of Fortnite installs, each a path plus build version, mirrored to a JSON
 * file, alongside a static auth code string.
 */
using GalneVel.Helper;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace GalneVel
{
    public class FortniteVersion
    {
        [JsonPropertyName("path")]
        public string Path { get; set; }
        [JsonPropertyName("buildVersion")]
        public string BuildVersion { get; set; }
    }


    public static class Settings
    {
        public static string CurrentAuthCode = "";
        public static List<FortniteVersion> versions = new();

        public static void WINDOWS_AddFortniteVersion(string path, string buildVersion) // Adds the info parameters to the list of versions and json file
        {

            // A match on both path and build skips the add and the file write; the same path with
            // a different build adds a second entry.
            foreach (FortniteVersion version in versions)
            {
                if (version.Path == path && version.BuildVersion == buildVersion)
                    return;

            }

            versions.Add(new FortniteVersion()
            {
                Path = path,
                BuildVersion = buildVersion
            });

            // The whole list is serialized and the file rewritten in full on each successful add.
            File.WriteAllText(DirectoryHelper.GetInstalledVersionsPath(), JsonSerializer.Serialize(versions));

        }

        public static void LoadFortniteVersions() // Loads the versions from the json file
        {

            // Replaces the list outright rather than merging; a file containing JSON null would
            // leave it null.
            versions = JsonSerializer.Deserialize<List<FortniteVersion>>(File.ReadAllText(DirectoryHelper.GetInstalledVersionsPath()));


        }
    }
}
