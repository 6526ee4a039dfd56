/*
 * Tests the rules that the editing tests rest on. One test checks that every public static method
 * of Functions is referenced in the definition under an attribute matching its kind. The others
 * cover linked location edits, unknown FIPS codes, alert channel tracking, button rules, repeater
 * tx wrapping, model rules, PL numbering and copy mode. Each test opens its own document and works
 * through the Codeplug helpers.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using BL.Solo.Constraints;
using Motorola.CommonTool.DL;
using Xunit;
using static BL.Solo.Tests.Codeplug;
using CPDL = Motorola.CommonTool.DL.Interface;

namespace BL.Solo.Tests
{
    /// <summary>
    /// The rules, branches and error paths that the editing tests rest on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// The lookup maps each attribute value to the names of the attributes that hold it. The
        /// method name, minus its first four characters and with "Visble" read as "Visible", must
        /// start with one of those names. A method that no attribute names, or names under the
        /// wrong kind, fails with the method's name as the message.
        /// </summary>
        [Fact]
        public void EveryFunctionIsNamedByAFieldUnderItsKind()
        {
            XDocument definition = XDocument.Load(System.IO.Path.Combine(AppContext.BaseDirectory, "SoloDefinition.xml"));
            ILookup<string, string> named = definition.Descendants().Attributes().ToLookup(a => a.Value, a => a.Name.LocalName);
            foreach (MethodInfo method in typeof(Functions).GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                string kind = method.Name.Substring(4).Replace("Visble", "Visible");
                Assert.True(named[method.Name].Any(k => kind.StartsWith(k, StringComparison.Ordinal)), method.Name);
            }
        }

        /// <summary>
        /// The test treats state.Tag as the count of pending echoes and requires 0 after each kind
        /// of edit. The final pick shows that a state edit still reaches FIPS, giving 004000.
        /// </summary>
        [Fact]
        public void LinkedLocationEditsLeaveNoPendingEcho()
        {
            Document d = Open();
            CPDL.IListField state = d.List(LOC + "State");
            CPDL.IListField county = d.List(LOC + "County");
            CPDL.IStrField fips = d.Str(LOC + "FIPS");
            fips.Value = "002020";
            Assert.Equal(0, (int)state.Tag);
            state.Pick("AL");
            Assert.Equal(0, (int)state.Tag);
            fips.Value = "002000";
            Assert.Equal(0, (int)state.Tag);
            // A County edit that finds FIPS already in place: no echo follows it.
            county.Pick("Anchorage Municipality");
            county.RestoreLegacyValue();
            county.Pick("Anchorage Municipality");
            Assert.Equal(0, (int)state.Tag);
            state.Pick("AZ");
            Assert.Equal("004000", fips.Value);
        }

        /// <summary>
        /// An unknown state part (099001) shows Unrecognized for the state and makes County
        /// read-only with that single choice. A known state with an unknown county (001999) shows
        /// AL with an Unrecognized county. Picking a real county removes Unrecognized from the
        /// list, and the document still passes Check.
        /// </summary>
        [Fact]
        public void UnknownFipsCodesShowUnrecognized()
        {
            Document d = Open();
            CPDL.IListField state = d.List(LOC + "State");
            CPDL.IListField county = d.List(LOC + "County");
            CPDL.IStrField fips = d.Str(LOC + "FIPS");
            fips.Value = "099001";
            Assert.Equal("Unrecognized", state.StrValue);
            Assert.Equal(new[] { "Unrecognized" }, county.Choices);
            Assert.False(county.Editable);
            fips.Value = "001999";
            Assert.Equal("AL", state.StrValue);
            Assert.Equal("Unrecognized", county.StrValue);
            Assert.DoesNotContain("Unrecognized", state.Choices);
            county.Pick("Baldwin County");
            Assert.Equal("001003", fips.Value);
            Assert.DoesNotContain("Unrecognized", county.Choices);
            Assert.Empty(d.Check());
        }

        /// <summary>
        /// The alert keeps CH4 itself rather than a list position. It stays chosen as CH1 and CH2
        /// join, leave, or are disabled and re-enabled, even though CH4's index in the list moves.
        /// Only disabling CH4 resets the alert to Off.
        /// </summary>
        [Fact]
        public void AlertSelectionFollowsChannelsJoiningAndLeaving()
        {
            Document d = Open();
            CPDL.IListField channel = d.List(DS + "wrxAlertChan");
            d.Bool(Ch(1) + "wrxEn").Value = true;
            d.Bool(Ch(3) + "wrxEn").Value = true;
            channel.Pick("CH4");
            d.Bool(Ch(0) + "wrxEn").Value = true;
            Assert.Equal("CH4", channel.StrValue);
            d.Bool(Ch(1) + "wrxEn").Value = false;
            Assert.Equal("CH4", channel.StrValue);
            d.Bool(Ch(0) + "disableChannel").Value = true;
            Assert.Equal("CH4", channel.StrValue);
            d.Bool(Ch(0) + "disableChannel").Value = false;
            Assert.Equal("CH4", channel.StrValue);
            d.Bool(Ch(3) + "disableChannel").Value = true;
            Assert.Equal(0, channel.AbsIndex);
        }

        /// <summary>
        /// Picking a function that another button already holds raises TDuplicatedBtn and restores
        /// TMonitorBtn. Without a display and with a frequency knob, TCallBtn is taken off ergoBtnA
        /// with no warning. On SNA2, ergoBtn2 cannot leave TDownBtn and the attempt raises
        /// TErrorUpDownBtn.
        /// </summary>
        [Fact]
        public void UpDownAndDuplicateButtonRules()
        {
            Document d = Open();
            d.List(DS + "ergoBtn1").Pick("TScanBtn");
            Assert.Equal("TDuplicatedBtn", d.TakeWarning());
            Assert.Equal("TMonitorBtn", d.List(DS + "ergoBtn1").StrValue);
            d.Bool(ER + "radioHasDisplay").Value = false;
            d.Bool(ER + "radioHasFreqKnob").Value = true;
            d.List(DS + "ergoBtn1").Pick("TCallBtn");
            Assert.Null(d.Warning);
            Assert.Equal("TNoBtn", d.List(DS + "ergoBtnA").StrValue);

            Document noKnob = Open("SNA2");
            noKnob.List(DS + "ergoBtn1").Pick("TScanBtn");
            Assert.Null(noKnob.Warning);
            noKnob.List(DS + "ergoBtn2").Pick("TCallBtn");
            Assert.Equal("TErrorUpDownBtn", noKnob.TakeWarning());
            Assert.Equal("TDownBtn", noKnob.List(DS + "ergoBtn2").StrValue);
        }

        /// <summary>
        /// Tx may not equal rx. When it would, tx moves to the frequency after rx and wraps to 0
        /// after index 3, which is rx here, raising TTxFreqChangedWarning. The same happens when rx
        /// is moved onto tx.
        /// </summary>
        [Fact]
        public void RepeaterTxWrapsAfterTheLastFrequency()
        {
            Document d = Open();
            CPDL.IListField rx = d.List(Ch(3) + "rxFreq");
            CPDL.IListField tx = d.List(Ch(3) + "txFreq");
            d.List(DyCh(3) + "repeaterRxOnly").Pick("TRepeater");
            Assert.Equal(0, tx.AbsIndex);
            tx.Index = 3;
            Assert.Equal(0, tx.AbsIndex);
            Assert.Equal("TTxFreqChangedWarning", d.TakeWarning());
            rx.Index = 2;
            tx.Index = 3;
            rx.Index = 3;
            Assert.Equal(0, tx.AbsIndex);
            Assert.Equal("TTxFreqChangedWarning", d.TakeWarning());
        }

        /// <summary>
        /// Only SNA1 refuses 154570000 and keeps 151625000; the other models store it. Among these
        /// rows, only SPC2 lets the frequency be edited and only SLA1 the bandwidth.
        /// </summary>
        [Theory]
        [InlineData("SNA1", false, false, true)]
        [InlineData("SNA2", false, false, false)]
        [InlineData("SPC2", true, false, false)]
        [InlineData("SLA1", false, true, false)]
        public void ModelRulesForFrequencyBandwidthAndMurs(string model, bool frequencyEditable, bool bandwidthEditable, bool mursRefused)
        {
            Document d = Open(model);
            CPDL.IRangeField frequency = d.Range(Freq(0) + "frequency");
            Assert.Equal(frequencyEditable, frequency.Editable);
            Assert.Equal(bandwidthEditable, d.List(Freq(0) + "bandwidth").Editable);
            frequency.Value = 154570000;
            Assert.Equal(mursRefused ? 151625000 : 154570000, frequency.Value);
        }

        /// <summary>
        /// The list has maxCodes + 1 entries, numbered without gaps. Each inverted DPL entry ends
        /// with its position minus 91; for example, entry 100 is Inverted DPL 9.
        /// </summary>
        [Theory]
        [InlineData(217, "217 - Customized DPL (047)")]
        [InlineData(213, "213 - Inverted DPL 122")]
        [InlineData(100, "100 - Inverted DPL 9")]
        [InlineData(50, "50 - DPL 065")]
        public void PlNumbersRunWithoutGapUpToMaxCodes(int maxCodes, string last)
        {
            Document d = Open();
            d.Range(ER + "maxCodes").Value = maxCodes;
            string[] codes = d.List(Ch(0) + "plCode").Choices;
            Assert.Equal(maxCodes + 1, codes.Length);
            for (int i = 1; i < codes.Length; i++)
            {
                Assert.StartsWith(i + " - ", codes[i]);
                if (codes[i].Contains("Inverted"))
                {
                    Assert.EndsWith(" " + (i - 91), codes[i]);
                }
            }
            Assert.Equal(last, codes[maxCodes]);
        }

        /// <summary>
        /// Copying bypasses the edit rules. SNA2 takes TScanBtn on ergoBtn2 without a warning,
        /// although an edit there is refused. FIRE lands on channel 1 even though the copy already
        /// holds FIRE on channel 2.
        /// </summary>
        [Fact]
        public void CopyModeKeepsWhatTheEditRulesWouldRefuse()
        {
            Document source = Open("SNA1");
            source.Str(Ch(1) + "name").Value = "fire";
            Document copy = Open("SNA2");
            copy.Str(Ch(2) + "name").Value = "fire";
            copy.CopyFrom(source);
            Assert.Null(copy.Warning);
            Assert.Equal("TMonitorBtn", copy.List(DS + "ergoBtn1").StrValue);
            Assert.Equal("TScanBtn", copy.List(DS + "ergoBtn2").StrValue);
            Assert.Equal("FIRE", copy.Str(Ch(1) + "name").Value);
        }
    }
}
