/*
 * Opens the Solo codeplug definition for a chosen model and gives the tests short ways to reach
 * its fields by path. The path constants and the indexed path builders form the addresses. The
 * typed extension methods cast what Document.Find returns to the field interface a test expects.
 * Pick and TakeWarning act as a user choosing from a list and then reading the warning that the
 * last edit raised.
 */
using System;
using System.IO;
using BL.Solo.Constraints;
using Motorola.CommonTool.DL;
using CPDL = Motorola.CommonTool.DL.Interface;

namespace BL.Solo.Tests
{
    /// <summary>
    /// A codeplug as the host opens it: the real definition with the real Functions class.
    /// </summary>
    internal static class Codeplug
    {
        /// <summary>
        /// Each prefix ends in a slash so that a field name can be appended directly, as in ER +
        /// "radioHasDisplay".
        /// </summary>
        public const string ER = "/root/ER/ErgoModel/";
        public const string DS = "/root/DY/DynamicSetting/";
        public const string LOC = "/root/CH/wrxLocation/";
        public const string EVENTS = "/root/CH/wrxEventCodes/";

        /// <summary>
        /// Indexes start at 0, so Ch(1) is the channel whose default name is CH2.
        /// </summary>
        public static string Ch(int i) => "/root/CH/Channels/Channel[" + i + "]/";

        public static string DyCh(int i) => DS + "Channels/Channel[" + i + "]/";

        public static string Voice(int i) => "/root/CH/CustomVoioceText/VoiceText[" + i + "]/";

        public static string Freq(int i) => "/root/FR/Frequencies/Frequency[" + i + "]/";

        public static Document Open(string model = "SNA1")
        {
            string definition = Path.Combine(AppContext.BaseDirectory, "SoloDefinition.xml");
            return Document.Open(definition, model, "R01.00", typeof(Functions));
        }

        /// <summary>
        /// If a path names a field of another kind, the cast throws InvalidCastException; a null
        /// from Find passes through the cast as null.
        /// </summary>
        public static Field Field(this Document d, string path) => (Field)d.Find(path);

        public static CPDL.IListField List(this Document d, string path) => (CPDL.IListField)d.Find(path);

        public static CPDL.IBoolField Bool(this Document d, string path) => (CPDL.IBoolField)d.Find(path);

        public static CPDL.IStrField Str(this Document d, string path) => (CPDL.IStrField)d.Find(path);

        public static CPDL.IRangeField Range(this Document d, string path) => (CPDL.IRangeField)d.Find(path);

        /// <summary>
        /// The user picks a choice of the list's current choices.
        /// </summary>
        public static void Pick(this CPDL.IListField list, string choice)
        {
            // A choice missing from Choices gives -1. Index counts positions in the current list,
            // which can differ from AbsIndex.
            list.Index = Array.IndexOf(list.Choices, choice);
        }

        public static string TakeWarning(this Document d)
        {
            // Clearing the warning here means the next read sees only warnings raised after this
            // call.
            string warning = d.Warning;
            d.Warning = null;
            return warning;
        }
    }
}
