/*
 * Compares dotted version strings numerically so that save migrations can be gated on the last
 * version the player ran. LastPlayedBefore feeds the stored version into IsVersionOlderThan. That
 * method turns each string into integers through VersionNumberAsIntArray and TryGetIntFromString
 * and compares them part by part. RunTests logs a fixed set of comparisons to the Unity console.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Core.Loading
{
    public static class VersionHelper
    {
        public static bool LastPlayedBefore(string version)
        {
            return IsVersionOlderThan(PlayerPreferences.lastPlayedVersion, version);
        }
        
        /// <summary>
        /// Compares at most the first three numeric parts, left to right, and returns at the first
        /// difference; an empty first version counts as older. A part missing from either side is
        /// skipped, so "0.7" against "0.7.1" compares as equal and returns false. Example: "0.6.4"
        /// against "0.7.1" matches on 0, then 6 &lt; 7 returns true.
        /// </summary>
        public static bool IsVersionOlderThan(string version1, string version2)
        {
            if (version1 == "")
            {
                return true;
            }

            var split1 = VersionNumberAsIntArray(version1).ToArray();
            var split2 = VersionNumberAsIntArray(version2).ToArray();

            for (var i = 0; i < 3; i++)
            {
                if (split1.Length <= i || split2.Length <= i)
                {
                    continue;
                }
                
                if (split1[i] < split2[i])
                {
                    return true;
                }
                
                if (split1[i] != split2[i])
                {
                    return false;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Keeps only the leading digits of each part, so "8rc2" gives 8 and "7-rc8" gives 7. A
        /// part with no leading digit, such as "rc1", becomes 0.
        /// </summary>
        private static IEnumerable<int> VersionNumberAsIntArray(string version)
        {
            return version
                .Split('.')
                .Select(x =>
                {
                    if (Regex.IsMatch(x, "^\\d+$"))
                    {
                        return TryGetIntFromString(x);
                    }
                    
                    if (Regex.IsMatch(x, "^\\d+"))
                    {
                        var match = Regex.Match(x, "^\\d+");
                        return TryGetIntFromString(match.Value);
                    }

                    return 0;
                });
        }

        /// <summary>
        /// Falls back to 0 when parsing fails, for example for a run of digits too large for int.
        /// </summary>
        private static int TryGetIntFromString(string input)
        {
            if (int.TryParse(input, out var result))
            {
                return result;    
            }
            return 0;
        }

        /// <summary>
        /// The expected log output, in order, is True, True, False, False, True, True, False,
        /// False, True, True.
        /// </summary>
        public static void RunTests()
        {
            Debug.Log(IsVersionOlderThan("", "0.7.1"));

            Debug.Log(IsVersionOlderThan("0.6.4", "0.7.1"));
            Debug.Log(IsVersionOlderThan("0.8rc2", "0.7.1"));

            Debug.Log(IsVersionOlderThan("0.7.1", "0.7.1"));

            Debug.Log(IsVersionOlderThan("0.1.1", "0.7-rc8"));
            Debug.Log(IsVersionOlderThan("0.6rc6", "0.7-rc8"));
            Debug.Log(IsVersionOlderThan("0.7-rc8", "0.7-rc8"));

            Debug.Log(IsVersionOlderThan("0.7.2", "0.7.1"));
            Debug.Log(IsVersionOlderThan("0.7.2", "1.7.5"));
            Debug.Log(IsVersionOlderThan("1.3.2", "1.4.1"));
        }
    }
}
