/*
 * Finds a build string inside an executable by a byte search. Search lists every offset where a
 * fixed byte pattern occurs. GetBuildVersion reads 100 bytes at each offset as UTF-16 text and
 * applies a regex to them. The last matching offset wins, and with no match the result is an empty
 * string.
 */
namespace GalneVel.Helper;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection.PortableExecutable;
    using System.Text;
    using System.Text.RegularExpressions;

    public static class VersionHelper
    {

        /// <summary>
        /// A plain scan returning every start index of pattern in src, overlapping ones included;
        /// for example, pattern AA in AAA gives 0 and 1.
        /// </summary>
        static List<int> Search(byte[] src, byte[] pattern)
        {
            List<int> MatchIndex = new List<int>();
            // One past the last start index where the whole pattern still fits, so src[i + j]
            // stays in range.
            int maxFirstCharSlot = src.Length - pattern.Length + 1;
            int i;
            for (i = 0; i < maxFirstCharSlot; i++)
            {
                if (src[i] != pattern[0]) // compare only first byte
                    continue;

                // found a match on first byte, now try to match rest of the pattern
                for (int j = pattern.Length - 1; j >= 1; j--)
                {
                    if (src[i + j] != pattern[j]) break;
                    if (j == 1) MatchIndex.Add(i);
                }
            }
            return MatchIndex;
        }

        public static string GetBuildVersion(string exePath)
        {
            string version = "";

            // The file is loaded whole into memory and then copied again into exeBytes, so memory
            // use is about twice the file size.
            var br = new BinaryReader(new MemoryStream(File.ReadAllBytes(exePath)));
            byte[] versionFormat = new byte[]
            {
                0x2B, 0x00, 0x2B, 0x00,
                0x46, 0x00, 0x6F, 0x00,
                0x72, 0x00, 0x74, 0x00,
                0x6E, 0x00, 0x69, 0x00,
                0x74, 0x00, 0x65, 0x00,
                0x2B, 0x00, 0x52, 0x00,
                0x65, 0x00, 0x6C, 0x00,
                0x65, 0x00, 0x61, 0x00,
                0x73, 0x00, 0x65, 0x00,
                0x2D, 0x00
            };

            var exeBytes = br.ReadBytes((int)br.BaseStream.Length);

            var offsets = Search(exeBytes, versionFormat);
            if (offsets.Count != 0)
            {
                foreach (var offset in offsets)
                {
                    br.BaseStream.Position = offset;
                    // 100 bytes is 50 UTF-16 characters; near the end of the file ReadBytes
                    // returns fewer bytes.
                    var tmpstr = Encoding.Unicode.GetString(br.ReadBytes(100));

                    // After the literal prefix it accepts major.minor of one or two digits each,
                    // or Live or Next, then any run of dashes, C and L, then digits. For example,
                    // 12.41-CL-123 matches, and the whole match, prefix included, becomes the
                    // version.
                    Regex matchItem = new Regex(@"\+\+Fortnite\+Release-((\d{1,2})\.(\d{1,2})|Live|Next)[-CL]*(\d*)", RegexOptions.IgnoreCase);
                    var res = matchItem.Match(tmpstr);

                    if (res.Success)
                    {
                        // Logs the offset in uppercase hex; for example, offset 1234567 prints
                        // 0x12D687.
                        string hOffset = string.Format("{0:x}", offset);
                        Console.WriteLine($"Found Fortnite Build Version Offset at: 0x{hOffset.ToUpper()} ({res.Value})");
                        version = res.Value;
                    }
                }
            }
            return version;
        }
    }
