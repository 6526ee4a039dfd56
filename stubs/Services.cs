// Stand-in for the editor framework's services: the model table, the feature-password check, the
// string table and the text utilities. The tables are the project's own files in the program's
// folder: Models.txt and Strings.<language>.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Motorola.CommonTool.CPService
{
    public class CpModel
    {
        public string Series { get; set; }

        public string Region { get; set; }
    }

    public class CpModelInfor
    {
        private readonly Dictionary<string, CpModel> models = new Dictionary<string, CpModel>();

        public CpModelInfor()
        {
            // One model a line: model, version, series and region.
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Models.txt")))
            {
                string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                models[parts[0] + " " + parts[1]] = new CpModel { Series = parts[2], Region = parts[3] };
            }
        }

        /// <summary>
        /// The model's series and region, or null for a model that the table does not hold.
        /// </summary>
        public CpModel GetCpModel(string model, string version)
        {
            CpModel cpModel;
            models.TryGetValue(model + " " + version, out cpModel);
            return cpModel;
        }
    }

    public static class CPServiceFactory
    {
        private static readonly Lazy<CpModelInfor> cpModelInfor = new Lazy<CpModelInfor>();

        public static CpModelInfor CpModelInfor => cpModelInfor.Value;
    }

    public static class FeatureConfig
    {
        public const string IFRFPASSWD = "IFRFPASSWD";

        /// <summary>
        /// The feature-password check stays in force: no password is held here, so no feature is
        /// validated.
        /// </summary>
        public static bool GetFeatureValidate(string feature)
        {
            return false;
        }
    }
}

namespace Motorola.CommonTool.ResourceManager
{
    public interface IResourceService
    {
        string GetString(string key, string language);
    }

    public static class ResourceServiceSingleton
    {
        private static readonly ResourceService resource = new ResourceService();

        public static IResourceService LanguageResource()
        {
            return resource;
        }

        private class ResourceService : IResourceService
        {
            private readonly Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>();

            /// <summary>
            /// The key's text in the language's string table (key=text, one a line); a key that
            /// the table lacks gives the key itself.
            /// </summary>
            public string GetString(string key, string language)
            {
                Dictionary<string, string> table;
                lock (tables)
                {
                    if (!tables.TryGetValue(language, out table))
                    {
                        table = new Dictionary<string, string>();
                        string file = Path.Combine(AppContext.BaseDirectory, "Strings." + language + ".txt");
                        foreach (string line in File.ReadAllLines(file))
                        {
                            int equals = line.IndexOf('=');
                            table[line.Substring(0, equals)] = line.Substring(equals + 1);
                        }
                        tables[language] = table;
                    }
                }
                string text;
                return table.TryGetValue(key, out text) ? text : key;
            }
        }
    }
}

namespace CMT.Utility
{
    public static class UtilityFunctions
    {
        /// <summary>
        /// Whether an index other than the given one holds the name.
        /// </summary>
        public static bool IsDuplicated(List<string> names, string name, int index)
        {
            for (int i = 0; i < names.Count; i++)
            {
                if (i != index && names[i] == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// What the pattern matches in the text becomes the replacement.
        /// </summary>
        public static void ReplaceStrByRegex(ref string text, string pattern, string replacement)
        {
            text = Regex.Replace(text, pattern, replacement);
        }
    }
}
