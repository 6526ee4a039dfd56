/*
 * Drives the codeplug editor through user stories, with one test for each feature. Each test opens
 * its own document with Open and changes fields through the Codeplug helpers. It then asserts what
 * the linked rules did to other fields: their values, their choice lists, and their Visible,
 * Applicable and Editable states. Warnings are taken with TakeWarning, so each check sees only the
 * warning from the step just before it.
 */
using Motorola.CommonTool.DL;
using Xunit;
using static BL.Solo.Tests.Codeplug;
using CPDL = Motorola.CommonTool.DL.Interface;

namespace BL.Solo.Tests
{
    /// <summary>
    /// One test for each thing the editor does with a codeplug, driven as a user edits it.
    /// </summary>
    public class EditingTests
    {
        /// <summary>
        /// State, County and FIPS follow each other both ways. Picking AK gives FIPS 002000, with
        /// county part 000 until a county is chosen, and Anchorage then gives 002020. Typing 006037
        /// selects CA and Los Angeles County. County stays read-only until a state is picked.
        /// </summary>
        [Fact]
        public void LocationFieldsFollowEachOther()
        {
            Document d = Open();
            CPDL.IListField state = d.List(LOC + "State");
            CPDL.IListField county = d.List(LOC + "County");
            CPDL.IStrField fips = d.Str(LOC + "FIPS");
            Assert.False(county.Editable);
            state.Pick("AK");
            Assert.Equal("002000", fips.Value);
            Assert.True(county.Editable);
            county.Pick("Anchorage Municipality");
            Assert.Equal("002020", fips.Value);
            fips.Value = "006037";
            Assert.Equal("CA", state.StrValue);
            Assert.Equal("Los Angeles County", county.StrValue);
            // MARINE has no real counties. It raises TMarineStateMsg, sets FIPS to 057000, and
            // leaves County with MARINE as its single choice, read-only.
            state.Pick("MARINE");
            Assert.Equal("TMarineStateMsg", d.TakeWarning());
            Assert.Equal("057000", fips.Value);
            Assert.Equal(new[] { "MARINE" }, county.Choices);
            Assert.False(county.Editable);
        }

        /// <summary>
        /// Each row pairs a setting with the model flag under ER that shows it. The setting is
        /// visible on the default model, and clearing the flag hides it. Some flags are numbers
        /// rather than booleans, so the test checks the field kind and clears those by setting them
        /// to 0.
        /// </summary>
        [Theory]
        [InlineData(DS + "vpUserModeEn", "voicePromptEn")]
        [InlineData(DS + "surveillanceMode", "surveillanceFeaEn")]
        [InlineData(DS + "voxLevel", "voxEnable")]
        [InlineData(DS + "ivoxEn", "ivoxEnable")]
        [InlineData(DS + "language", "voicePromptEn")]
        [InlineData(DS + "powerUpTone", "powerupSeqBeepEn")]
        [InlineData(DS + "rogerBeepTone", "rogerBeepToggleEn")]
        [InlineData(DS + "powerUpString", "radioHasDisplay")]
        [InlineData(DS + "batterySave", "battSaveFeatureEn")]
        [InlineData(DS + "reverseBurstEn", "reverseBurstEn")]
        [InlineData(DS + "programmingModeEn", "programmingModeEnabled")]
        [InlineData(DS + "backlightTimer", "radioHasDisplay")]
        [InlineData(DS + "txTot", "timeOutTimerEnable")]
        [InlineData(DS + "keypadLockEn", "keypadLockFeatureEn")]
        [InlineData(DS + "ergoBtnA", "radioHasDisplay")]
        [InlineData("/root/CH/Channels/Channel[0]/scramble", "scrambleEn")]
        [InlineData("/root/CH/Channels/Channel[0]/scanList", "multiScanlistEn")]
        [InlineData("/root/CH/Channels/Channel[0]/preDefVpIndex", "voicePromptEn")]
        [InlineData("/root/CH/Channels/Channel[0]/disableChannel", "disableChannelEnabled")]
        [InlineData(DS + "Channels/Channel[0]/repeaterRxOnly", "repeaterEnabled")]
        [InlineData(DS + "Channels/Channel[0]/repeaterPower", "txPowerEnabled")]
        [InlineData("/root/CH/Channels/Channel[0]/talkaroundScan", "talkaroundScanEnable")]
        public void ModelFlagsShowAndHideSettings(string path, string flag)
        {
            Document d = Open();
            Assert.True(d.Field(path).Visible);
            if (d.Find(ER + flag) is CPDL.IRangeField)
            {
                d.Range(ER + flag).Value = 0;
            }
            else
            {
                d.Bool(ER + flag).Value = false;
            }
            Assert.False(d.Field(path).Visible);
        }

