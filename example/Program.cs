// The start: a console host that opens a new codeplug of a model with the Solo constraints and
// takes a user's commands from standard input, one a line (see README).
using System;
using System.Globalization;
using System.IO;
using Motorola.CommonTool.DL;
using Motorola.CommonTool.ResourceManager;
using CPDL = Motorola.CommonTool.DL.Interface;

namespace Example
{
    public static class Program
    {
        private static readonly IResourceService resource = ResourceServiceSingleton.LanguageResource();

        public static void Main(string[] args)
        {
            // The model and version come from the first two arguments. With fewer than two, the
            // indexing throws here, outside the try, and ends the program.
            Document document = Open(args[0], args[1]);
            string line;
            // Each line is one command, and the loop ends when standard input closes.
            while ((line = Console.ReadLine()) != null)
            {
                // A line splits into at most three words: the command, a path or number, and the
                // rest of the line kept whole. A set value or a file name may therefore hold
                // spaces, as "set /a/b My Radio" gives set, /a/b and "My Radio".
                string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    if (words.Length == 0)
                    {
                        // The continue skips the warning check below, so a blank line never prints
                        // a pending warning.
                        continue;
                    }
                    switch (words[0])
                    {
                        case "set":
                            // A set with no value passes the empty string. A set with no path
                            // fails on words[1], and the catch reports it.
                            Set(Find(document, words[1]), words.Length > 2 ? words[2] : string.Empty);
                            break;
                        case "show":
                            Show(Find(document, words[1]));
                            break;
                        case "check":
                            // Check gives the names of the failing fields, so an empty join means
                            // no field failed.
                            string failed = string.Join(" ", document.Check());
                            Console.WriteLine(failed.Length == 0 ? "no field fails" : "failing: " + failed);
                            break;
                        case "clone":
                            // The current document is replaced only after Open and CopyFrom both
                            // return. An unknown model or a failed copy therefore leaves the old
                            // document in use.
                            Document copy = Open(words[1], words[2]);
                            copy.CopyFrom(document);
                            document = copy;
                            Console.WriteLine("cloned into " + words[1] + " " + words[2]);
                            break;
                        case "voice":
                            byte[] data = File.ReadAllBytes(words[2]);
                            // The number is written after "UP" with at least four digits, so 7
                            // gives UP0007. The bytes of the file named in the third word are
                            // stored under that name.
                            document.IOCodePlugData(string.Format("UP{0:D4}", int.Parse(words[1], CultureInfo.InvariantCulture)), ref data, true);
                            break;
                        default:
                            throw new ArgumentException("unknown command " + words[0]);
                    }
                }
                catch (Exception e)
                {
                    // Only one level of wrapping is removed. An exception that wraps another, such
                    // as one from a reflected call, shows the inner exception's message.
                    Console.WriteLine("error: " + (e.InnerException ?? e).Message);
                }
                // This check runs after every non-blank command, failed ones too. Clearing the
                // warning makes each one print once.
                if (document.Warning != null)
                {
                    // The warning holds a resource key, which Text turns into English text.
                    Console.WriteLine("warning: " + Text(document.Warning));
                    document.Warning = null;
                }
            }
        }

        private static Document Open(string model, string version)
        {
            // The definition comes from a fixed file beside the executable and is read on each
            // Open, so clone reads it again.
            string definition = Path.Combine(AppContext.BaseDirectory, "SoloDefinition.xml");
            // The constraint class is passed as a Type for the document to bind its constraints
            // to.
            return Document.Open(definition, model, version, typeof(BL.Solo.Constraints.Functions));
        }

        private static Field Find(Document document, string path)
        {
            // An unknown path and a path to a node that is not a Field give the same error.
            return document.Find(path) as Field ?? throw new ArgumentException("no field " + path);
        }

        private static string Text(string key)
        {
            // The language is always English, whatever the document's Language property says.
            return resource.GetString(key, "en");
        }

        /// <summary>
        /// A user's edit: a list takes the position of a choice in its current choices.
        /// </summary>
        private static void Set(Field field, string value)
        {
            // All three flags must hold. They are checked before the value is parsed, so a locked
            // field reports this error rather than a parse error.
            if (!field.Visible || !field.Applicable || !field.Editable)
            {
                throw new ArgumentException(field.FullName + " is not open to edits here");
            }
            // A list takes the number of a choice in its current Choices, the same numbers that
            // show prints. A scan list is a string field and takes the else branch. A field of
            // none of these kinds fails the cast, and text that does not parse fails the parse.
            // Main catches both.
            if (field is CPDL.IBoolField)
            {
                ((CPDL.IBoolField)field).Value = bool.Parse(value);
            }
            else if (field is CPDL.IRangeField)
            {
                ((CPDL.IRangeField)field).Value = double.Parse(value, CultureInfo.InvariantCulture);
            }
            else if (field is CPDL.IListField)
            {
                ((CPDL.IListField)field).Index = int.Parse(value, CultureInfo.InvariantCulture);
            }
            else
            {
                ((CPDL.IStrField)field).Value = value;
            }
        }

        private static void Show(Field field)
        {
            CPDL.IListField list = field as CPDL.IListField;
            // For a list, this prints its position in the current choices, its AbsIndex, the key
            // of its selected choice and that key's text.
            Console.WriteLine(field.FullName + " = " + (list == null
                ? field.StrValue
                : list.Index + " (AbsIndex " + list.AbsIndex + ", " + list.StrValue + ": " + Text(list.StrValue) + ")"));
            // Only lists and scan lists have choices. For any other field, choices is null and the
            // loop does not run.
            string[] choices = list != null ? list.Choices : (field as CPDL.IScanListField)?.Choices;
            for (int i = 0; choices != null && i < choices.Length; i++)
            {
                Console.WriteLine("  " + i + ": " + Text(choices[i]));
            }
            Console.WriteLine("visible " + field.Visible + ", applicable " + field.Applicable + ", editable " + field.Editable);
            if (field is CPDL.IRangeField)
            {
                Console.WriteLine("min " + ((CPDL.IRangeField)field).Min + ", max " + ((CPDL.IRangeField)field).Max);
            }
            if (field.ReplaceField.Length > 0)
            {
                // The {0} in the replace path is filled with the field's first cursor entry.
                Console.WriteLine("shown in its place: " + string.Format(field.ReplaceField, field.Cursor[0]));
            }
        }
    }
}
