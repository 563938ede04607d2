/*
 * Supplies UI text by key: strings loaded by LoadFile from a key=value text file take precedence,
 * and the assembly's embedded resources are the fallback. LoadFile replaces the whole override
 * table each time it is called. Override keys are matched without regard to case, while resource
 * lookups use the key exactly as given.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Resources;
using System.Reflection;
using System.IO;

namespace kbdconfig
{
    class Localization
    {
        private static ResourceManager resources = new ResourceManager(
            "kbdconfig.Strings", 
            Assembly.GetExecutingAssembly());
        private static Dictionary<string, string> strings = new Dictionary<string, string>();

        public static void LoadFile(string path)
        {
            // The table is cleared first, so a missing or unreadable file leaves no overrides at
            // all, including ones from an earlier load.
            strings.Clear();

            StreamReader rd = null;
            // Any exception, such as a missing file, ends reading silently, and entries parsed
            // before it stay loaded.
            try
            {
                rd = new StreamReader(path);
                while (!rd.EndOfStream) 
                {
                    string line = rd.ReadLine();
                    // Lines starting with ; or # are skipped, as are lines without '='. A line
                    // splits at its first '=', so "a=b=c" gives key "a" and value "b=c"; the key
                    // is not trimmed.
                    if (!line.StartsWith(";") && !line.StartsWith("#"))
                    {
                        int i = line.IndexOf('=');
                        if (i != -1)
                        {
                            string key = line.Substring(0, i);
                            string value = line.Substring(i + 1);
                            // Turns the two-character escapes \r, \n and \t into the real control
                            // characters.
                            value = value.Replace("\\r", "\r");
							value = value.Replace("\\n", "\n");
							value = value.Replace("\\t", "\t");
                            // Keys are stored lower-cased so lookups ignore case. A repeated key
                            // takes the later value.
                            strings[key.ToLower()] = value;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // do nothing
            }
            finally
            {
                if (rd != null)
                    rd.Close();
            }
        }

        public static string GetString(string key)
        {
            // The empty string survives only when the resource lookup throws; ResourceManager
            // returns null for a key it does not find.
            string value = string.Empty;

            if (strings.ContainsKey(key.ToLower()))
            {
                value = strings[key.ToLower()];
            }
            else
            {
                try
                {
                    value = resources.GetString(key);
                }
                catch (Exception)
                {
                    // do nothing
                }
            }

            return value;
        }
    }
}