        /// <summary>
        /// Applicability follows other settings' values. Language stays applicable with
        /// vpUserModeEn off, but not once the power-up tone is TSilent. programmingMode goes with
        /// programmingModeEn, and codeplugResetDelay becomes applicable only when codeplugResetEn
        /// is on.
        /// </summary>
        [Fact]
        public void ApplicableSettingsAndUpperCaseText()
        {
            Document d = Open();
            CPDL.IListField language = d.List(DS + "language");
            d.Bool(DS + "vpUserModeEn").Value = false;
            Assert.True(language.Applicable);
            d.List(DS + "powerUpTone").Pick("TSilent");
            Assert.False(language.Applicable);
            d.Bool(DS + "programmingModeEn").Value = false;
            Assert.False(d.List(DS + "programmingMode").Applicable);
            Assert.False(d.Range(DS + "codeplugResetDelay").Applicable);
            d.Bool(DS + "codeplugResetEn").Value = true;
            Assert.True(d.Range(DS + "codeplugResetDelay").Applicable);
            // The power-up string and the event codes are stored in upper case whatever the user
            // types.
            d.Str(DS + "powerUpString").Value = "hello";
            Assert.Equal("HELLO", d.Str(DS + "powerUpString").Value);
            d.Str(EVENTS + "EventCodes/EventCode[4]/code").Value = "tor";
            Assert.Equal("TOR", d.Str(EVENTS + "EventCodes/EventCode[4]/code").Value);
        }

        /// <summary>
        /// The three documents differ only in model, so the list differences below come from the
        /// model. For example, SNA2 offers TNoAudio instead of TAva and has no TVoiceTone. Lists
        /// built from the codeplug number their entries, as in "Scan list 16" or "1 - 162.550000".
        /// </summary>
        [Fact]
        public void OptionListsFollowModelAndCodeplug()
        {
            Document na = Open("SNA1");
            Document mur = Open("SNA2");
            Document pcr = Open("SPC1");
            Assert.Equal(new[] { "TOff", "TAva" }, na.List(DS + "surveillanceMode").Choices);
            Assert.Equal(new[] { "TOff", "TNoAudio" }, mur.List(DS + "surveillanceMode").Choices);
            Assert.Contains("TVoiceTone", na.List(DS + "powerUpTone").Choices);
            Assert.DoesNotContain("TVoiceTone", mur.List(DS + "powerUpTone").Choices);
            Assert.Equal(new[] { "Off", "Call tone 1", "Call tone 2", "Call tone 3", "Call tone 4", "Call tone 5" }, na.List(DS + "callTone").Choices);
            // SPC1's call-tone list has no Off entry, so its first choice is Call tone 1.
            Assert.Equal("Call tone 1", pcr.List(DS + "callTone").Choices[0]);
            Assert.Equal(new[] { "Off", "Code 1", "Code 2", "Code 3" }, na.List(Ch(0) + "scramble").Choices);
            Assert.Equal("Scan list 16", na.List(Ch(0) + "scanList").Choices[15]);
            Assert.Equal(new[] { "CH1", "CH2", "CH3", "CH4" }, ((CPDL.IScanListField)na.Find(DS + "ScanLists/ScanList[0]/scanList")).Choices);
            Assert.Equal("1 - 162.550000", na.List(DyCh(0) + "wrxFreq").Choices[0]);
            // SPC1 never offers TRepeater. On SNA1 it disappears once numberOfFrequency is 1, and
            // the receive list shrinks to that single frequency, 151.625000.
            Assert.DoesNotContain("TRepeater", pcr.List(DyCh(0) + "repeaterRxOnly").Choices);
            Assert.Contains("TRepeater", na.List(DyCh(0) + "repeaterRxOnly").Choices);
            na.Range(DS + "numberOfFrequency").Value = 1;
            Assert.DoesNotContain("TRepeater", na.List(DyCh(0) + "repeaterRxOnly").Choices);
            Assert.Equal(new[] { "1 - 151.625000" }, na.List(Ch(0) + "rxFreq").Choices);
        }

