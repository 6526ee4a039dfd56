using System;
using System.Collections.Generic;
using System.IO;

namespace BL.Solo.Constants
{
    public static class SoloCons
    {
        /// <summary>
        /// Default channel name: {0} is the channel number.
        /// </summary>
        public const string CHNAMEFORMAT = "CH{0}";

        /// <summary>
        /// Default channel name variant when CHNAMEFORMAT is taken: {1} is the variant.
        /// </summary>
        public const string CHNAMEDFORMAX = "CH{0}-{1}";

        /// <summary>
        /// The standard codes in the radio's order: the CTCSS tones, then the DPL codes. With the
        /// four custom PL codes of the definition they fill codes 1 to 91.
        /// </summary>
        public static readonly string[] PLTABLE =
        {
            "67.0 Hz", "71.9 Hz", "74.4 Hz", "77.0 Hz", "79.7 Hz", "82.5 Hz", "85.4 Hz", "88.5 Hz",
            "91.5 Hz", "94.8 Hz", "97.4 Hz", "100.0 Hz", "103.5 Hz", "107.2 Hz", "110.9 Hz", "114.8 Hz",
            "118.8 Hz", "123.0 Hz", "127.3 Hz", "131.8 Hz", "136.5 Hz", "141.3 Hz", "146.2 Hz", "151.4 Hz",
            "156.7 Hz", "162.2 Hz", "167.9 Hz", "173.8 Hz", "179.9 Hz", "186.2 Hz", "192.8 Hz", "203.5 Hz",
            "210.7 Hz", "218.1 Hz", "225.7 Hz", "233.6 Hz", "241.8 Hz", "250.3 Hz",
            "DPL 023", "DPL 025", "DPL 026", "DPL 031", "DPL 032", "DPL 036", "DPL 043", "DPL 047",
            "DPL 051", "DPL 053", "DPL 054", "DPL 065", "DPL 071", "DPL 072", "DPL 073", "DPL 074",
            "DPL 114", "DPL 115", "DPL 116", "DPL 122", "DPL 125", "DPL 131", "DPL 132", "DPL 134",
            "DPL 143", "DPL 145", "DPL 152", "DPL 155", "DPL 156", "DPL 162", "DPL 165", "DPL 172",
            "DPL 174", "DPL 205", "DPL 212", "DPL 223", "DPL 225", "DPL 226", "DPL 243", "DPL 244",
            "DPL 245", "DPL 246", "DPL 251", "DPL 252", "DPL 255", "DPL 261", "DPL 263", "DPL 265",
            "DPL 266"
        };

        /// <summary>
        /// Whether the frequency in Hz is one of the five MURS frequencies.
        /// </summary>
        public static bool isMURFrequency(ulong hz)
        {
            return hz == 151820000 || hz == 151880000 || hz == 151940000 || hz == 154570000 || hz == 154600000;
        }

        /// <summary>
        /// The weather-alert location code: "0", the two-digit state FIPS code and the three-digit
        /// county FIPS code, 000 meaning the whole state; MARINE, the marine areas, has code 57.
        /// The codes are loaded from Fips.txt, one county a line: state, state and county code,
        /// county name.
        /// </summary>
        public static class GeoDic
        {
            public static readonly List<string> StateChoices = new List<string>();

            public static readonly Dictionary<int, string[]> DicCounties = new Dictionary<int, string[]>();

            private static readonly List<string> stateCodes = new List<string>();
            private static readonly List<List<string>> countyCodes = new List<List<string>>();

            static GeoDic()
            {
                List<List<string>> counties = new List<List<string>>();
                Add("Unselected", "00", "Unselected", counties);
                foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Fips.txt")))
                {
                    if (StateChoices[StateChoices.Count - 1] != line.Substring(0, 2))
                    {
                        Add(line.Substring(0, 2), line.Substring(3, 2), "All Counties", counties);
                    }
                    counties[counties.Count - 1].Add(line.Substring(9));
                    countyCodes[countyCodes.Count - 1].Add(line.Substring(5, 3));
                }
                Add("MARINE", "57", "MARINE", counties);
                for (int i = 0; i < counties.Count; i++)
                {
                    DicCounties[i] = counties[i].ToArray();
                }
            }

            private static void Add(string state, string code, string wholeState, List<List<string>> counties)
            {
                StateChoices.Add(state);
                stateCodes.Add(code);
                counties.Add(new List<string> { wholeState });
                countyCodes.Add(new List<string> { "000" });
            }

            public static string GetFIPS(int state, int county)
            {
                return "0" + stateCodes[state] + countyCodes[state][county];
            }

            /// <summary>
            /// An unknown state gives StateChoices.Count, and an unknown county of a known state
            /// gives that state's county count.
            /// </summary>
            public static void GetGeoIndex(string fips, out int state, out int county)
            {
                state = fips.Length == 6 && fips[0] == '0' ? stateCodes.IndexOf(fips.Substring(1, 2)) : -1;
                if (state < 0)
                {
                    state = StateChoices.Count;
                    county = 0;
                    return;
                }
                county = countyCodes[state].IndexOf(fips.Substring(3));
                if (county < 0)
                {
                    county = countyCodes[state].Count;
                }
            }
        }

        public static class BtnItem
        {
            /// <summary>
            /// For each button function with a sub setting: the sub title and the full path of the
            /// setting that the button's sub choice sets.
            /// </summary>
            public static readonly Dictionary<string, string[]> BTNNAMETABLE = new Dictionary<string, string[]>
            {
                { "TScrambleBtn", new[] { "TScrambleBtnTitle", "/root/DY/DynamicSetting/scrambleBtn" } },
                { "TCallBtn", new[] { "TCallBtnTitle", "/root/DY/DynamicSetting/callTone" } }
            };

            public static readonly string[] BTNLIST =
            {
                "/root/DY/DynamicSetting/ergoBtn1", "/root/DY/DynamicSetting/ergoBtn2", "/root/DY/DynamicSetting/ergoBtn9",
                "/root/DY/DynamicSetting/ergoBtnA", "/root/DY/DynamicSetting/ergoBtnB"
            };
        }
    }
}
