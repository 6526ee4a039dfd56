/*
 * Supplies the constraint callbacks for a codeplug document tree. Each public method takes the
 * node being evaluated and returns one of these: its choice list, a visible, applicable or
 * editable flag, a range limit, a field path template, or the result of validation or copying.
 * Validators change related fields only while the node reports IsSelfValidating, and most then
 * return self.ValidateConsInternal(self). Fields are found by absolute paths, and channel or
 * frequency records by the node's Cursor[0]. State, County and FIPS share a counter in the State
 * field's Tag. IsSelfTriggered uses it to absorb the writes each of them makes on the other two.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using CMT.Utility;
using CPDL = Motorola.CommonTool.DL.Interface;
using System.Collections.Generic;
using BL.Solo.Constants;
using Motorola.CommonTool.CpCore;
using Motorola.CommonTool.CPService;
using Motorola.CommonTool.ResourceManager;

namespace BL.Solo.Constraints
{
    /// <summary>
    /// No static fields are kept. The only value carried from one call to the next is the integer
    /// stored in the State field's Tag. List fields are read and written by AbsIndex or Index. Many
    /// choices are tested by string keys such as TRepeater, TNoBtn or TOff, through StrValue or
    /// SelChoice, rather than by position.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "The class wraps lots of interfaces")]
    public static class Functions
    {
        /// <summary>
        /// Builds the State choices from the sibling FIPS string, not from the State field itself.
        /// GetGeoIndex turns the FIPS into a state and a county index. A state index equal to
        /// StateChoices.Count lies one past the last real entry. In that case the method returns a
        /// copy of StateChoices with "Unrecognized" added at exactly that position, so the
        /// out-of-range index still names a choice. Example: three entries and an unmatched FIPS
        /// give iState 3, and the result has four entries, the fourth being "Unrecognized".
        /// </summary>
        public static string[] SoloChoicesAllStates(CPDL.INode self)
        {
            CPDL.IStrField strFipsField = self.Parent.GetChild("FIPS") as CPDL.IStrField;
            int iState;
            int iCounty;
            // Both out values come from the FIPS string alone. Only the state index is used here;
            // the county index is ignored.
            SoloCons.GeoDic.GetGeoIndex(strFipsField.Value, out iState, out iCounty);
            // For every other state index the shared list is returned as a new array, so callers
            // never get a reference to StateChoices.
            if (iState == SoloCons.GeoDic.StateChoices.Count)
            {
                string[] unknown = new string[SoloCons.GeoDic.StateChoices.Count + 1];
                SoloCons.GeoDic.StateChoices.CopyTo(unknown);
                unknown[unknown.Length - 1] = "Unrecognized";
                return unknown;
            }
            return SoloCons.GeoDic.StateChoices.ToArray();
        }

        /// <summary>
        /// Builds the County choices for the sibling State and FIPS fields, with three outcomes. An
        /// unmatched state gives only "Unrecognized". The MARINE state gives only "MARINE". Any
        /// other state gives its county table, with "Unrecognized" added when the FIPS county index
        /// equals the table length. Example: a table of five counties and iCounty 5 give six
        /// choices, the sixth being "Unrecognized".
        /// </summary>
        public static string[] SoloChoicesAllCounties(CPDL.INode self)
        {
            CPDL.IStrField strFipsField = self.Parent.GetChild("FIPS") as CPDL.IStrField;
            CPDL.IListField stateField = self.Parent.GetChild("State") as CPDL.IListField;
            int iState;
            int iCounty;
            SoloCons.GeoDic.GetGeoIndex(strFipsField.Value, out iState, out iCounty);
            // The unmatched case is tested first because StateChoices[iState] would be out of
            // range when iState equals Count.
            if (iState == SoloCons.GeoDic.StateChoices.Count)
            {
                return new string[] { "Unrecognized" };
            }
            else if (SoloCons.GeoDic.StateChoices[iState] == "MARINE")
            {
                return new string[] { "MARINE" };
            }
            else
            {
                List<string> ret = new List<string>();
                // The county table is indexed by the State field's current AbsIndex, while the
                // MARINE test and the unrecognized test use indexes derived from FIPS. The result
                // is only consistent while SoloValidFIPS and SoloValidStateChange keep State and
                // FIPS in step.
                string[] counties = SoloCons.GeoDic.DicCounties[stateField.AbsIndex];
                // The counties are copied into a new list, so adding "Unrecognized" never changes
                // the shared DicCounties array.
                foreach (string county in counties)
                {
                    ret.Add(county);
                }

                if (iCounty == counties.Length)
                {
                    ret.Add("Unrecognized");
                }
                return ret.ToArray();
            }
        }

        /// <summary>
        /// Decides whether County can be edited, from the State field alone. County is locked when
        /// the state index is at or past StateChoices.Count (the unrecognized slot from
        /// SoloChoicesAllStates), when the selected entry is "Unselected" or "MARINE", and whenever
        /// the index is 0. For those states SoloChoicesAllCounties offers at most one entry anyway.
        /// </summary>
        public static bool SoloEditableCounties(CPDL.INode self)
        {
            CPDL.IListField stateField = self.Parent.GetChild("State") as CPDL.IListField;
            bool ret = true;
            // This range test comes first so that StateChoices[stateField.AbsIndex] below is never
            // read past its end.
            if (stateField.AbsIndex >= SoloCons.GeoDic.StateChoices.Count)
            {
                ret = false;
            }
            else
            {
                string state = SoloCons.GeoDic.StateChoices[stateField.AbsIndex];
                if (state == "Unselected"
                    || state == "MARINE" || stateField.AbsIndex == 0)
                {
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// Handles a State change by resetting County to index 0 and setting FIPS to GetFIPS(state,
        /// 0). dv counts only the writes that actually change a value. It is stored in the State
        /// field's Tag, so the County and FIPS validations that follow those writes are absorbed by
        /// IsSelfTriggered and do not write back into State. Example: County was 3 and FIPS
        /// differs, so dv is 2 and Tag becomes 2. The next two IsSelfTriggered calls return false
        /// and bring Tag back to 0.
        /// </summary>
        public static bool SoloValidStateChange(CPDL.INode self)
        {
            if (self.IsSelfValidating)
            {
                CPDL.IListField countyField = self.Parent.GetChild("County") as CPDL.IListField;
                CPDL.IListField stateField = self.Parent.GetChild("State") as CPDL.IListField;
                CPDL.IStrField fipsField = self.Parent.GetChild("FIPS") as CPDL.IStrField;
                // When this call is itself the echo of a County or FIPS write, IsSelfTriggered has
                // just used up one pending count. Nothing is changed, so the two fields cannot
                // update each other in an endless loop.
                if (IsSelfTriggered(stateField))
                {
                    int dv = 0;
                    string strFips = SoloCons.GeoDic.GetFIPS(stateField.AbsIndex, 0);
                    if (countyField.AbsIndex != 0)
                    {
                        countyField.AbsIndex = 0;
                        dv++;
                    }
                    // Writing FIPS only when it differs keeps dv equal to the number of changes
                    // that will come back.
                    if (fipsField.Value != strFips)
                    {
                        fipsField.Value = strFips;
                        dv++;
                    }
                    // Tag is set after both writes and replaces any earlier count. It holds the
                    // number of echoes expected from this change alone.
                    stateField.Tag = dv;
                    // The marine warning is set only on a self-triggered change, not when State is
                    // moved by SoloValidFIPS. It is a resource key, placed on the document.
                    if (stateField.StrValue == "MARINE")
                    {
                        self.Document.Warning = "TMarineStateMsg";
                    }
                }
            }
            return self.ValidateConsInternal(self);
        }

        /// <summary>
        /// Handles a County change by recomputing FIPS from the current State and County indexes.
        /// Tag is set to 0 or 1, so at most one echoed FIPS validation is absorbed. State is never
        /// written here, so a county change cannot move the state.
        /// </summary>
        public static bool SoloValidCountyChange(CPDL.INode self)
        {
            if (self.IsSelfValidating)
            {
                CPDL.IListField countyField = self.Parent.GetChild("County") as CPDL.IListField;
                CPDL.IListField stateField = self.Parent.GetChild("State") as CPDL.IListField;
                CPDL.IStrField fipsField = self.Parent.GetChild("FIPS") as CPDL.IStrField;
                if (IsSelfTriggered(stateField))
                {
                    int dv = 0;
                    // FIPS is counted only when it really changes, since only then does an echo
                    // follow.
                    string strFips = SoloCons.GeoDic.GetFIPS(stateField.AbsIndex, countyField.AbsIndex);
                    if (fipsField.Value != strFips)
                    {
                        fipsField.Value = strFips;
                        dv++;
                    }
                    // Storing 0 when FIPS was already right also clears any count left over from
                    // before. The next validation of State, County or FIPS is then handled as a
                    // real change.
                    stateField.Tag = dv;
                }
            }
            return self.ValidateConsInternal(self);
        }

        /// <summary>
        /// Handles a FIPS edit, working the reverse way from the two methods above. GetGeoIndex
        /// parses the string into state and county indexes, which are pushed into the State and
        /// County list fields. Each index that really changes adds one to tag. Example: typing a
        /// FIPS of another state in a different county changes both fields, so Tag becomes 2. The
        /// State and County validations that follow are both absorbed and do not overwrite the
        /// typed FIPS.
        /// </summary>
        public static bool SoloValidFIPS(CPDL.INode self)
        {
            if (self.IsSelfValidating)
            {
                CPDL.IListField countyField = self.Parent.GetChild("County") as CPDL.IListField;
                CPDL.IListField stateField = self.Parent.GetChild("State") as CPDL.IListField;
                // Here self is the FIPS field itself, unlike the sibling lookup used by the other
                // geography validators.
                CPDL.IStrField fipsField = self as CPDL.IStrField;
                if (IsSelfTriggered(stateField))
                {
                    string strFips = fipsField.Value;
                    int iState;
                    int iCounty;
                    SoloCons.GeoDic.GetGeoIndex(strFips, out iState, out iCounty);
                    int tag = 0;
                    if (stateField.AbsIndex != iState)
                    {
                        // An unmatched FIPS makes iState equal to StateChoices.Count. That is the
                        // extra "Unrecognized" slot added by SoloChoicesAllStates, so the State
                        // field is given a choice that exists.
                        stateField.AbsIndex = iState;
                        tag++;
                    }
                    if (countyField.AbsIndex != iCounty)
                    {
                        countyField.AbsIndex = iCounty;
                        tag++;
                    }
                    stateField.Tag = tag;
                }
            }

            return self.ValidateConsInternal(self);
        }

        /// <summary>
        /// Returns true when the current validation should do its work, and false when it is an
        /// echo that was counted in the State field's Tag. A null or non-positive Tag means nothing
        /// is pending. A positive count is lowered by one and false is returned. Example: Tag 2
        /// gives false and leaves 1; then false and 0; then true. Tag must hold a boxed int when it
        /// is not null, as every writer in this class stores one; any other type would make the
        /// cast throw.
        /// </summary>
        private static bool IsSelfTriggered(CPDL.IListField stateField)
        {
            bool cfg = true;
            if (stateField.Tag != null)
            {
                int pending = (int)stateField.Tag;
                if (pending > 0)
                {
                    cfg = false;
                    pending--;
                    stateField.Tag = pending;
                }
            }
            return cfg;
        }

        /// <summary>
        /// SoloVisibleVP
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool SoloVisibleVP(CPDL.INode self)
        {
            // Visibility follows the voicePromptEn flag in the ErgoModel section directly.
            // SoloVisibleLanguage and SoloVisiblePreDefVp read the same flag.
            CPDL.IBoolField vpFeatureEn = self.GetField("/root/ER/ErgoModel/voicePromptEn") as CPDL.IBoolField;
            return vpFeatureEn.Value;
        }

        /// <summary>
        /// Narrows the surveillance-mode list by the surveillanceFeaEn range value. 1 removes
        /// TNoAudio, 2 removes TAva, and any other value, 0 included, leaves the full AllChoices
        /// list. The double is converted with Convert.ToInt16, which rounds rather than truncates,
        /// and throws if the value is outside the Int16 range.
        /// </summary>
        public static string[] SoloChoicesSurveillanceMode(CPDL.INode self)
        {
            CPDL.IRangeField surFeatureEnRange = self.GetField("/root/ER/ErgoModel/surveillanceFeaEn") as CPDL.IRangeField;
            int surFeatureEn = System.Convert.ToInt16(surFeatureEnRange.Value);
            CPDL.IListField listSelf = self as CPDL.IListField;
            // A new list is built so that removing entries never changes the array returned by
            // AllChoices.
            List<string> all = new List<string>(listSelf.AllChoices);

            if (surFeatureEn == 1)
            { // AVA
                all.Remove("TNoAudio");
            }
            else if (surFeatureEn == 2)
            { // SILENT
                all.Remove("TAva");
            }

            return all.ToArray();
        }

        /// <summary>
        /// SoloVisibleSurveillanceMode
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool SoloVisibleSurveillanceMode(CPDL.INode self)
        {
            // Shown for any non-zero surveillanceFeaEn value. This matches the values 1 and 2 that
            // SoloChoicesSurveillanceMode narrows, and hides the field when the feature value is
            // 0.
            CPDL.IRangeField surFeatureEnRange = self.GetField("/root/ER/ErgoModel/surveillanceFeaEn") as CPDL.IRangeField;
            int surFeatureEn = System.Convert.ToInt16(surFeatureEnRange.Value);
            return (surFeatureEn != 0);
        }

        public static bool SoloVisibleVoxLevel(CPDL.INode self)
        {
            // Visible exactly while voxEnable is set in the ErgoModel section.
            CPDL.IBoolField voxEn = self.GetField("/root/ER/ErgoModel/voxEnable") as CPDL.IBoolField;
            return voxEn.Value;
        }

        public static bool SoloVisibleIVox(CPDL.INode self)
        {
            // Visible exactly while ivoxEnable is set in the ErgoModel section.
            CPDL.IBoolField iVoxEn = self.GetField("/root/ER/ErgoModel/ivoxEnable") as CPDL.IBoolField;
            return iVoxEn.Value;
        }

        public static bool SoloVisibleLanguage(CPDL.INode self)
        {
            CPDL.IBoolField vpEn = self.GetField("/root/ER/ErgoModel/voicePromptEn") as CPDL.IBoolField;
            return vpEn.Value;
        }

        /// <summary>
        /// SoloApplicableLanguage
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool SoloApplicableLanguage(CPDL.INode self)
        {
            // Language is not applicable only when voice-prompt user mode is off and the power-up
            // tone list stands at index 2. Every other combination returns true. The test uses the
            // absolute index, so it depends on the order of the powerUpTone choices, not on their
            // text.
            CPDL.IBoolField vpUserModeEn = self.GetField("/root/DY/DynamicSetting/vpUserModeEn") as CPDL.IBoolField;

            CPDL.IListField powerUpTone = self.GetField("/root/DY/DynamicSetting/powerUpTone") as CPDL.IListField;
            if (!vpUserModeEn.Value && powerUpTone.AbsIndex == 2)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public static bool SoloVisiblePowerupTone(CPDL.INode self)
        {
            CPDL.IBoolField powerupSeqBeepEn = self.GetField("/root/ER/ErgoModel/powerupSeqBeepEn") as CPDL.IBoolField;
            return powerupSeqBeepEn.Value;
        }

        /// <summary>
        /// Removes one power-up tone choice when voice prompts are off. The entry is removed by
        /// position, index 1 of AllChoices, not by key, so a change to the order of that list
        /// changes which tone disappears. With voice prompts on, the AllChoices array is returned
        /// as obtained.
        /// </summary>
        public static string[] SoloChoicesPowerupTone(CPDL.INode self)
        {
            CPDL.IListField listSelf = self as CPDL.IListField;
            string[] tones = listSelf.AllChoices;

            CPDL.IBoolField vpEn = self.GetField("/root/ER/ErgoModel/voicePromptEn") as CPDL.IBoolField;
            if (!vpEn.Value)
            {              
                List<string> list = new List<string>(tones);
                list.RemoveAt(1);
                return list.ToArray();
            }
            else
            {
                return tones;
            }
        }

        public static bool SoloVisibleRogerBeepTone(CPDL.INode self)
        {
            CPDL.IBoolField rogerBeepEn = self.GetField("/root/ER/ErgoModel/rogerBeepToggleEn") as CPDL.IBoolField;           
            return rogerBeepEn.Value;
        }

        /// <summary>
        /// Decides whether the channel's user voice-prompt image applies. Cursor[0] selects the
        /// channel record. The userDefVp flag of that record must be both set and applicable. The
        /// image then applies when the sibling text is non-empty or a data block named "UP" plus
        /// the four-digit channel index exists. Example: channel index 7 reads block "UP0007". The
        /// false flag is the same flag SoloCopyCVTxt passes when reading, and true is what it
        /// passes when writing.
        /// </summary>
        public static bool SoloApplicableUPImage(CPDL.INode self)
        {
            int chIndex = (self as CPDL.IField).Cursor[0]; // Channel Index
            CPDL.IRecSet chSet = self.GetSet("/root/CH/Channels/Channel");
            CPDL.IBoolField cvEn = chSet[chIndex, "userDefVp"] as CPDL.IBoolField;
            if (cvEn.Value && cvEn.Applicable)
            {
                byte[] data = null;
                self.Document.IOCodePlugData(string.Format("UP{0:D4}", chIndex), ref data, false);
                CPDL.IStrField textField = self.Parent.GetChild("text") as CPDL.IStrField;
                if (!string.IsNullOrEmpty(textField.Value) || data != null)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool SoloValidChName(CPDL.INode self)
        {
            // Renaming runs only for a change made on this field and not while copying. Copied
            // names are therefore taken unchanged, without the uppercase and duplicate rules.
            if (self.IsSelfValidating && !self.Document.IsInCopyMode)
            {
                int chIndex = (self as CPDL.IField).Cursor[0]; // Channel Index
                // The name is uppercased before the duplicate test, so the comparison is made on
                // the form that will be stored.
                string name = (self as CPDL.IStrField).Value.ToUpper();
                // Only the first numberOfChannels records are collected; channel records beyond
                // that count never block a name.
                int total = System.Convert.ToInt32(((CPDL.IRangeField)self.GetField("/root/DY/DynamicSetting/numberOfChannels")).Value);
                CPDL.IRecSet chSet = self.GetSet("/root/CH/Channels/Channel");

                List<string> chNames = new List<string>();
                for (int i = 0; i < total; i++)
                {
                    chNames.Add((chSet[i, "name"] as CPDL.IStrField).Value);
                }

                // IsDuplicated is given the current channel index along with the list of names. If
                // a duplicate is found, the field goes back to its legacy value and a warning key
                // is set on the document. Otherwise the uppercased name is written back.
                if (UtilityFunctions.IsDuplicated(chNames, name, chIndex))
                {
                    (self as CPDL.IField).RestoreLegacyValue();
                    self.Document.Warning = "TErrorDuplicatedName";
                }
                else
                {
                    (self as CPDL.IStrField).Value = name;
                }
            }
            return self.ValidateConsInternal(self);
        }

        /// <summary>
        /// Copies a custom voice-prompt text into the channel name. The text is uppercased and cut
        /// to its first eight characters before trimming. Example: "  hello world " becomes "
        /// HELLO WORLD ", then "  HELLO ", then "HELLO". An empty result, a channel index at or
        /// past numberOfChannels, or a name already used by any of the first numberOfChannels
        /// channels leaves the name as it was.
        /// </summary>
        public static bool SoloValidCVTxt(CPDL.INode self)
        {
            if (self.IsSelfValidating && !self.Document.IsInCopyMode)
            {
                string strValue = (self as CPDL.IStrField).Value.ToUpper();
                // The cut happens before trimming, so leading spaces count toward the eight
                // characters, as in the example above.
                if (strValue.Length > 8)
                {
                    strValue = strValue.Substring(0, 8).Trim();
                }
                else if (strValue.Length > 0)
                {
                    strValue = strValue.Trim();
                }
                if (!string.IsNullOrEmpty(strValue))
                {
                    int chIndex = (self as CPDL.IField).Cursor[0]; // Channel Index
                    int total = System.Convert.ToInt32(((CPDL.IRangeField)self.GetField("/root/DY/DynamicSetting/numberOfChannels")).Value);
                    if (chIndex < total)
                    {
                        CPDL.IRecSet chSet = self.GetSet("/root/CH/Channels/Channel");

                        // The text is rewritten through ref by ReplaceStrByRegex, given the name
                        // field's RegExp and "-". The later duplicate scan and the write then use
                        // the rewritten text.
                        UtilityFunctions.ReplaceStrByRegex(ref strValue,
                            (chSet[chIndex, "name"] as CPDL.IStrField).RegExp,
                            "-");

                        // The scan includes the current channel, so text equal to the channel's
                        // present name also counts as a duplicate. In that case no write is made.
                        bool isDuplicate = false;
                        for (int i = 0; i < total; i++)
                        {
                            if ((chSet[i, "name"] as CPDL.IStrField).Value == strValue)
                            {
                                isDuplicate = true;
                                break;
                            }
                        }

                        if (!isDuplicate)
                        {
                            (chSet[chIndex, "name"] as CPDL.IStrField).Value = strValue;
                        }
                    }
                }
            }
            return self.ValidateConsInternal(self);
        }

        /// <summary>
        /// SoloCopyCVTxt
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool SoloCopyCVTxt(CPDL.INode self)
        {
            // Copies the channel's "UP" data block from the copy source document into this
            // document, under the same name built from Cursor[0]. Nothing happens when this
            // document has no customVoiceNum field, or when the source has no block of that name.
            // The method always returns false, whatever is copied.
            if (self.GetField("/root/CH/customVoiceNum") != null)
            {
                string name = string.Format("UP{0:D4}", ((CPDL.IField)self).Cursor[0]);
                byte[] customVoiceInfo = null;
                ((CPDL.IField)self).CopyField.Document.IOCodePlugData(name, ref customVoiceInfo, false);
                if (customVoiceInfo != null)
                {
                    self.Document.IOCodePlugData(name, ref customVoiceInfo, true);
                }
            }
            return false;
        }

        /// <summary>
        /// Keeps the event-code filter flags in line with the four event-type switches. If any of
        /// Statement, Emergency, Watch or Warning is on, both BlockedEvent and EventCodeFilterEn
        /// are cleared. Otherwise EventCodeFilterEn is set and BlockedEvent is left as it was.
        /// SoloApplicableEventCodeFilter uses the same four-way test.
        /// </summary>
        public static bool SoloValidEventCodeFilterEn(CPDL.INode self)
        {
            if (self.IsSelfValidating)
            {
                if (((CPDL.IBoolField)self.GetField("/root/CH/wrxEventCodes/StatementEn")).Value
                    || ((CPDL.IBoolField)self.GetField("/root/CH/wrxEventCodes/EmergencyEn")).Value
                    || ((CPDL.IBoolField)self.GetField("/root/CH/wrxEventCodes/WatchEn")).Value
                    || ((CPDL.IBoolField)self.GetField("/root/CH/wrxEventCodes/WarningEn")).Value)
                {
                    ((CPDL.IBoolField)self.GetField("/root/CH/wrxEventCodes/BlockedEvent")).Value = false;
                    ((CPDL.IBoolField)self.GetField("/root/CH/wrxEventCodes/EventCodeFilterEn")).Value = false;
                }
                else
                {
                    ((CPDL.IBoolField)self.GetField("/root/CH/wrxEventCodes/EventCodeFilterEn")).Value = true;
                }
            }
            return self.ValidateConsInternal(self);
        }

        /// <summary>
        /// 	SoloValidUserDefVp
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool SoloValidUserDefVp(CPDL.INode self)
        {
            // Handles the user-defined voice-prompt switch of a channel. Turning it on resets the
            // predefined prompt index to 0. Turning it off gives the channel a default name from
            // CHNAMEFORMAT, numbered from 1. In both cases audioEnable in the CustomVoioceText
            // record at the same cursor is set to the switch value.
            if (self.IsSelfValidating && !self.Document.IsInCopyMode)
            {
                bool cfg = ((CPDL.IBoolField)self).Value;
                if (cfg)
                {
                    CPDL.IListField predef = self.Parent.GetChild("preDefVpIndex") as CPDL.IListField;
                    predef.AbsIndex = 0;
                }
                else
                {
                    int chIndex = (self as CPDL.IField).Cursor[0]; // Channel Index
                    // The channel number in the default name is one-based. Example: cursor index 2
                    // formats the name with 3.
                    string defName = string.Format(SoloCons.CHNAMEFORMAT, chIndex + 1);
                    CPDL.IRecSet chSet = self.GetSet("/root/CH/Channels/Channel");
                    int total = System.Convert.ToInt32(((CPDL.IRangeField)self.GetField("/root/DY/DynamicSetting/numberOfChannels")).Value);

                    List<string> chNames = new List<string>();
                    for (int i = 0; i < total; i++)
                    {
                        chNames.Add((chSet[i, "name"] as CPDL.IStrField).Value);
                    }

                    //Check Same VP NAme
                    if (UtilityFunctions.IsDuplicated(chNames, defName, chIndex))
                    {
                        // On a clash the second format is tried with suffixes 1, 2 and so on, up
                        // to numberOfChannels, and the first unique name wins. If every attempt
                        // clashes, the last one tried is still written.
                        for (int i = 0; i < total; i++)
                        {
                            defName = string.Format(SoloCons.CHNAMEDFORMAX, chIndex + 1, i + 1);

                            //RECHECK
                            if (!UtilityFunctions.IsDuplicated(chNames, defName, chIndex))
                            {
                                break;
                            }
                        }
                    }

                    CPDL.IStrField txtName = self.Parent.GetChild("name") as CPDL.IStrField;
                    txtName.Value = defName;
                }

                #region Add a backlash for recordset
                // Runs for both values of the switch, so audioEnable always follows userDefVp
                // after a self-triggered change outside copy mode.
                CPDL.IRecSet recSet = self.GetSet("/root/CH/CustomVoioceText/VoiceText");
                CPDL.IBoolField audioEnable = recSet[((CPDL.IField)self).Cursor[0], "audioEnable"] as CPDL.IBoolField;
                audioEnable.Value = cfg;
                #endregion
            }
            return self.ValidateConsInternal(self);
        }

        /// <summary>
        /// The predefined voice-prompt index applies only to a channel that is enabled, is not a
        /// weather channel, and has userDefVp off. SoloApplicableCVTxt requires userDefVp on, so
        /// for an applicable channel exactly one of the two applies.
        /// </summary>
        public static bool SoloApplicableVpIndex(CPDL.INode self)
        {
            if (!SoloApplicableCh(self))
            {
                return false;
            }

            int chIndex = (self as CPDL.IField).Cursor[0]; // Channel Index
            CPDL.IRecSet chSet = self.GetSet("/root/CH/Channels/Channel");
            CPDL.IBoolField cvEn = chSet[chIndex, "userDefVp"] as CPDL.IBoolField;
            return !cvEn.Value;
        }

        /// <summary>
        /// The custom voice text applies under the same channel conditions as
        /// SoloApplicableVpIndex, but only while userDefVp is set.
        /// </summary>
        public static bool SoloApplicableCVTxt(CPDL.INode self)
        {
            if (!SoloApplicableCh(self))
            {
                return false;
            }
            int chIndex = (self as CPDL.IField).Cursor[0]; // Channel Index
            CPDL.IRecSet chSet = self.GetSet("/root/CH/Channels/Channel");
            CPDL.IBoolField cvEn = chSet[chIndex, "userDefVp"] as CPDL.IBoolField;
            return cvEn.Value;
        }

        /// <summary>
        /// When weather alert is switched off, the alert channel returns to index 0, but only in
        /// documents that have no wrxSameAlertEn field. Where that field exists, the alert channel
        /// is left alone, since SoloApplicableWrxAlertChan can still find it in use through the
        /// same-alert flag.
        /// </summary>
        public static bool SoloValidWrxAlert(CPDL.INode self)
        {
            if (self.IsSelfValidating)
            {
                CPDL.IBoolField wrxAlertEn = self as CPDL.IBoolField;

                if (!wrxAlertEn.Value)
                {
                    CPDL.IBoolField wrxAlertSameEn = self.GetField("/root/DY/DynamicSetting/wrxSameAlertEn") as CPDL.IBoolField;
                    if (wrxAlertSameEn == null)
                    {
                        CPDL.IListField wrxAlertChan = self.GetField("/root/DY/DynamicSetting/wrxAlertChan") as CPDL.IListField;
                        wrxAlertChan.AbsIndex = 0;
                    }
                }
            }
            return self.ValidateConsInternal(self);
        }

        /// <summary>
        /// Spreads the alert mode list index over the two enable flags. 1 turns on only wrxAlertEn,
        /// 2 turns on only wrxSameAlertEn. 0, and any other index, turns both off and also resets
        /// the alert channel, the new-alert time and the end-of-message flag.
        /// </summary>
        public static bool SoloValidWrxAlertMode(CPDL.INode self)
        {
            if (self.IsSelfValidating)
            {
                CPDL.IBoolField wrxAlertEn = self.GetField("/root/DY/DynamicSetting/wrxAlertEn") as CPDL.IBoolField;
                CPDL.IBoolField wrxAlertSameEn = self.GetField("/root/DY/DynamicSetting/wrxSameAlertEn") as CPDL.IBoolField;
                CPDL.IListField wrxAlertMode = self as CPDL.IListField;
                switch (wrxAlertMode.AbsIndex)
                {
                    case 1:
                        wrxAlertEn.Value = true;
                        wrxAlertSameEn.Value = false;
                        break;
                    case 2:
                        wrxAlertEn.Value = false;
                        wrxAlertSameEn.Value = true;
                        break;
                    case 0:
                    default:
                        wrxAlertEn.Value = false;
                        wrxAlertSameEn.Value = false;
                        CPDL.IListField wrxAlertChan = self.GetField("/root/DY/DynamicSetting/wrxAlertChan") as CPDL.IListField;
                        wrxAlertChan.AbsIndex = 0;
                        CPDL.IListField newAlertTime = self.GetField("/root/DY/DynamicSetting/newAlertTime") as CPDL.IListField;
                        newAlertTime.AbsIndex = 0;
                        CPDL.IBoolField wrxEomEn = self.GetField("/root/DY/DynamicSetting/wrxEomEn") as CPDL.IBoolField;
                        wrxEomEn.Value = false;
                        break;
                }
            }
            return self.ValidateConsInternal(self);
        }

        /// <summary>
        /// Returns a path template with a {0} placeholder when the channel's wrxEn flag is both
        /// visible and set, and an empty string otherwise. Whatever fills the placeholder is
        /// outside this method.
        /// </summary>
        public static string SoloReplaceFieldChName(CPDL.INode self)
        {
            int chIndex = (self as CPDL.IField).Cursor[0]; // Channel Index
            CPDL.IRecSet chSet = self.GetSet("/root/CH/Channels/Channel");
            CPDL.IBoolField wrxEn = chSet[chIndex, "wrxEn"] as CPDL.IBoolField;
            if(wrxEn.Visible && wrxEn.Value)
            {
                return "/root/CH/Channels/Channel[{0}]/wrxChName";
            }
            return string.Empty;
        }

        /// <summary>
        /// Works like SoloReplaceFieldChName, but returns the template of the weather frequency in
        /// the DynamicSetting channel records.
        /// </summary>
        public static string SoloReplaceFieldFreq(CPDL.INode self)
        {
            int chIndex = (self as CPDL.IField).Cursor[0]; // Channel Index
            CPDL.IRecSet chSet = self.GetSet("/root/CH/Channels/Channel");
            CPDL.IBoolField wrxEn = chSet[chIndex, "wrxEn"] as CPDL.IBoolField;
            if (wrxEn.Visible && wrxEn.Value)
            {
                return "/root/DY/DynamicSetting/Channels/Channel[{0}]/wrxFreq";
            }
            return string.Empty;
        }

        /// <summary>
        /// Copies a range value from the copy source and keeps it within this field's limits. An
        /// out-of-range source value is replaced by Max even when it is below Min. Example: with
        /// limits 1 to 16, a source of 20 gives 16, a source of 0 also gives 16, and 5 is copied as
        /// 5. Always returns true.
        /// </summary>
        public static bool SoloCopyRangeMax(CPDL.INode self)
        {
            CPDL.IRangeField dest = self as CPDL.IRangeField;
            CPDL.IRangeField src = dest.CopyField as CPDL.IRangeField;
            if (src.Value < dest.Min || src.Value > dest.Max)
            {
                dest.Value = dest.Max;
            }
            else
            {
                dest.Value = src.Value;
            }
            return true;
        }

        /// <summary>
        /// Copies the source string in uppercase, matching the uppercasing that SoloValidChName and
        /// SoloValidPowerupString apply on edit.
        /// </summary>
        public static bool SoloCopyUpperCase(CPDL.INode self)
        {
            CPDL.IStrField dest = self as CPDL.IStrField;
            CPDL.IStrField src = dest.CopyField as CPDL.IStrField;
            dest.Value = src.Value.ToUpper();
            return true;
        }

        /// <summary>
        /// Turns a boolean copy source into the repeater/simplex list choice: true selects
        /// TRepeater and false selects TSimplex, and true is returned. A source that is not a
        /// boolean field leaves this field untouched and returns false.
        /// </summary>
        public static bool SoloCopyRepeaterRxOnly(CPDL.INode self)
        {
            CPDL.IListField dst = self as CPDL.IListField;
            CPDL.IField src = (self as CPDL.IField).CopyField;
            if (src is CPDL.IBoolField)
            {
                if ((src as CPDL.IBoolField).Value)
                {
                    dst.SelChoice = "TRepeater";
                }
                else
                {
                    dst.SelChoice = "TSimplex";
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// SoloValidNumCh
        /// </summary>
        /// <returns></returns>
        public static bool SoloValidNumCh(CPDL.INode self)
        {
            // Enables the add and delete channel actions from the channel count. Delete is on
            // while the count is above Min, and add is on while it is below Max. Example: with
            // limits 1 to 16, a count of 1 gives delete off and add on, a count of 16 gives delete
            // on and add off, and 8 turns both on.
            if (self.IsSelfValidating)
            {
                int iChNum = System.Convert.ToInt32((self as CPDL.IRangeField).Value);

                CPDL.IBoolField addChEn = self.GetField("/root/CH/addChannelEn") as CPDL.IBoolField;
                CPDL.IBoolField deleteChEn = self.GetField("/root/CH/deleteChannelEn") as CPDL.IBoolField;
                if (iChNum > System.Convert.ToInt32((self as CPDL.IRangeField).Min))
                {
                    deleteChEn.Value = true;
                }
                else
                {
                    deleteChEn.Value = false;
                }
                if (iChNum < System.Convert.ToInt32((self as CPDL.IRangeField).Max))
                {
                    addChEn.Value = true;
                }
                else
                {
                    addChEn.Value = false;
                }
            }
            return self.ValidateConsInternal(self);
        }

        /// <summary>
        /// SoloApplicableWrxMon
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool SoloApplicableWrxMon(CPDL.INode self)
        {
            // Standby monitor and scan exclude each other. Monitor stops applying while wrxScan is
            // set, and SoloApplicableWrxScan does the same in reverse. Both also need
            // SoloApplicableWrx.
            if ((self.Parent.GetChild("wrxScan") as CPDL.IBoolField).Value)
            {
                return false;
            }
            return SoloApplicableWrx(self);
        }

        public static bool SoloApplicableWrxScan(CPDL.INode self)
        {
            // Scan stops applying while wrxStbyMon is set, the mirror of SoloApplicableWrxMon.
            if ((self.Parent.GetChild("wrxStbyMon") as CPDL.IBoolField).Value)
            {
                return false;
            }
            return SoloApplicableWrx(self);
        }

        /// <summary>
        /// Weather alert applies when at least one channel among the first numberOfChannels has
        /// wrxEn set and is not disabled. The count is capped at the field's Max, so the loop never
        /// reads past the channel records that the range allows.
        /// </summary>
        public static bool SoloApplicableWrxAlert(CPDL.INode self)
        {
            CPDL.IRangeField countField = self.GetField("/root/DY/DynamicSetting/numberOfChannels") as CPDL.IRangeField;
            int count = System.Convert.ToInt32(countField.Value);
            int max = System.Convert.ToInt32(countField.Max);
            if (count > max)
            {
                count = max;
            }

            CPDL.IRecSet chSet = self.GetSet("/root/CH/Channels/Channel");
            for (int i = 0; i < count; i++)
            {
                if ((chSet[i, "wrxEn"] as CPDL.IBoolField).Value
                    && !((chSet[i, "disableChannel"] as CPDL.IBoolField).Value))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool SoloApplicableWrxAlertMode(CPDL.INode self)
        {
            return SoloApplicableWrxAlert(self);
        }

        /// <summary>
        /// The end-of-message flag applies only when weather alert applies and the same-alert flag
        /// is on. That flag is read without a null test here, unlike in SoloApplicableWrxAlertChan.
        /// </summary>
        public static bool SoloApplicableWrxEomEn(CPDL.INode self)
        {
            if (SoloApplicableWrxAlert(self))
            {
                CPDL.IBoolField wrxAlertSameEn = self.GetField("/root/DY/DynamicSetting/wrxSameAlertEn") as CPDL.IBoolField;
                return wrxAlertSameEn.Value;
            }
            return false;
        }

        /// <summary>
        /// Visibility of the end-of-message flag and of the alert mode both follow SoloVisbleWrxEn.
        /// </summary>
        public static bool SoloVisibleWrxEomEn(CPDL.INode self)
        {
            return SoloVisbleWrxEn(self);
        }

        /// <summary>
        /// SoloApplicableWrxAlertChan
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool SoloApplicableWrxAlertChan(CPDL.INode self)
        {
            // The alert channel applies when wrxAlertEn is on, or when wrxSameAlertEn is on in
            // documents that have it. There must also be at least one usable weather channel. That
            // second test runs only when a flag is on.
            CPDL.IBoolField wrxAlertEn = self.GetField("/root/DY/DynamicSetting/wrxAlertEn") as CPDL.IBoolField;
            CPDL.IBoolField wrxAlertSameEn = self.GetField("/root/DY/DynamicSetting/wrxSameAlertEn") as CPDL.IBoolField;

            bool cfg = wrxAlertEn.Value;
            if (wrxAlertSameEn != null)
            {
                cfg = cfg || wrxAlertSameEn.Value;
            }
            if (cfg)
            {
                cfg = SoloApplicableWrxAlert(self);
            }                        
            return cfg;
        }

        /// <summary>
        /// Builds the alert channel list as a localized Off entry at index 0, followed by the names
        /// of the usable weather channels in channel order. A usable channel has wrxEn set, is not
        /// disabled, and lies within numberOfChannels capped at Max. Index k from 1 upward
        /// therefore means the k-th usable channel. SoloValidWrxEn and SoloValidDisableCh rely on
        /// that when they move the selection as the list grows or shrinks.
        /// </summary>
        public static string[] SoloChoicesWrxAlertChan(CPDL.INode self)
        {
            IResourceService resource = ResourceServiceSingleton.LanguageResource();
            CPDL.IRangeField countField = self.GetField("/root/DY/DynamicSetting/numberOfChannels") as CPDL.IRangeField;
            int count = System.Convert.ToInt32(countField.Value);
            int max = System.Convert.ToInt32(countField.Max);
            if (count > max)
            {
                count = max;
            }

            CPDL.IRecSet chSet = self.GetSet("/root/CH/Channels/Channel");

            List<string> choiceList = new List<string>();
            choiceList.Add(resource.GetString("TOff", self.Document.Language));
            for (int i = 0; i < count; i++)
            {
                if ((chSet[i, "wrxEn"] as CPDL.IBoolField).Value
                    && !((chSet[i, "disableChannel"] as CPDL.IBoolField).Value))
                {
                    choiceList.Add((chSet[i, "name"] as CPDL.IStrField).Value);
                }
            }
            
            return choiceList.ToArray();
        }

        /// <summary>
        /// A channel applies as an ordinary channel only when it is enabled and its wrxEn flag is
        /// off. SoloApplicableWrx covers enabled channels with the flag on, so an enabled channel
        /// is always in exactly one of the two groups.
        /// </summary>
        public static bool SoloApplicableCh(CPDL.INode self)
        {
            if (!SoloApplicableDisableCh(self))
            {
                return false;
            }
            else if (SoloApplicableWrxEn(self))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public static bool SoloVisbleWrxEn(CPDL.INode self)
        {
            // The weather switch is hidden whenever the model allows no weather channels, whatever
            // the wrxEn feature flag says.
            if (System.Convert.ToInt32((self.GetField("/root/ER/ErgoModel/wrxMaxChannels") as CPDL.IRangeField).Value) <= 0)
            {
                return false;
            }
            CPDL.IBoolField wrxEn = self.GetField("/root/ER/ErgoModel/wrxEn") as CPDL.IBoolField;
            return wrxEn.Value;
        }

        public static bool SoloVisibleWrxAlertMode(CPDL.INode self)
        {
            return SoloVisbleWrxEn(self);
        }

        public static bool SoloApplicableWrx(CPDL.INode self)
        {
            if (!SoloApplicableDisableCh(self))
            {
                return false;
            }
            else if (!SoloApplicableWrxEn(self))
            {
                return false;
            }
            else
            {
                return true;
            }
        }        

        /// <summary>
        /// Reads the current channel's wrxEn flag through the record set rather than from a
        /// sibling. This lets it be called for any field of a channel record, and other methods
        /// here use it that way.
        /// </summary>
        public static bool SoloApplicableWrxEn(CPDL.INode self)
        {
            int iChIndex = (self as CPDL.IField).Cursor[0]; // Channel Index
            CPDL.IRecSet chSet = self.GetSet("/root/CH/Channels/Channel");
            return (chSet[iChIndex, "wrxEn"] as CPDL.IBoolField).Value;
        }

        /// <summary>
        /// SoloValidWrxEn
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool SoloValidWrxEn(CPDL.INode self)
        {
            // Updates the scan lists and then keeps the weather alert channel pointing at the same
            // channel after this switch changes. When the flag is on, the channel's scan list
            // position is set to '3' by SoloUpdateScanList; when it is off, the position is set to
            // '1'. Copy mode skips the scan lists but not the alert work below.
            if (self.IsSelfValidating)
            {
                if (!self.Document.IsInCopyMode)
                {
                    SoloUpdateScanList(self, '3');
                }

                // Set The Channel TO Be Disable                
                CPDL.IListField wrxAlert = self.GetField("/root/DY/DynamicSetting/wrxAlertChan") as CPDL.IListField;
                // The selection and the choice count are taken once, before any write. Choices is
                // treated as already showing this channel's new state.
                int cfgIndex = wrxAlert.AbsIndex;
                int choiceCount = wrxAlert.Choices.Length;

                //Only Have It Go Back To Default Value When The Count Is 0(2 Choices Off and Self).
                if(choiceCount == 1)
                {
                    CPDL.IBoolField wrxAlertEn = self.GetField("/root/DY/DynamicSetting/wrxAlertEn") as CPDL.IBoolField;
                    wrxAlertEn.Value = false;
                    CPDL.IListField wrxAlertMode = self.GetField("/root/DY/DynamicSetting/wrxAlertMode") as CPDL.IListField;

                    if (wrxAlertMode != null)
                    {
                        wrxAlertMode.AbsIndex = 0;
                    }
                    CPDL.IBoolField wrxEomEn = self.GetField("/root/DY/DynamicSetting/wrxEomEn") as CPDL.IBoolField;

                    if (wrxEomEn != null)
                    {
                        wrxEomEn.Value = false;
                    }
                    CPDL.IListField newAlertTime = self.GetField("/root/DY/DynamicSetting/newAlertTime") as CPDL.IListField;

                    if (newAlertTime != null)
                    {                        
                        newAlertTime.AbsIndex = 0;
                    }
                    wrxAlert.AbsIndex = 0;
                }
                else
                {      
                    // With Off selected, adding or removing a channel cannot shift the selection,
                    // so nothing more is needed.
                    if(cfgIndex != 0)
                    {
                        // Current Channel Is Valid with WRX
                        CPDL.IRecSet chSet = self.GetSet("/root/CH/Channels/Channel");
                        int chIndex = (self as CPDL.IField).Cursor[0]; // Channel Index                                         
                        
                        string chName = (self.Parent.GetChild("name") as CPDL.IStrField).Value;

                        //If Still Valid With Wrx
                        if (((self as CPDL.IBoolField).Value)
                            && !((chSet[chIndex, "disableChannel"] as CPDL.IBoolField).Value))
                        {
                            string[] choices = wrxAlert.Choices;
                            int iIndex = 0;
                            // Newly usable channel: its position is found in Choices from index 1,
                            // since 0 is Off. If it falls at or before the selection, the
                            // selection moves up by one and keeps the same channel. Example: Off,
                            // A, C with C selected at 2; enabling B gives Off, A, B, C, B is at 2,
                            // and the selection becomes 3, which is still C.
                            for (int i = 1; i < choices.Length; i++)
                            {
                                if (choices[i] == chName)
                                {
                                    iIndex = i;
                                    break;
                                }
                            }
                            if (iIndex != 0)
                            {
                                if (iIndex <= cfgIndex)
                                {
                                    wrxAlert.AbsIndex = cfgIndex + 1;
                                }
                            }
                        }
                        else
                        {
                            // Get the index in WRX Enabled and Enabled Channels                         
                            CPDL.IRangeField countField = self.GetField("/root/DY/DynamicSetting/numberOfChannels") as CPDL.IRangeField;
                            int count = System.Convert.ToInt32(countField.Value);
                            int max = System.Convert.ToInt32(countField.Max);
                            if (count > max)
                            {
                                count = max;
                            }
                            // Channel no longer usable: the list is rebuilt as the usable channels
                            // plus this one, found by name, to learn its old one-based position.
                            // Example: Off, A, B, C with C at 3; B drops out, its position 2 is
                            // below 3, and the selection becomes 2, which is C in Off, A, C. If
                            // the removed channel was the one selected, the selection goes back to
                            // Off.
                            List<string> onList = new List<string>();
                            string strChName = string.Empty;
                            for (int i = 0; i < count; i++)
                            {
                                strChName = (chSet[i, "name"] as CPDL.IStrField).Value;
                                if ((!(chSet[i, "disableChannel"] as CPDL.IBoolField).Value)
                                && ((chSet[i, "wrxEn"] as CPDL.IBoolField).Value)
                                || (strChName == chName))
                                {
                                    onList.Add(strChName);
                                }
                            }
                            
                            int iIndex = onList.IndexOf(chName) + 1;
                            if (iIndex < cfgIndex)
                            {
                                wrxAlert.AbsIndex = wrxAlert.AbsIndex - 1;
                            }
                            else if (iIndex == cfgIndex)
                            {
                                wrxAlert.AbsIndex = 0;
                            }
                        }
                    }
                }
            }
            return self.ValidateConsInternal(self);
        }

        /// <summary>
        /// SoloMaxNumCh
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static double SoloMaxNumCh(CPDL.INode self)
        {
            // Gives the channel-count limit from the model section. SoloValidNumCh compares the
            // count against this kind of Max when it turns the add action on or off.
            return ((CPDL.IRangeField)self.GetField("/root/ER/ErgoModel/maxChannels")).Value;
        }

        /// <summary>
        /// SoloVisibleDisableCh
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool SoloVisibleDisableCh(CPDL.INode self)
        {
            return ((CPDL.IBoolField)self.GetField("/root/ER/ErgoModel/disableChannelEnabled")).Value;
        }

        /// <summary>
        /// A channel is applicable while its disableChannel flag is off. SoloApplicableCh,
        /// SoloApplicableWrx and SoloApplicableTxGroup all build on this.
        /// </summary>
        public static bool SoloApplicableDisableCh(CPDL.INode self)
        {
            int chIndex = (self as CPDL.IField).Cursor[0]; // Channel Index
            CPDL.IRecSet chSet = self.GetSet("/root/CH/Channels/Channel");
            return !(chSet[chIndex, "disableChannel"] as CPDL.IBoolField).Value;
        }

        /// <summary>
        /// Counts the enabled channels among the first numberOfChannels. Editing is blocked only
        /// when at most one channel is enabled and this flag is still false. As a result, a flag
        /// that is already set can always be cleared, and the last enabled channel cannot be turned
        /// off through its own flag.
        /// </summary>
        public static bool SoloEditableDisableCh(CPDL.INode self)
        {
            int count = System.Convert.ToInt32(((CPDL.IRangeField)self.GetField("/root/DY/DynamicSetting/numberOfChannels")).Value);
            CPDL.IRecSet chSet = self.GetSet("/root/CH/Channels/Channel");
            int iOnChNum = 0;
            for (int i = 0; i < count; i++)
            {
                if (!((chSet[i, "disableChannel"] as CPDL.IBoolField).Value))
                {
                    ++iOnChNum;
                }
            }
            if (iOnChNum <= 1 && !((self as CPDL.IBoolField).Value))
            {
                return false;
            }
            return true;
        }

        public static bool SoloVisibleScramble(CPDL.INode self)
        {
            return ((CPDL.IBoolField)self.GetField("/root/ER/ErgoModel/scrambleEn")).Value;
        }

        /// <summary>
        /// Lists Off followed by maxScramble numbered codes formatted from the TScCode resource.
        /// Example: maxScramble 3 gives four entries, with code numbers 1, 2 and 3 at indexes 1 to
        /// 3. SoloValidScrambleBtn and similar code can then treat index 0 as Off.
        /// </summary>
        public static string[] SoloChoicesScramble(CPDL.INode self)
        {
            IResourceService resource = ResourceServiceSingleton.LanguageResource();
            int iMaxScramble = System.Convert.ToInt32((self.GetField("/root/ER/ErgoModel/maxScramble") as CPDL.IRangeField).Value);

            List<string> ret = new List<string>();
            ret.Add(resource.GetString("TOff", self.Document.Language));

            for (int i = 1; i <= iMaxScramble; i++)
            {
                ret.Add(string.Format(
                    resource.GetString("TScCode", self.Document.Language),
                    i));
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Removes TRepeater when the model has repeaters disabled or fewer than two frequencies
        /// are defined. Repeater channels need different receive and transmit frequency indexes,
        /// which SoloValidRepeaterRxOnly enforces, and one frequency leaves no second index to move
        /// to.
        /// </summary>
        public static string[] SoloChoicesRepeaterRxOnly(CPDL.INode self)
        {
            int iNum = System.Convert.ToInt32(
                (self.GetField("/root/DY/DynamicSetting/numberOfFrequency") as CPDL.IRangeField).Value
                );
            CPDL.IListField listSelf = self as CPDL.IListField;
            string[] curChoices = listSelf.AllChoices;
            if (!((CPDL.IBoolField)self.GetField("/root/ER/ErgoModel/repeaterEnabled")).Value || iNum <= 1)
            {
                List<string> ret = new List<string>(curChoices);
                ret.Remove("TRepeater");
                return ret.ToArray();
            }
            else
            {
                return curChoices;
            }
        }

        /// <summary>
        /// Always offers 16 scan list entries, numbered 1 to 16 through the TScanListChoices
        /// format, whatever scanListNum holds.
        /// </summary>
        public static string[] SoloChoicesChScanList(CPDL.INode self)
        {
            IResourceService resource = ResourceServiceSingleton.LanguageResource();
            List<string> ret = new List<string>();
            for (int i = 1; i <= 16; i++)
            {
                ret.Add(string.Format(
                    resource.GetString("TScanListChoices", self.Document.Language),
                    i));
            }
            return ret.ToArray();
        }

        /// <summary>
        /// SoloVisibleScanList
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool SoloVisibleScanList(CPDL.INode self)
        {
            // The model-level multi-scanlist switch has to be on first; after that the dynamic
            // scanListVisible flag decides.
            if (!((CPDL.IBoolField)self.GetField("/root/ER/ErgoModel/multiScanlistEn")).Value)
            {
                return false;
            }
            return ((CPDL.IBoolField)self.GetField("/root/DY/DynamicSetting/scanListVisible")).Value;
        }

        /// <summary>
        /// SoloVisiblePreDefVp
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool SoloVisiblePreDefVp(CPDL.INode self)
        {
            return ((CPDL.IBoolField)self.GetField("/root/ER/ErgoModel/voicePromptEn")).Value;
        }

        /// <summary>
        /// Labels each weather frequency record up to wrxMaxChannels with a one-based number. A
        /// value text longer than six characters gets the localized dot inserted six characters
        /// from its end. Example: 162550000 becomes "1 - 162.550000" with "." as the dot. Shorter
        /// texts are shown as they are.
        /// </summary>
        public static string[] SoloChoicesWeatherFreq(CPDL.INode self)
        {
            IResourceService resource = ResourceServiceSingleton.LanguageResource();
            string strDot = resource.GetString("TDot", self.Document.Language);
            List<string> ret = new List<string>();

            int iMaxWrxChannels = System.Convert.ToInt32(
                (self.GetField("/root/ER/ErgoModel/wrxMaxChannels") as CPDL.IRangeField).Value);
            CPDL.IRecSet freqSet = self.GetSet("/root/FR/Frequencies/wrxFreq");
            for (int i = 0; i < iMaxWrxChannels; i++)
            {
                string strFreq = (freqSet[i, "freq"] as CPDL.IRangeField).Value.ToString();
                string strChoice = string.Format("{0} - {1}", i + 1, strFreq);
                if (strFreq.Length > 6)
                {
                    strChoice = string.Format("{0} - {1}", i + 1,
                        strFreq.Insert(strFreq.Length - 6, strDot));
                }
                ret.Add(strChoice);
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Labels the channel frequencies the same way, for numberOfFrequency records capped at
        /// Max. The dot is inserted six characters from the end with no length test, so the labels
        /// assume frequency values of at least six digits.
        /// </summary>
        public static string[] SoloChoicesChannelFreq(CPDL.INode self)
        {
            IResourceService resource = ResourceServiceSingleton.LanguageResource();
            string strDot = resource.GetString("TDot", self.Document.Language);
            List<string> ret = new List<string>();

            CPDL.IRecSet freqSet = self.GetSet("/root/FR/Frequencies/Frequency");

            CPDL.IRangeField rangeField = self.GetField("/root/DY/DynamicSetting/numberOfFrequency") as CPDL.IRangeField;
            int iMaxFreqNum = System.Convert.ToInt32(rangeField.Value);
            int iMax = System.Convert.ToInt32(rangeField.Max);
            if (iMaxFreqNum > iMax)
            {
                iMaxFreqNum = iMax;
            }
            for (int i = 0; i < iMaxFreqNum; i++)
            {
                string strFreq = (freqSet[i, "frequency"] as CPDL.IRangeField).Value.ToString();
                string strChoice = string.Format("{0} - {1}", i + 1, strFreq.Insert(strFreq.Length - 6, strDot));
                ret.Add(strChoice);
            }
            return ret.ToArray();
        }

        /// <summary>
        /// SoloValidRepeaterRxOnly
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool SoloValidRepeaterRxOnly(CPDL.INode self)
        {
            // Runs when the repeater/simplex choice of a channel changes. Choosing TRepeater makes
            // sure transmit and receive use different frequency indexes; any other choice clears
            // talkaroundScan. SoloVisibleTalkaroundScan also depends on repeater mode.
            if (self.IsSelfValidating)
            {
                if ((self as CPDL.IListField).StrValue == "TRepeater")
                {
                    int iChIndex = (self as CPDL.IField).Cursor[0]; // Channel Index
                    CPDL.IRecSet chSet = self.GetSet("/root/CH/Channels/Channel");
                    int iRxFreq = (chSet[iChIndex, "rxFreq"] as CPDL.IListField).AbsIndex;
                    int iTxFreq = (chSet[iChIndex, "txFreq"] as CPDL.IListField).AbsIndex;
                    // On a clash the transmit index moves to the next frequency, wrapping from the
                    // last one to 0. Example: with four frequencies, both at 1 moves transmit to
                    // 2, and both at 3 moves it to 0. The receive index is never moved here.
                    if (iRxFreq == iTxFreq)
                    {
                        int iFreqNum = System.Convert.ToInt32(
                            (self.GetField("/root/DY/DynamicSetting/numberOfFrequency") as CPDL.IRangeField).Value
                            );
                        if (iTxFreq >= iFreqNum - 1)
                        {
                            iTxFreq = 0;
                        }
                        else
                        {
                            iTxFreq += 1;
                        }
                        (chSet[iChIndex, "txFreq"] as CPDL.IListField).AbsIndex = iTxFreq;
                    }
                }
                else
                {
                    int iChIndex = (self as CPDL.IField).Cursor[0]; // Channel Index
                    CPDL.IRecSet chSet = self.GetSet("/root/CH/Channels/Channel");
                    (chSet[iChIndex, "talkaroundScan"] as CPDL.IBoolField).Value = false;
                }
            }
            return self.ValidateConsInternal(self);
        }

        /// <summary>
        /// SoloValidRxFreq
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool SoloValidRxFreq(CPDL.INode self)
        {
            // Runs when the channel's receive frequency changes. It derives the talkaround power
            // and the receive bandwidth from that frequency record, and then moves the transmit
            // frequency away if a repeater channel now has receive equal to transmit. Nothing is
            // done in copy mode.
            if (self.IsSelfValidating && !self.Document.IsInCopyMode)
            {
                int iIndex = (self as CPDL.IListField).AbsIndex;
                CPDL.IRecSet freqSet = self.GetSet("/root/FR/Frequencies/Frequency");
                int iChIndex = (self as CPDL.IField).Cursor[0]; // Channel Index
                int powerLevelIndex = (freqSet[iIndex, "powerLevel"] as CPDL.IListField).AbsIndex;
                // 0=HIGH
                int bwIndex = (freqSet[iIndex, "bandwidth"] as CPDL.IListField).AbsIndex;
                // 0=NARROW (12.5kHz), 2=WIDE

                CPDL.IRecSet chDySet = self.GetSet("/root/DY/DynamicSetting/Channels/Channel");
                CPDL.IListField tPowerField = chDySet[iChIndex, "talkaroundPower"] as CPDL.IListField;
                // The frequency's power level is folded into two talkaround values: levels 0 and 2
                // give 0, any other level gives 1.
                if (powerLevelIndex == 0 || powerLevelIndex == 2)
                {
                    tPowerField.AbsIndex = 0;
                }
                else
                {
                    tPowerField.AbsIndex = 1;
                }

                CPDL.IListField rxBwField = self.Parent.GetChild("rxBw") as CPDL.IListField;
                // Bandwidth is folded the same way: 0 and 2 give rxBw 0, any other value gives 1.
                // Example: bandwidth 3 gives 1.
                if (bwIndex == 0 || bwIndex == 2)
                {
                    rxBwField.AbsIndex = 0;
                }
                else
                {
                    rxBwField.AbsIndex = 1;
                }

                if ((chDySet[iChIndex, "repeaterRxOnly"] as CPDL.IListField).StrValue
                    == "TRepeater")
                {
                    CPDL.IListField txFreqField = self.Parent.GetChild("txFreq") as CPDL.IListField;
                    int iTxFreq = txFreqField.AbsIndex;
                    // On a clash the transmit index moves forward with the same wrap as in
                    // SoloValidRepeaterRxOnly, and a warning key is set. Example: with three
                    // frequencies, receive moved onto 2 while transmit is 2 sends transmit to 0.
                    if (iIndex == iTxFreq)
                    {
                        int iFreqNum = System.Convert.ToInt32(
                            (self.GetField("/root/DY/DynamicSetting/numberOfFrequency") as CPDL.IRangeField).Value
                            );
                        if (iTxFreq >= iFreqNum - 1)
                        {
                            iTxFreq = 0;
                        }
                        else
                        {
                            iTxFreq += 1;
                        }
                        txFreqField.AbsIndex = iTxFreq;
                        self.Document.Warning = "TTxFreqChangedWarning";
                    }
                }
            }
            return self.ValidateConsInternal(self);
        }

        /// <summary>
        /// SoloValidTxFreq
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool SoloValidTxFreq(CPDL.INode self)
        {
            // Runs when the channel's transmit frequency changes. On a repeater clash, this field
            // itself moves forward with wraparound, the receive frequency stays as it is, and a
            // warning key is set. Repeater power and the transmit bandwidth are then derived from
            // the frequency record.
            if (self.IsSelfValidating)
            {
                int iIndex = (self as CPDL.IListField).AbsIndex;
                CPDL.IRecSet freqSet = self.GetSet("/root/FR/Frequencies/Frequency");
                int iChIndex = (self as CPDL.IField).Cursor[0]; // Channel Index
                CPDL.IRecSet chSet = self.GetSet("/root/DY/DynamicSetting/Channels/Channel");

                if ((chSet[iChIndex, "repeaterRxOnly"] as CPDL.IListField).StrValue
                    == "TRepeater")
                {
                    CPDL.IListField rxFreqField = self.Parent.GetChild("rxFreq") as CPDL.IListField;
                    int iRxFreq = rxFreqField.AbsIndex;
                    if (iIndex == iRxFreq)
                    {
                        int iFreqNum = System.Convert.ToInt32(
                            (self.GetField("/root/DY/DynamicSetting/numberOfFrequency") as CPDL.IRangeField).Value
                            );
                        if (iIndex >= iFreqNum - 1)
                        {
                            iIndex = 0;
                        }
                        else
                        {
                            iIndex += 1;
                        }
                        (self as CPDL.IListField).AbsIndex = iIndex;
                        self.Document.Warning = "TTxFreqChangedWarning";
                    }
                }

                // These reads use iIndex after any move, so power and bandwidth come from the
                // frequency actually selected, not the one the user picked.
                int powerIndex = (freqSet[iIndex, "powerLevel"] as CPDL.IListField).AbsIndex; // 0=HIGH
                int bwIndex = (freqSet[iIndex, "bandwidth"] as CPDL.IListField).AbsIndex; // 0=NARROW (12.5kHz), 2=WIDE

                CPDL.IListField pwField = chSet[iChIndex, "repeaterPower"] as CPDL.IListField;
                // Power and bandwidth are folded to 0 or 1 with the same rule as in
                // SoloValidRxFreq: values 0 and 2 give 0, everything else gives 1.
                if (powerIndex == 0 || powerIndex == 2)
                {
                    pwField.AbsIndex = 0;
                }
                else
                {
                    pwField.AbsIndex = 1;
                }

                CPDL.IListField bwField = self.Parent.GetChild("txBw") as CPDL.IListField;
                if (bwIndex == 0 || bwIndex == 2)
                {
                    bwField.AbsIndex = 0;
                }
                else
                {
                    bwField.AbsIndex = 1;
                }
            }
            return self.ValidateConsInternal(self);
        }

        public static bool SoloVisibleRepeaterMode(CPDL.INode self)
        {
            return ((CPDL.IBoolField)self.GetField("/root/ER/ErgoModel/repeaterEnabled")).Value; 
        }

        /// <summary>
        /// The transmit group applies only to a repeater channel that is not a weather channel and
        /// is enabled. The tests run in that order and stop at the first failure.
        /// </summary>
        public static bool SoloApplicableTxGroup(CPDL.INode self)
        {
            int chIndex = (self as CPDL.IField).Cursor[0]; // Channel Index
            CPDL.IRecSet chSet = self.GetSet("/root/DY/DynamicSetting/Channels/Channel");           
            if ((chSet[chIndex, "repeaterRxOnly"] as CPDL.IListField).StrValue
                != "TRepeater")
            {
                return false;
            }

            if (SoloApplicableWrxEn(self))
            {
                return false;
            }

            if (!SoloApplicableDisableCh(self))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the numbered signalling code list, capped at maxCodes entries after the first
        /// one. The list has entry 0 for no code, then PLTABLE entries with ".", "Hz" and "DPL"
        /// replaced by their localized forms. Custom PL values follow, then inverted DPL entries,
        /// and finally custom DPL values. Any return once the counter passes maxCodes ends the
        /// list. Example: maxCodes 2 gives only the no-code entry and the first two table entries.
        /// </summary>
        public static string[] SoloChoicesPL(CPDL.INode self)
        {
            IResourceService resource = ResourceServiceSingleton.LanguageResource();
            int howManyCodes = System.Convert.ToInt32((self.GetField("/root/ER/ErgoModel/maxCodes") as CPDL.IRangeField).Value);
            int howManyCustomCodes = System.Convert.ToInt32((self.GetField("/root/ER/ErgoModel/maxCutomPl") as CPDL.IRangeField).Value);
            string strNoPL = resource.GetString("TNoPL", self.Document.Language);
            string strHz = resource.GetString("THz", self.Document.Language);
            string strDot = resource.GetString("TDot", self.Document.Language);
            string strDPL = resource.GetString("TDpl", self.Document.Language);
            List<string> ret = new List<string>();
            ret.Add(strNoPL);
            // iCnt is both the next entry's printed number and its index in ret, because ret
            // already holds entry 0.
            int iCnt = 1;
            for (int i = 0; i < SoloCons.PLTABLE.Length; i++)
            {
                if (iCnt > howManyCodes)
                {
                    return ret.ToArray();
                }
                string strTemp = iCnt + " - " + SoloCons.PLTABLE[i];
                if (strDot != ".")
                {
                    strTemp = strTemp.Replace(".", strDot);
                }
                if (strHz != "Hz")
                {
                    strTemp = strTemp.Replace("Hz", strHz);
                }
                if (strDPL != "DPL")
                {
                    strTemp = strTemp.Replace("DPL", strDPL);
                }

                ret.Add(strTemp);
                iCnt++;
            }
            string strCustomPL = resource.GetString("TCustomPL", self.Document.Language);
            for (int i = 0; i < howManyCustomCodes; i++)
            {
                if (iCnt > howManyCodes)
                {
                    return ret.ToArray();
                }
                // Custom PL fields are looked up by name with a running suffix, customPl0,
                // customPl1 and so on, up to maxCutomPl. The loop stops at the first missing
                // field.
                string strxPath = "/root/DY/DynamicSetting/customPl" + i;
                CPDL.IRangeField customPl = self.GetField(strxPath) as CPDL.IRangeField;
                if (customPl == null)
                {
                    break;
                }
                else
                {
                    string val = (customPl.Value).ToString();
                    // The localized dot goes before the last digit of the value text. Example:
                    // 1234 is shown as "123.4" followed by the localized Hz.
                    string strConverted = string.Format("{0} - {1} ({2} {3})", iCnt,
                    strCustomPL,
                    val.Insert(val.Length - 1, strDot),
                    strHz);
                    ret.Add(strConverted);
                    iCnt++;
                }
            }

            string strInvertedDPL = resource.GetString("TInvertedDPL", self.Document.Language);

            // listTotal becomes the smaller of 213 and maxCodes. It is both the stopping number
            // for the inverted entries and the number of the final one added after the loop.
            int listTotal = 213;

            if (howManyCodes < listTotal)
            {
                listTotal = howManyCodes;
            }

            while (iCnt < listTotal)
            {
                // Each inverted entry shows its own number minus 91. Example: entry 100 is
                // labelled with 9.
                string strInverted = string.Format("{0} - {1} {2}", iCnt, strInvertedDPL, iCnt - 91);
                ret.Add(strInverted);
                iCnt++;
            }

            // The last inverted entry is always appended, even when the loop stopped early. It is
            // numbered as the loop numbers, listTotal - 91, so with listTotal 213 it reads
            // "213 - ... 122".
            string strLastInverted = string.Format("{0} - {1} {2}", listTotal, strInvertedDPL, listTotal - 91);
            iCnt++;
            ret.Add(strLastInverted);

            // Custom DPL entries are added only when maxCodes is larger than 213, so a smaller cap
            // never shows them.
            if (howManyCodes > listTotal)
            {
                string strCustomDPL = resource.GetString("TCustomizedDPL", self.Document.Language);
                for (int i = 0; i < howManyCustomCodes; i++)
                {
                    if (iCnt > howManyCodes)
                    {
                        return ret.ToArray();
                    }

                    string strxPath = "/root/DY/DynamicSetting/customDpl" + i;
                    CPDL.IRangeField customDpl = self.GetField(strxPath) as CPDL.IRangeField;

                    if (customDpl == null)
                    {
                        break;
                    }
                    else
                    {
                        // The value is printed in octal and padded to three digits. Example: 23
                        // becomes "27" in octal and then "027".
                        string strValue = System.Convert.ToString((uint)customDpl.Value, 8).PadLeft(3, '0');
                        string val = string.Format("{0} - {1} ({2})", iCnt, strCustomDPL, strValue);
                        ret.Add(val);
                        iCnt++;
                    }
                }
            }
            return ret.ToArray();
        }

        public static bool SoloVisibleRepeaterPwr(CPDL.INode self)
        {
            // Repeater power is visible only when transmit power selection is enabled and repeater
            // mode itself is visible.
            if (!((CPDL.IBoolField)self.GetField("/root/ER/ErgoModel/txPowerEnabled")).Value)
            {
                return false;
            }
            return SoloVisibleRepeaterMode(self);
        }

        public static bool SoloVisibleTalkaroundScan(CPDL.INode self)
        {
            // Talkaround scan is visible only when the model enables it and repeater mode is
            // visible.
            if (!((CPDL.IBoolField)self.GetField("/root/ER/ErgoModel/talkaroundScanEnable")).Value)
            {
                return false;
            }
            return SoloVisibleRepeaterMode(self);

        }

        /// <summary>
        /// Writes ch into the current channel's position of every scan list up to scanListNum, or
        /// '1' when the given node's boolean value is false. The string is reversed so that channel
        /// index 0 is its rightmost character. Example: "1111" with channel 0 and ch '3' becomes
        /// "1113". The channel index must be below the string length, or the array write throws.
        /// </summary>
        private static void SoloUpdateScanList(CPDL.INode self, char ch)
        {
            int chIndex = (self as CPDL.IField).Cursor[0]; // Channel Index
            int num = System.Convert.ToInt32(((CPDL.IRangeField)self.GetField("/root/DY/DynamicSetting/scanListNum")).Value);
            CPDL.IRecSet scanListSet = self.GetSet("/root/DY/DynamicSetting/ScanLists/ScanList");
            // The flag that chooses between ch and '1' comes from the node passed in.
            // SoloValidDisableCh passes the wrxEn sibling so that the weather flag decides the
            // re-enabled value.
            bool cfg = ((CPDL.IBoolField)self).Value;

            for (int i = 0; i < num; i++)
            {
                CPDL.IScanListField scanlistField = scanListSet[i, "scanList"] as CPDL.IScanListField;
                char[] chArray = scanlistField.Value.ToCharArray();
                Array.Reverse(chArray);

                if (cfg)
                {
                    chArray[chIndex] = ch;
                }
                else
                {
                    chArray[chIndex] = '1';
                }
                Array.Reverse(chArray);
                scanlistField.Value = new string(chArray);
            }
        }

        public static bool SoloValidDisableCh(CPDL.INode self)
        {
            // Updates the scan lists and then keeps the weather alert selection pointing at the
            // same channel after the channel is disabled or enabled again. Disabling sets its scan
            // list position to '2'. Enabling again restores '3' if wrxEn is set, or '1' otherwise.
            // Copy mode skips only the scan list part.
            if (self.IsSelfValidating)
            {
                if (!self.Document.IsInCopyMode)
                {
                    if ((self as CPDL.IBoolField).Value)
                    {
                        SoloUpdateScanList(self, '2');
                    }
                    else
                    {
                        SoloUpdateScanList(self.Parent.GetChild("wrxEn"), '3');
                    }

                }

                // Set The Channel TO Be Disable                
                CPDL.IListField wrxAlert = self.GetField("/root/DY/DynamicSetting/wrxAlertChan") as CPDL.IListField;
                int cfgIndex = wrxAlert.AbsIndex;
                int choiceCount = wrxAlert.Choices.Length;

                //Only Have It Go Back To Default Value When The Count Is 0(2 Choices Off and Self).
                if(choiceCount == 1)
                {
                    CPDL.IBoolField wrxAlertEn = self.GetField("/root/DY/DynamicSetting/wrxAlertEn") as CPDL.IBoolField;
                    wrxAlertEn.Value = false;
                    CPDL.IListField wrxAlertMode = self.GetField("/root/DY/DynamicSetting/wrxAlertMode") as CPDL.IListField;

                    if (wrxAlertMode != null)
                    {
                        wrxAlertMode.AbsIndex = 0;
                    }
                    CPDL.IBoolField wrxEomEn = self.GetField("/root/DY/DynamicSetting/wrxEomEn") as CPDL.IBoolField;

                    if (wrxEomEn != null)
                    {
                        wrxEomEn.Value = false;
                    }
                    CPDL.IListField newAlertTime = self.GetField("/root/DY/DynamicSetting/newAlertTime") as CPDL.IListField;

                    if (newAlertTime != null)
                    {                        
                        newAlertTime.AbsIndex = 0;
                    }
                    wrxAlert.AbsIndex = 0;
                }
                else
                {                    
                    // Current Channel Is Valid with WRX
                    if (cfgIndex != 0)
                    {
                        CPDL.IRecSet chSet = self.GetSet("/root/CH/Channels/Channel");
                        int chIndex = (self as CPDL.IField).Cursor[0]; // Channel Index
                        
                        // Only weather channels appear in the alert list, so disabling or enabling
                        // a channel without wrxEn cannot shift the selection.
                        if (((CPDL.IBoolField)chSet[chIndex, "wrxEn"]).Value)
                        {
                            string chName = (self.Parent.GetChild("name") as CPDL.IStrField).Value;
                            //If Disable Channel                        
                            if ((self as CPDL.IBoolField).Value)
                            {
                                // Get the index in WRX Enabled and Enabled Channels 
                                CPDL.IRangeField countField = self.GetField("/root/DY/DynamicSetting/numberOfChannels") as CPDL.IRangeField;
                                int count = System.Convert.ToInt32(countField.Value);
                                int max = System.Convert.ToInt32(countField.Max);
                                if (count > max)
                                {
                                    count = max;
                                }
                                List<string> onList = new List<string>();
                                string strChName = string.Empty;
                                for (int i = 0; i < count; i++)
                                {
                                    strChName = (chSet[i, "name"] as CPDL.IStrField).Value;
                                    bool isDisable = (chSet[i, "disableChannel"] as CPDL.IBoolField).Value;
                                    bool isWrx = (chSet[i, "wrxEn"] as CPDL.IBoolField).Value;

                                    if ((!isDisable && isWrx)
                                        || (strChName == chName))
                                    {
                                        onList.Add(strChName);
                                    }
                                }

                                int iIndex = onList.IndexOf(chName) + 1;
                                if (iIndex < cfgIndex)
                                {
                                    wrxAlert.AbsIndex = wrxAlert.AbsIndex - 1;
                                }
                                else if (iIndex == cfgIndex)
                                {
                                    wrxAlert.AbsIndex = 0;
                                }
                            }
                            //If Still Valid With Wrx
                            else
                            {
                                // Enabled channel: its position in the updated Choices, counted
                                // from 1, moves the selection up by one when it is at or before
                                // the selection.
                                string[] choices = wrxAlert.Choices;
                                int iIndex = 0;
                                for (int i = 1; i < choices.Length; i++)
                                {
                                    if (choices[i] == chName)
                                    {
                                        iIndex = i;
                                        break;
                                    }
                                }
                                if (iIndex != 0)
                                {
                                    if (iIndex <= cfgIndex)
                                    {
                                        wrxAlert.AbsIndex = cfgIndex + 1;
                                    }
                                }
                            }
                        }
                    }                              
                }
            }
            return self.ValidateConsInternal(self);
        }

        /// <summary>
        /// The receive bandwidth is locked when the chosen frequency's bandwidth index is 0 or 1.
        /// In those cases SoloValidRxFreq and SoloValidBW set rxBw themselves, so the user can pick
        /// it only for other bandwidth values.
        /// </summary>
        public static bool SoloEditableRxBW(CPDL.INode self)
        {
            int freqIndex = (self.Parent.GetChild("rxFreq") as CPDL.IListField).AbsIndex;
            CPDL.IRecSet freqSet = self.GetSet("/root/FR/Frequencies/Frequency");
            int bandwidthIndex = (freqSet[freqIndex, "bandwidth"] as CPDL.IListField).AbsIndex;
            if (bandwidthIndex == 0 || bandwidthIndex == 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same rule for the transmit bandwidth, using the txFreq sibling; SoloValidTxFreq and
        /// SoloValidBW write txBw in the locked cases.
        /// </summary>
        public static bool SoloEditableTxBW(CPDL.INode self)
        {
            int freqIndex = (self.Parent.GetChild("txFreq") as CPDL.IListField).AbsIndex;
            CPDL.IRecSet freqSet = self.GetSet("/root/FR/Frequencies/Frequency");
            int bandwidthIndex = (freqSet[freqIndex, "bandwidth"] as CPDL.IListField).AbsIndex;
            if (bandwidthIndex == 0 || bandwidthIndex == 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Talkaround power on the receive frequency is locked for power levels 0 and 1. In those
        /// cases SoloValidFreqPower copies the level into the channel, so only other levels leave
        /// it open to editing.
        /// </summary>
        public static bool SoloEditableRxPwr(CPDL.INode self)
        {
            int chIndex = (self as CPDL.IField).Cursor[0]; // Channel Index
            CPDL.IRecSet chSet = self.GetSet("/root/CH/Channels/Channel");
            int freqIndex = (chSet[chIndex, "rxFreq"] as CPDL.IListField).AbsIndex;
            CPDL.IRecSet freqSet = self.GetSet("/root/FR/Frequencies/Frequency");
            int powerLevelIndex = (freqSet[freqIndex, "powerLevel"] as CPDL.IListField).AbsIndex;
            if (powerLevelIndex == 0 || powerLevelIndex == 1) // 0=HIGH, 1=LOW
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Repeater power is locked by the transmit frequency's level in the same way, matching the
        /// repeaterPower writes in SoloValidFreqPower.
        /// </summary>
        public static bool SoloEditableTxPwr(CPDL.INode self)
        {
            int chIndex = (self as CPDL.IField).Cursor[0]; // Channel Index
            CPDL.IRecSet chSet = self.GetSet("/root/CH/Channels/Channel");
            int freqIndex = (chSet[chIndex, "txFreq"] as CPDL.IListField).AbsIndex;
            CPDL.IRecSet freqSet = self.GetSet("/root/FR/Frequencies/Frequency");
            int powerLevelIndex = (freqSet[freqIndex, "powerLevel"] as CPDL.IListField).AbsIndex; // 0=HIGH
            if (powerLevelIndex == 0 || powerLevelIndex == 1) // 0=HIGH, 1=LOW
            {
                return false;
            }
            return true;
        }


        public static bool SoloValidNumFreq(CPDL.INode self)
        {
            // With a single frequency, every channel record up to the numberOfChannels Max that is
            // set to TRepeater is reset to index 0. This matches SoloChoicesRepeaterRxOnly, which
            // removes TRepeater when there are one or fewer frequencies. The add and delete
            // frequency actions then follow the Min and Max limits, as in SoloValidNumCh.
            if (self.IsSelfValidating)
            {
                int num = System.Convert.ToInt32((self as CPDL.IRangeField).Value);
                if (num == 1)
                {
                    CPDL.IRecSet chSet = self.GetSet("/root/DY/DynamicSetting/Channels/Channel");
                    int maxCh = System.Convert.ToInt32((self.GetField("/root/DY/DynamicSetting/numberOfChannels") as CPDL.IRangeField).Max);
                    for (int m = 0; m < maxCh; m++)
                    {
                        if ((chSet[m, "repeaterRxOnly"] as CPDL.IListField).StrValue == "TRepeater")
                        {
                            (chSet[m, "repeaterRxOnly"] as CPDL.IListField).AbsIndex = 0;
                        }
                    }
                }
                
                CPDL.IBoolField addFreqEn = self.GetField("/root/FR/addFrequencyEn") as CPDL.IBoolField;
                CPDL.IBoolField deleteFreqEn = self.GetField("/root/FR/deleteFrequencyEn") as CPDL.IBoolField;

                if (num > System.Convert.ToInt32((self as CPDL.IRangeField).Min))
                {
                    deleteFreqEn.Value = true;
                }
                else
                {
                    deleteFreqEn.Value = false;
                }
                if (num < System.Convert.ToInt32((self as CPDL.IRangeField).Max))
                {
                    addFreqEn.Value = true;
                }
                else
                {
                    addFreqEn.Value = false;
                }
            }
            return self.ValidateConsInternal(self);
        }

        public static bool SoloEditableFreq(CPDL.INode self)
        {
            // Frequency editing depends on the radio model, looked up by model and version.
            // Without a model it is refused.
            CpModel cpModel = CPServiceFactory.CpModelInfor.GetCpModel(self.Document.RadioInfor.Model, self.Document.RadioInfor.Version);
            if (cpModel == null)
            {
                return false;
            }

            // The series check comes before the region checks, so these two series are refused
            // even in a region that would allow editing.
            if (cpModel.Series == "ISNAMURSOLO" || cpModel.Series == "ISPCRMURSOLO")
            {
                return false;
            }

            if (cpModel.Region == "IRPCR" || cpModel.Region == "IRLACR")
            {
                return true;
            }

            // In region IRNA, editing also needs the IFRFPASSWD feature to be validated. Other
            // regions are refused.
            if (cpModel.Region == "IRNA"
                && FeatureConfig.GetFeatureValidate(FeatureConfig.IFRFPASSWD))
            {
                return true;
            }

            return false;
        }

        public static bool SoloEditableBW(CPDL.INode self)
        {
            // Bandwidth editing uses a different order from SoloEditableFreq. IRLACR is accepted
            // before the series check, so it wins even for the two refused series.
            CpModel cpModel = CPServiceFactory.CpModelInfor.GetCpModel(self.Document.RadioInfor.Model, self.Document.RadioInfor.Version);
            if (cpModel == null)
            {
                return false;
            }

            if (cpModel.Region == "IRLACR")
            {
                return true;
            }

            if (cpModel.Series == "ISNAMURSOLO"
                || cpModel.Series == "ISPCRMURSOLO")    
            {
                return false;
            }

            // In region IRPCR the answer is exactly the IFRFPASSWD feature state. IRNA also needs
            // regionCode "03". Every other region is refused.
            if (cpModel.Region == "IRPCR")
            {
                return FeatureConfig.GetFeatureValidate(FeatureConfig.IFRFPASSWD);
            }

            if (cpModel.Region == "IRNA"
                && (self.GetField("/root/ER/ErgoModel/regionCode") as CPDL.IStrField).StrValue == "03"
                && FeatureConfig.GetFeatureValidate(FeatureConfig.IFRFPASSWD))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// SoloMaxNumFreq
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static double SoloMaxNumFreq(CPDL.INode self)
        {
            return ((CPDL.IRangeField)self.GetField("/root/ER/ErgoModel/maxValidFreqs")).Value;
        }

        /// <summary>
        /// The frequency limits cover both the receive and the transmit bands: the lower of the two
        /// start values and the higher of the two stop values.
        /// </summary>
        public static double SoloMinFreq(CPDL.INode self)
        {
            CPDL.IRangeField rxFreqField = self.GetField("/root/ER/ErgoModel/rxStartFreq") as CPDL.IRangeField;
            CPDL.IRangeField txFreqField = self.GetField("/root/ER/ErgoModel/txStartFreq") as CPDL.IRangeField;
            return Math.Min(rxFreqField.Value, txFreqField.Value);
        }

        public static double SoloMaxFreq(CPDL.INode self)
        {
            CPDL.IRangeField rxFreqField = self.GetField("/root/ER/ErgoModel/rxStopFreq") as CPDL.IRangeField;
            CPDL.IRangeField txFreqField = self.GetField("/root/ER/ErgoModel/txStopFreq") as CPDL.IRangeField;
            return Math.Max(rxFreqField.Value, txFreqField.Value);
        }       

        /// <summary>
        /// SoloValidFreqPower
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool SoloValidFreqPower(CPDL.INode self)
        {
            // When a frequency's power level is set to 0 or 1, every channel up to maxChannels
            // that uses this frequency gets that level. Channels using it for receive get it as
            // talkaroundPower, and channels using it for transmit get it as repeaterPower. A
            // channel using it for both gets both. Writes happen only on a change. Level 2 leaves
            // the channels as they are.
            if (self.IsSelfValidating)
            {
                int powerLevelIndex = (self as CPDL.IListField).Index; // 0=HIGH, 1=LOW, 2=CUSTOM
                if (powerLevelIndex == 0 || powerLevelIndex == 1)
                {
                    // For a frequency field, Cursor[0] is the index of the frequency record, which
                    // is compared with the channels' rxFreq and txFreq list indexes.
                    int freqIndex = (self as CPDL.IField).Cursor[0];
                    int maxCh = System.Convert.ToInt32((self.GetField("/root/ER/ErgoModel/maxChannels") as CPDL.IRangeField).Value);
                    CPDL.IRecSet chSet = self.GetSet("/root/CH/Channels/Channel");
                    CPDL.IRecSet chDySet = self.GetSet("/root/DY/DynamicSetting/Channels/Channel");
                    for (int i = 0; i < maxCh; i++)
                    {
                        int rxIndex = (chSet[i, "rxFreq"] as CPDL.IListField).Index;
                        int txIndex = (chSet[i, "txFreq"] as CPDL.IListField).Index;                        
                        if (rxIndex == freqIndex)
                        {
                            CPDL.IListField tPowerField = chDySet[i, "talkaroundPower"] as CPDL.IListField;
                            if (powerLevelIndex == 0)
                            {
                                if (tPowerField.Index != 0)
                                {
                                    tPowerField.Index = 0;
                                }
                            }
                            else
                            {
                                if (tPowerField.Index != 1)
                                {
                                    tPowerField.Index = 1;
                                }
                            }
                        }
                        if (txIndex == freqIndex)
                        {
                            CPDL.IListField rPowerField = chDySet[i, "repeaterPower"] as CPDL.IListField;
                            if (powerLevelIndex == 0)
                            {
                                if (rPowerField.Index != 0)
                                {
                                    rPowerField.Index = 0;
                                }
                            }
                            else
                            {
                                if (rPowerField.Index != 1)
                                {
                                    rPowerField.Index = 1;
                                }
                            }

                        }
                    }
                }
            }
            return self.ValidateConsInternal(self);
        }

        /// <summary>
        /// SoloValidBW
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool SoloValidBW(CPDL.INode self)
        {
            if (self.IsSelfValidating)
            {
                // The compander follows the bandwidth: indexes 1 and 3 turn it off, and 0 and 2
                // turn it on. Any other index leaves it unchanged.
                int bwIndex = (self as CPDL.IListField).Index; // 0=NARROW (12.5kHz), 2=WIDE
                if (bwIndex == 1 || bwIndex == 3)
                {
                    (self.Parent.GetChild("compander") as CPDL.IListField).SelChoice = "TOff";
                }
                else if (bwIndex == 0 || bwIndex == 2)
                {
                    (self.Parent.GetChild("compander") as CPDL.IListField).SelChoice = "TOn";
                }

                // For bandwidth 0 or 1, every channel using this frequency for receive or transmit
                // gets rxBw or txBw set to the same 0 or 1. SoloEditableRxBW and SoloEditableTxBW
                // lock those fields in these cases.
                if (bwIndex == 0 || bwIndex == 1)
                {
                    int freqIndex = (self as CPDL.IField).Cursor[0];
                    int maxCh = System.Convert.ToInt32((self.GetField("/root/ER/ErgoModel/maxChannels") as CPDL.IRangeField).Value);
                    CPDL.IRecSet chSet = self.GetSet("/root/CH/Channels/Channel");
                    for (int i = 0; i < maxCh; i++)
                    {
                        int rxIndex = (chSet[i, "rxFreq"] as CPDL.IListField).Index;
                        int txIndex = (chSet[i, "txFreq"] as CPDL.IListField).Index;
                        if (rxIndex == freqIndex)
                        {
                            CPDL.IListField rxBw = chSet[i, "rxBw"] as CPDL.IListField;

                            if (bwIndex == 0)
                            {
                                if (rxBw.Index != 0)
                                {
                                    rxBw.Index = 0;
                                }
                            }
                            else
                            {
                                if (rxBw.Index != 1)
                                {
                                    rxBw.Index = 1;
                                }
                            }
                        }
                        if (txIndex == freqIndex)
                        {
                            CPDL.IListField txBw = chSet[i, "txBw"] as CPDL.IListField;

                            if (bwIndex == 0)
                            {
                                if (txBw.Index != 0)
                                {
                                    txBw.Index = 0;
                                }
                            }
                            else
                            {
                                if (txBw.Index != 1)
                                {
                                    txBw.Index = 1;
                                }
                            }
                        }
                    }
                }
            }
            return self.ValidateConsInternal(self);
        }

        /// <summary>
        /// SoloValidFreq
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool SoloValidFreq(CPDL.INode self)
        {
            // A missing radio model fails validation at once, before mode or range handling.
            CpModel cpModel = CPServiceFactory.CpModelInfor.GetCpModel(self.Document.RadioInfor.Model, self.Document.RadioInfor.Version);
            if (cpModel == null)
            {
                return false;
            }

            if (self.IsSelfValidating)
            {
                double freq = (self as CPDL.IRangeField).Value;
                CPDL.IListField mode = self.Parent.GetChild("mode") as CPDL.IListField;

                // The sibling mode is set to index 1 only for a value of exactly 158400000.0 and
                // to 0 for any other value. It is set before the range check below.
                if (freq == 158400000.0)
                {
                    mode.AbsIndex = 1;
                }
                else
                {
                    mode.AbsIndex = 0;
                }
            }

            // For series ISNASOLO, a value that isMURFrequency accepts is rejected. The value is
            // passed as a UInt64 after Convert rounding. A self-triggered edit restores the legacy
            // value and sets the TInvalidFreq key. Any other validation returns false without
            // calling ValidateConsInternal.
            if (cpModel.Series == "ISNASOLO"
                && SoloCons.isMURFrequency(System.Convert.ToUInt64((self as CPDL.IRangeField).Value)))
            {
                if (self.IsSelfValidating)
                {

                    self.Document.Warning = "TInvalidFreq";
                    (self as CPDL.IRangeField).RestoreLegacyValue();
                }
                else
                {
                    return false;
                }
            }

            return self.ValidateConsInternal(self);
        }

        /// <summary>
        /// Lists the names of the first numberOfChannels channels, capped at Max, in channel order.
        /// Choice index i is therefore channel i.
        /// </summary>
        public static string[] SoloChoicesScanList(CPDL.INode self)
        {
            CPDL.IRangeField countField = self.GetField("/root/DY/DynamicSetting/numberOfChannels") as CPDL.IRangeField;
            int iTotal = System.Convert.ToInt32(countField.Value);
            int iMax = System.Convert.ToInt32(countField.Max);
            if (iTotal > iMax)
            {
                iTotal = iMax;
            }

            CPDL.IRecSet chSet = self.GetSet("/root/CH/Channels/Channel");

            List<string> ret = new List<string>();
            
            for (int i = 0; i < iTotal; i++)
            {                
                ret.Add((chSet[i, "name"] as CPDL.IStrField).Value);
            }
            return ret.ToArray();            
        }

        /// <summary>
        /// SoloVisibleKeypadLockEn
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool SoloVisibleKeypadLockEn(CPDL.INode self)
        {
            return ((CPDL.IBoolField)self.GetField("/root/ER/ErgoModel/keypadLockFeatureEn")).Value;
        }

        /// <summary>
        /// SoloValidScrambleBtn
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool SoloValidScrambleBtn(CPDL.INode self)
        {
            if (self.IsSelfValidating)
            {
                // Index 0 of the button list turns scrambleEn on, and every other index turns it
                // off.
                int iBtnIndex = (self as CPDL.IListField).AbsIndex;
                if (iBtnIndex == 0)
                {
                    (self.GetField("/root/DY/DynamicSetting/scrambleEn") as CPDL.IBoolField).Value = true;
                }
                else
                {
                    (self.GetField("/root/DY/DynamicSetting/scrambleEn") as CPDL.IBoolField).Value = false;
                }
            }
            return self.ValidateConsInternal(self);
        }

        /// <summary>
        /// Removes button functions the radio cannot use. Up and down go away when the radio has a
        /// display or a frequency knob, and Backlight goes when the backlight timer is Off.
        /// Scramble, power select, repeater and call go when their model features are off. Remove
        /// does nothing for a key that is not in the list.
        /// </summary>
        public static string[] SoloChoicesBtn(CPDL.INode self)
        {
            List<string> choices = new List<string>((self as CPDL.IListField).AllChoices);

            if ((self.GetField("/root/ER/ErgoModel/radioHasDisplay") as CPDL.IBoolField).Value
            || (self.GetField("/root/ER/ErgoModel/radioHasFreqKnob") as CPDL.IBoolField).Value)
            {
                choices.Remove("TUpBtn");
                choices.Remove("TDownBtn");
            }

            if ((self.GetField("/root/DY/DynamicSetting/backlightTimer") as CPDL.IListField).StrValue == "TOff")
            {
                choices.Remove("TBacklightBtn");
            }

            if (!((self.GetField("/root/ER/ErgoModel/scrambleEn")) as CPDL.IBoolField).Value)
            {
                choices.Remove("TScrambleBtn");
            }

            if (!((self.GetField("/root/ER/ErgoModel/txPowerEnabled")) as CPDL.IBoolField).Value)
            {
                choices.Remove("TTxPwrSelectBtn");
            }

            if (!((self.GetField("/root/ER/ErgoModel/repeaterEnabled")) as CPDL.IBoolField).Value)
            {
                choices.Remove("TRepeaterBtn");
            }

            if (!((self.GetField("/root/ER/ErgoModel/callToneEn")) as CPDL.IBoolField).Value)
            {
                choices.Remove("TCallBtn");
            }
            return choices.ToArray();
        }

        /// <summary>
        /// SoloVisibleErgoBtnSub
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool SoloVisibleErgoBtnSub(CPDL.INode self)
        {
            // The last character of this field's name picks the button, so only single-character
            // suffixes work. Example: "ergoBtnSub3" reads "ergoBtn3". The sub-setting is visible
            // only when that button is visible and its function has an entry in BTNNAMETABLE.
            string strBtnName = self.Name.Substring((self.Name.Length) - 1, 1);
            string ergoBtnPath = "/root/DY/DynamicSetting/ergoBtn" + strBtnName;
            CPDL.IListField ergoBtn = self.GetField(ergoBtnPath) as CPDL.IListField;

            if (!(ergoBtn.Visible))
            {
                return false;
            }

            string strBtnValue = ergoBtn.StrValue;

            if (SoloCons.BtnItem.BTNNAMETABLE.ContainsKey(strBtnValue))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// SoloChoicesErgoBtnSub
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static string[] SoloChoicesErgoBtnSub(CPDL.INode self)
        {
            // The fallback is one empty choice, used when the button's function has no
            // sub-setting.
            string[] choices = { "" };
            string strBtnName = self.Name.Substring((self.Name.Length) - 1, 1);

            string ergoBtnPath = "/root/DY/DynamicSetting/ergoBtn" + strBtnName;

            string strBtnValue = (self.GetField(ergoBtnPath) as CPDL.IListField).StrValue;

            if (SoloCons.BtnItem.BTNNAMETABLE.ContainsKey(strBtnValue))
            {
                // item[1] is the path of the setting that the function controls. The sub-list
                // shows that setting's current choices.
                string[] item = SoloCons.BtnItem.BTNNAMETABLE[strBtnValue];
                CPDL.IListField settingField = self.GetField(item[1]) as CPDL.IListField;
                choices = settingField.Choices;

                string[] subRanges = null;
                ICpField cpField = (settingField.Transform as AbsCPT).cpField;
                // When GetListRange returns a non-null list for this model and cursor, each choice
                // is passed through the language resource by its key, so the sub-list shows
                // translated text.
                cpField.RangeTable.GetListRange(out subRanges, cpField.OwnerCodeplug.ModelId, settingField.Cursor);

                if (subRanges != null)
                {
                    IResourceService resource = ResourceServiceSingleton.LanguageResource();
                    string[] tempRanges = new string[choices.Length];
                    for (int i = 0; i < tempRanges.Length; i++)
                    {
                        tempRanges[i] = resource.GetString(choices[i], settingField.Document.Language);
                    }
                    choices = tempRanges;
                }
            }
            return choices;
        }

        /// <summary>
        /// SoloValidErgoBtnSub
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool SoloValidErgoBtnSub(CPDL.INode self)
        {
            // Writes the chosen sub-setting index back into the setting field named by
            // BTNNAMETABLE. SoloValidBtn copies the index the other way. This method always
            // returns true and does not call ValidateConsInternal.
            if (self.IsSelfValidating)
            {
                string strBtnName = self.Name.Substring((self.Name.Length) - 1, 1);

                string ergoBtnPath = "/root/DY/DynamicSetting/ergoBtn" + strBtnName;

                string strBtnValue = (self.GetField(ergoBtnPath) as CPDL.IListField).StrValue;

                if (SoloCons.BtnItem.BTNNAMETABLE.ContainsKey(strBtnValue))
                {
                    string[] item = SoloCons.BtnItem.BTNNAMETABLE[strBtnValue];
                    CPDL.IListField settingField = self.GetField(item[1]) as CPDL.IListField;
                    settingField.AbsIndex = (self as CPDL.IListField).AbsIndex;
                }
            }

            return true;
        }

        /// <summary>
        /// SoloValidBtn
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool SoloValidBtn(CPDL.INode self)
        {
            // Validates a button's function in four steps, in this order. In copy mode, other
            // buttons holding the same function are cleared. Radios with no knob and no display
            // must keep up or down on some visible button. Outside copy mode, duplicates are
            // refused or cleared. Finally the button's subtitle and sub-setting are synced.
            if (self.IsSelfValidating)
            {
                string strBtnValue = (self as CPDL.IListField).StrValue;
                if (strBtnValue != "TNoBtn")
                {
                    if (self.Document.IsInCopyMode)
                    {
                        // In copy mode the copied value wins: any other button with the same
                        // function is set to TNoBtn rather than this one being restored.
                        foreach (string item in SoloCons.BtnItem.BTNLIST)
                        {
                            if (item != self.FullName)
                            {
                                CPDL.IListField btnField = self.GetField(item) as CPDL.IListField;
                                if (btnField.StrValue == strBtnValue)
                                {
                                    btnField.SelChoice = "TNoBtn";
                                }
                            }
                        }
                    }
                }

                if (!((self.GetField("/root/ER/ErgoModel/radioHasFreqKnob") as CPDL.IBoolField).Value)
                    && !((self.GetField("/root/ER/ErgoModel/radioHasDisplay") as CPDL.IBoolField).Value)
                    && !self.Document.IsInCopyMode)
                {
                    bool hasUpDownBtn = false;
                    // The search covers every listed button, this one included, and counts only
                    // visible ones. If none holds up or down, this button goes back to its legacy
                    // value and strBtnValue is read again, so the later steps work on the restored
                    // value.
                    foreach (string item in SoloCons.BtnItem.BTNLIST)
                    {
                        CPDL.IListField btnField = self.GetField(item) as CPDL.IListField;
                        if (btnField.Visible)
                        {
                            if (btnField.StrValue == "TUpBtn"
                            || btnField.StrValue == "TDownBtn")
                            {
                                hasUpDownBtn = true;
                                break;
                            }
                        }
                    }
                    if (!hasUpDownBtn)
                    {
                        (self as CPDL.IListField).RestoreLegacyValue();
                        self.Document.Warning = "TErrorUpDownBtn";
                        strBtnValue = (self as CPDL.IListField).StrValue;
                    }
                }

                if (strBtnValue != "TNoBtn" && !self.Document.IsInCopyMode)
                {
                    foreach (string item in SoloCons.BtnItem.BTNLIST)
                    {
                        // A visible duplicate makes this button go back to its legacy value with a
                        // warning. A hidden duplicate is cleared to TNoBtn instead, so a button
                        // the user cannot see never blocks the choice.
                        if (item != self.FullName)
                        {
                            CPDL.IListField btnField = self.GetField(item) as CPDL.IListField;
                            if (btnField.StrValue == strBtnValue)
                            {
                                if (btnField.Visible)
                                {
                                    (self as CPDL.IListField).RestoreLegacyValue();
                                    self.Document.Warning = "TDuplicatedBtn";
                                    strBtnValue = (self as CPDL.IListField).StrValue;
                                }
                                else
                                {
                                    btnField.SelChoice = "TNoBtn";
                                }
                            }
                        }
                    }
                }

                string strBtnName = self.Name.Substring((self.Name.Length) - 1, 1);
                CPDL.IStrField subTitle = self.GetField("/root/DY/DynamicSetting/ergoBtnSubTitle" + strBtnName) as CPDL.IStrField;
                CPDL.IListField subSelect = self.GetField("/root/DY/DynamicSetting/ergoBtnSub" + strBtnName) as CPDL.IListField;

                // item[0] becomes the subtitle and item[1] the setting whose index is shown in the
                // sub-select. A function without a table entry clears the subtitle and sets the
                // sub-select to 0.
                if (SoloCons.BtnItem.BTNNAMETABLE.ContainsKey(strBtnValue))
                {
                    string[] item = SoloCons.BtnItem.BTNNAMETABLE[strBtnValue];
                    subTitle.Value = item[0];
                    CPDL.IListField settingField = self.GetField(item[1]) as CPDL.IListField;
                    subSelect.AbsIndex = settingField.AbsIndex;
                }
                else
                {
                    subTitle.Value = string.Empty;
                    subSelect.AbsIndex = 0;
                }
            }
            return self.ValidateConsInternal(self);
        }

        public static bool SoloVisbleBtnAB(CPDL.INode self)
        {
            return ((CPDL.IBoolField)self.GetField("/root/ER/ErgoModel/radioHasDisplay")).Value;
        }

        /// <summary>
        /// SoloChoicesCalltone
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static string[] SoloChoicesCalltone(CPDL.INode self)
        {
            // Lists an optional localized Off, present only when callToneOffEn is set, followed by
            // maxCallTones numbered tones. Example: 3 tones with Off allowed gives four entries,
            // and without Off, index 0 is tone 1.
            IResourceService resource = ResourceServiceSingleton.LanguageResource();
            int maxCalltone = System.Convert.ToInt32((self.GetField("/root/ER/ErgoModel/maxCallTones") as CPDL.IRangeField).Value);
            List<string> ret = new List<string>();

            if (((self.GetField("/root/ER/ErgoModel/callToneOffEn")) as CPDL.IBoolField).Value)
            {
                ret.Add(resource.GetString("TOff", self.Document.Language));
            }
            for (int i = 1; i <= maxCalltone; i++)
            {
                ret.Add(string.Format(
                    resource.GetString("TCalltoneChoice", self.Document.Language),
                    i));
            }
            return ret.ToArray();
        }

        public static bool SoloValidPowerupString(CPDL.INode self)
        {
            // Uppercases the power-up string on every self-triggered edit, with no length or
            // character checks here.
            if (self.IsSelfValidating)
            {
                (self as CPDL.IStrField).Value = (self as CPDL.IStrField).Value.ToUpper();
            }
            return self.ValidateConsInternal(self);
        }

        public static bool SoloValidEventCode(CPDL.INode self)
        {
            // Uppercases the event code on every self-triggered edit in the same way.
            if (self.IsSelfValidating)
            {
                (self as CPDL.IStrField).Value = (self as CPDL.IStrField).Value.ToUpper();
            }
            return self.ValidateConsInternal(self);
        }

        public static bool SoloVisiblePowerupString(CPDL.INode self)
        {
            return ((CPDL.IBoolField)self.GetField("/root/ER/ErgoModel/radioHasDisplay")).Value;
        }

        public static bool SoloVisibleBatterySave(CPDL.INode self)
        {
            return ((CPDL.IBoolField)self.GetField("/root/ER/ErgoModel/battSaveFeatureEn")).Value;
        }

        /// <summary>
        /// SoloVisibleReverseBurstEn
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool SoloVisibleReverseBurstEn(CPDL.INode self)
        {
            return ((CPDL.IBoolField)self.GetField("/root/ER/ErgoModel/reverseBurstEn")).Value;
        }

        public static bool SoloApplicableProgrammingMode(CPDL.INode self)
        {
            return ((CPDL.IBoolField)self.GetField("/root/DY/DynamicSetting/programmingModeEn")).Value;
        }

        public static bool SoloVisibleProgrammingMode(CPDL.INode self)
        {
            return ((CPDL.IBoolField)self.GetField("/root/ER/ErgoModel/programmingModeEnabled")).Value;
        }

        public static bool SoloVisibleBacklightTimer(CPDL.INode self)
        {
            return ((CPDL.IBoolField)self.GetField("/root/ER/ErgoModel/radioHasDisplay")).Value;
        }

        /// <summary>
        /// SoloValidBacklightTimer
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool SoloValidBacklightTimer(CPDL.INode self)
        {
            // backlightEn follows the timer: off when it is TOff and on otherwise. When the timer
            // is turned off, TBacklightBtn is cleared from ergoBtn9, or from ergoBtn2 only if
            // ergoBtn9 does not hold it. SoloChoicesBtn also stops offering that function while
            // the timer is Off.
            if (self.IsSelfValidating)
            {
                CPDL.IBoolField backlightEn = self.GetField("/root/DY/DynamicSetting/backlightEn") as CPDL.IBoolField;
                if ((self as CPDL.IListField).StrValue == "TOff")
                {
                    CPDL.IListField ergoBtn9 = self.GetField("/root/DY/DynamicSetting/ergoBtn9") as CPDL.IListField;
                    CPDL.IListField ergoBtn2 = self.GetField("/root/DY/DynamicSetting/ergoBtn2") as CPDL.IListField;
                    if (ergoBtn9.StrValue  == "TBacklightBtn")
                    {
                        ergoBtn9.SelChoice = "TNoBtn";
                    }
                    else if (ergoBtn2.StrValue == "TBacklightBtn")
                    {
                        ergoBtn2.SelChoice = "TNoBtn";
                    }
                    backlightEn.Value = false;
                }
                else
                {
                    backlightEn.Value = true;
                }
            }
            return self.ValidateConsInternal(self);
        }

        public static bool SoloApplicableCodeplugResetDelay(CPDL.INode self)
        {
            return ((CPDL.IBoolField)self.GetField("/root/DY/DynamicSetting/codeplugResetEn")).Value;
        }

        public static bool SoloVisibleTxToT(CPDL.INode self)
        {
            return ((CPDL.IBoolField)self.GetField("/root/ER/ErgoModel/timeOutTimerEnable")).Value;
        }

        #region Event code
        /// <summary>
        /// SoloApplicableEventCodeFilter
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool SoloApplicableEventCodeFilter(CPDL.INode self)
        {
            // The event code filter applies only while all four event-type switches are off. This
            // is the same condition under which SoloValidEventCodeFilterEn sets EventCodeFilterEn.
            if (((CPDL.IBoolField)self.GetField("/root/CH/wrxEventCodes/StatementEn")).Value
                  || ((CPDL.IBoolField)self.GetField("/root/CH/wrxEventCodes/EmergencyEn")).Value
                  || ((CPDL.IBoolField)self.GetField("/root/CH/wrxEventCodes/WatchEn")).Value
                  || ((CPDL.IBoolField)self.GetField("/root/CH/wrxEventCodes/WarningEn")).Value)
            {
                return false;
            }
            return true;
        }
        #endregion
   }
}