        /// <summary>
        /// On the default model the list holds 218 entries: No PL at 0, then numbered codes where
        /// entry n starts with "n - ". The entries checked below fall in the plain tone, DPL,
        /// custom PL, inverted DPL and customized DPL parts of the list.
        /// </summary>
        [Fact]
        public void PlCodeList()
        {
            string[] codes = Open().List(Ch(0) + "plCode").Choices;
            Assert.Equal(218, codes.Length);
            Assert.Equal("No PL", codes[0]);
            Assert.Equal("1 - 67.0 Hz", codes[1]);
            Assert.Equal("39 - DPL 023", codes[39]);
            Assert.Equal("88 - Custom PL (69.0 Hz)", codes[88]);
            Assert.Equal("92 - Inverted DPL 1", codes[92]);
            Assert.Equal("214 - Customized DPL (024)", codes[214]);
        }

        /// <summary>
        /// Names are stored in upper case and must be unique. Typing "ch1" gives CH1, which another
        /// channel already holds, so the edit is refused with TErrorDuplicatedName and FIRE stays.
        /// </summary>
        [Fact]
        public void ChannelNamesAndCustomVoice()
        {
            Document d = Open();
            CPDL.IStrField name = d.Str(Ch(1) + "name");
            name.Value = "fire";
            Assert.Equal("FIRE", name.Value);
            name.Value = "ch1";
            Assert.Equal("FIRE", name.Value);
            Assert.Equal("TErrorDuplicatedName", d.TakeWarning());
            CPDL.IStrField text = d.Str(Voice(1) + "text");
            Assert.False(text.Applicable);
            // Turning on the user-defined prompt resets the predefined prompt to index 0 and makes
            // it not applicable. It also switches the voice text's audio on and makes the text
            // applicable. upImage stays not applicable until the text holds something.
            d.Bool(Ch(1) + "userDefVp").Value = true;
            Assert.Equal(0, d.List(Ch(1) + "preDefVpIndex").AbsIndex);
            Assert.False(d.List(Ch(1) + "preDefVpIndex").Applicable);
            Assert.True(d.Bool(Voice(1) + "audioEnable").Value);
            Assert.True(text.Applicable);
            Assert.False(d.Field(Voice(1) + "upImage").Applicable);
            // The voice text drives the channel name: "fire@dept 2" becomes FIRE-DEP. That result
            // is eight characters long, with @ shown as a dash.
            text.Value = "fire@dept 2";
            Assert.Equal("FIRE-DEP", name.Value);
            Assert.True(d.Field(Voice(1) + "upImage").Applicable);
            // Turning the option off restores the default name CH2 and switches the voice audio
            // off again.
            d.Bool(Ch(1) + "userDefVp").Value = false;
            Assert.Equal("CH2", name.Value);
            Assert.False(d.Bool(Voice(1) + "audioEnable").Value);
        }

        /// <summary>
        /// Limits depend on the model: SPC1 allows at most 8 channels and SLA1 at most 6
        /// frequencies. On SNA1, addChannelEn is false at 16 channels and deleteChannelEn is false
        /// at 1.
        /// </summary>
        [Fact]
        public void ChannelAndFrequencyCounts()
        {
            Document d = Open();
            CPDL.IRangeField channels = d.Range(DS + "numberOfChannels");
            Assert.Equal(8, Open("SPC1").Range(DS + "numberOfChannels").Max);
            channels.Value = 16;
            Assert.False(d.Bool("/root/CH/addChannelEn").Value);
            channels.Value = 1;
            Assert.False(d.Bool("/root/CH/deleteChannelEn").Value);
            Assert.True(d.Bool("/root/CH/addChannelEn").Value);
            Assert.Equal(6, Open("SLA1").Range(DS + "numberOfFrequency").Max);
            // Cutting the frequencies down to one sends a repeater channel back to TSimplex and
            // leaves no frequency that may be deleted.
            d.List(DyCh(0) + "repeaterRxOnly").Pick("TRepeater");
            d.Range(DS + "numberOfFrequency").Value = 1;
            Assert.Equal("TSimplex", d.List(DyCh(0) + "repeaterRxOnly").StrValue);
            Assert.False(d.Bool("/root/FR/deleteFrequencyEn").Value);
            // With two channels, disabling channel 0 locks the disable box of channel 1, so the
            // last enabled channel cannot be disabled too. A disabled channel loses its weather
            // and PL settings, and a weather channel has no PL either.
            channels.Value = 2;
            d.Bool(Ch(0) + "disableChannel").Value = true;
            Assert.False(d.Bool(Ch(1) + "disableChannel").Editable);
            Assert.True(d.Bool(Ch(0) + "disableChannel").Editable);
            Assert.False(d.Bool(Ch(0) + "wrxEn").Applicable);
            Assert.False(d.List(Ch(0) + "plCode").Applicable);
            d.Bool(Ch(1) + "wrxEn").Value = true;
            Assert.False(d.List(Ch(1) + "plCode").Applicable);
        }

        /// <summary>
        /// Weather receive is hidden on SPC1. On the default model, enabling it on channel 1
        /// changes the stored scan-list string. It also points the channel's name and rxFreq at the
        /// weather name and weather frequency fields, with {0} standing for the channel index.
        /// </summary>
        [Fact]
        public void WeatherChannelsAndAlerts()
        {
            Document d = Open();
            Assert.False(Open("SPC1").Bool(Ch(1) + "wrxEn").Visible);
            CPDL.IListField mode = d.List(DS + "wrxAlertMode");
            Assert.False(mode.Applicable);
            d.Bool(Ch(1) + "wrxEn").Value = true;
            Assert.Equal("1111111111111131", d.Str(DS + "ScanLists/ScanList[1]/scanList").Value);
            Assert.Equal("/root/CH/Channels/Channel[{0}]/wrxChName", d.Field(Ch(1) + "name").ReplaceField);
            Assert.Equal(DS + "Channels/Channel[{0}]/wrxFreq", d.Field(Ch(1) + "rxFreq").ReplaceField);
            Assert.True(d.Str(Ch(1) + "wrxChName").Applicable);
            // Weather scan and standby monitor exclude each other. Once a weather channel exists,
            // the alert mode becomes visible and applicable.
            d.Bool(Ch(1) + "wrxScan").Value = true;
            Assert.False(d.Bool(Ch(1) + "wrxStbyMon").Applicable);
            Assert.True(mode.Visible && mode.Applicable);
            // TWrxSameAlert sets wrxSameAlertEn and brings out wrxEomEn. The alert channel list
            // holds Off plus each weather channel, which here is only CH2.
            mode.Pick("TWrxSameAlert");
            Assert.True(d.Bool(DS + "wrxSameAlertEn").Value);
            Assert.True(d.Bool(DS + "wrxEomEn").Visible && d.Bool(DS + "wrxEomEn").Applicable);
            CPDL.IListField channel = d.List(DS + "wrxAlertChan");
            Assert.True(channel.Applicable);
            Assert.Equal(new[] { "Off", "CH2" }, channel.Choices);
            channel.Pick("CH2");
            // Disabling the alert's own channel resets the alert: mode goes to TOff, the channel
            // goes back to Off at index 0, and wrxSameAlertEn is cleared.
            d.Bool(Ch(1) + "disableChannel").Value = true;
            Assert.Equal("1111111111111121", d.Str(DS + "ScanLists/ScanList[0]/scanList").Value);
            Assert.Equal("TOff", mode.StrValue);
            Assert.Equal(0, channel.AbsIndex);
            Assert.False(d.Bool(DS + "wrxSameAlertEn").Value);
            // SNA2 uses the wrxAlertEn switch instead, and turning it off also drops the chosen
            // alert channel back to index 0.
            Document older = Open("SNA2");
            older.Bool(Ch(1) + "wrxEn").Value = true;
            older.Bool(DS + "wrxAlertEn").Value = true;
            older.List(DS + "wrxAlertChan").Pick("CH2");
            older.Bool(DS + "wrxAlertEn").Value = false;
            Assert.Equal(0, older.List(DS + "wrxAlertChan").AbsIndex);
        }

        /// <summary>
        /// Choosing TRepeater makes tx applicable and places it one step after rx (index 1 when rx
        /// is at 0). Power reads TLow and tx bandwidth reads TWide. Picking rx "2 - 151.955000",
        /// which is index 1, moves tx on to index 2 and warns that tx changed.
        /// </summary>
        [Fact]
        public void RepeaterRxTxPair()
        {
            Document d = Open();
            CPDL.IListField mode = d.List(DyCh(0) + "repeaterRxOnly");
            CPDL.IListField tx = d.List(Ch(0) + "txFreq");
            Assert.False(tx.Applicable);
            mode.Pick("TRepeater");
            Assert.True(tx.Applicable);
            Assert.Equal(1, tx.AbsIndex);
            Assert.Equal("TLow", d.List(DyCh(0) + "repeaterPower").StrValue);
            Assert.Equal("TWide", d.List(Ch(0) + "txBw").StrValue);
            d.List(Ch(0) + "rxFreq").Pick("2 - 151.955000");
            Assert.Equal("TTxFreqChangedWarning", d.TakeWarning());
            Assert.Equal(2, tx.AbsIndex);
            // After that edit, talkaround power and rx bandwidth follow the tx side and lose
            // editability, while tx bandwidth and repeater power stay editable.
            Assert.Equal("TLow", d.List(DyCh(0) + "talkaroundPower").StrValue);
            Assert.Equal("TWide", d.List(Ch(0) + "rxBw").StrValue);
            Assert.False(d.List(Ch(0) + "rxBw").Editable);
            Assert.False(d.List(DyCh(0) + "talkaroundPower").Editable);
            Assert.True(d.List(Ch(0) + "txBw").Editable);
            Assert.True(d.List(DyCh(0) + "repeaterPower").Editable);
            d.Bool(Ch(0) + "talkaroundScan").Value = true;
            // Switching back to TSimplex does not keep talkaroundScan on.
            mode.Pick("TSimplex");
            Assert.False(d.Bool(Ch(0) + "talkaroundScan").Value);
        }

        /// <summary>
        /// A frequency row's settings reach the channels that use it. TLow power sets both channel
        /// powers. TWideFixed turns the compander off and sets both channel bandwidths to TWide.
        /// </summary>
        [Fact]
        public void FrequencyTable()
        {
            Document d = Open();
            d.List(Freq(0) + "powerLevel").Pick("TLow");
            Assert.Equal("TLow", d.List(DyCh(0) + "talkaroundPower").StrValue);
            Assert.Equal("TLow", d.List(DyCh(0) + "repeaterPower").StrValue);
            d.List(Freq(0) + "bandwidth").Pick("TWideFixed");
            Assert.Equal("TOff", d.List(Freq(0) + "compander").StrValue);
            Assert.Equal("TWide", d.List(Ch(0) + "rxBw").StrValue);
            Assert.Equal("TWide", d.List(Ch(0) + "txBw").StrValue);
            CPDL.IRangeField frequency = d.Range(Freq(0) + "frequency");
            // 158400000 lies inside 136000000–174000000 and sets mode TSpecial. 151820000 is
            // refused with TInvalidFreq, and 158400000 stays.
            frequency.Value = 158400000;
            Assert.Equal("TSpecial", d.List(Freq(0) + "mode").StrValue);
            frequency.Value = 151820000;
            Assert.Equal("TInvalidFreq", d.TakeWarning());
            Assert.Equal(158400000, frequency.Value);
            Assert.Equal(136000000, frequency.Min);
            Assert.Equal(174000000, frequency.Max);
            // 180000000 is above Max, yet the field takes it and the mode becomes TStandard. That
            // frequency is then the only path Check reports.
            frequency.Value = 180000000;
            Assert.Equal("TStandard", d.List(Freq(0) + "mode").StrValue);
            Assert.Equal(new[] { Freq(0) + "frequency" }, d.Check());
            // Changing the model on an open document changes what Check reports and locks the
            // frequency. On SPC2 the frequency can be edited, and on SLA1 the bandwidth.
            d.RadioInfor.Model = "SNA9";
            Assert.Contains(Freq(1) + "frequency", d.Check());
            Assert.False(frequency.Editable);
            Assert.True(Open("SPC2").Range(Freq(0) + "frequency").Editable);
            Assert.True(Open("SLA1").List(Freq(0) + "bandwidth").Editable);
        }

        /// <summary>
        /// The default model does not offer TUpBtn on ergoBtn1. A button's sub-setting mirrors the
        /// setting it controls: subA shares callTone's choices, so writing index 2 to subA sets
        /// callTone. Index 1 of subB's On/Off list turns scrambleEn off.
        /// </summary>
        [Fact]
        public void ProgrammableButtons()
        {
            Document d = Open();
            CPDL.IListField button = d.List(DS + "ergoBtn1");
            Assert.DoesNotContain("TUpBtn", button.Choices);
            CPDL.IListField subA = d.List(DS + "ergoBtnSubA");
            Assert.True(subA.Visible);
            Assert.False(d.List(DS + "ergoBtnSub1").Visible);
            Assert.Equal(d.List(DS + "callTone").Choices, subA.Choices);
            subA.Index = 2;
            Assert.Equal(2, d.List(DS + "callTone").AbsIndex);
            Assert.Equal(new[] { "On", "Off" }, d.List(DS + "ergoBtnSubB").Choices);
            d.List(DS + "ergoBtnSubB").Index = 1;
            Assert.False(d.Bool(DS + "scrambleEn").Value);
            // Freeing ergoBtnA lets ergoBtn1 take TCallBtn. That fills the button title and shows
            // its sub-setting at index 2, the call tone set above.
            d.List(DS + "ergoBtnA").Pick("TNoBtn");
            button.Pick("TCallBtn");
            Assert.Equal("TCallBtnTitle", d.Str(DS + "ergoBtnSubTitle1").Value);
            Assert.Equal(2, d.List(DS + "ergoBtnSub1").AbsIndex);
            // Turning the backlight timer off clears backlightEn and drops TBacklightBtn from the
            // choices. ergoBtn9 falls back to TNoBtn.
            d.List(DS + "backlightTimer").Pick("TOff");
            Assert.Equal("TNoBtn", d.List(DS + "ergoBtn9").StrValue);
            Assert.False(d.Bool(DS + "backlightEn").Value);
            Assert.DoesNotContain("TBacklightBtn", button.Choices);
        }

        /// <summary>
        /// The filter is not applicable while any category is on. Turning all four categories off
        /// switches the filter on and makes it and the event codes applicable. Re-enabling WatchEn
        /// then turns both the filter and BlockedEvent off.
        /// </summary>
        [Fact]
        public void EventCodeFilter()
        {
            Document d = Open();
            CPDL.IBoolField filter = d.Bool(EVENTS + "EventCodeFilterEn");
            Assert.False(filter.Applicable);
            foreach (string category in new[] { "StatementEn", "EmergencyEn", "WatchEn", "WarningEn" })
            {
                d.Bool(EVENTS + category).Value = false;
            }
            Assert.True(filter.Value);
            Assert.True(filter.Applicable);
            Assert.True(d.Str(EVENTS + "EventCodes/EventCode[0]/code").Applicable);
            d.Bool(EVENTS + "BlockedEvent").Value = true;
            d.Bool(EVENTS + "WatchEn").Value = true;
            Assert.False(filter.Value);
            Assert.False(d.Bool(EVENTS + "BlockedEvent").Value);
            Assert.False(filter.Applicable);
        }

        /// <summary>
        /// CopyFrom brings edits into a document of another model, but the target model's limits
        /// win: 12 channels become SPC1's maximum of 8. The name and repeater mode come over. FIPS
        /// 001999 shows AL with an Unrecognized county, and the data under UP0001 arrives byte for
        /// byte.
        /// </summary>
        [Fact]
        public void CloneIntoAnotherModel()
        {
            Document source = Open("SNA1");
            source.Range(DS + "numberOfChannels").Value = 12;
            source.Str(Ch(1) + "name").Value = "fire";
            source.Str(LOC + "FIPS").Value = "001999";
            source.List(DyCh(0) + "repeaterRxOnly").Pick("TRepeater");
            byte[] voice = { 1, 2, 3 };
            // A true last argument stores the array; false reads the stored bytes back into the
            // ref array.
            source.IOCodePlugData("UP0001", ref voice, true);
            Document copy = Open("SPC1");
            copy.CopyFrom(source);
            Assert.Equal(8, copy.Range(DS + "numberOfChannels").Value);
            Assert.Equal("FIRE", copy.Str(Ch(1) + "name").Value);
            Assert.Equal("AL", copy.List(LOC + "State").StrValue);
            Assert.Equal("Unrecognized", copy.List(LOC + "County").StrValue);
            Assert.Equal("TRepeater", copy.List(DyCh(0) + "repeaterRxOnly").StrValue);
            byte[] copied = null;
            copy.IOCodePlugData("UP0001", ref copied, false);
            Assert.Equal(voice, copied);
            Assert.True(copy.Bool(ER + "radioHasFreqKnob").Value);
        }

        /// <summary>
        /// Each model's defaults must pass Check with no bad path.
        /// </summary>
        [Theory]
        [InlineData("SNA1")]
        [InlineData("SNA2")]
        [InlineData("SPC1")]
        [InlineData("SPC2")]
        [InlineData("SLA1")]
        public void EachModelOpensAndPassesTheCheck(string model)
        {
            Assert.Empty(Open(model).Check());
        }
    }
}
