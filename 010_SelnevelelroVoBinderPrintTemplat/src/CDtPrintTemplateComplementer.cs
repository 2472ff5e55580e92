/*
 * Brings print templates saved in older formats up to the current settings layout. Complement is
 * the entry point: it fills in a missing icon set by byte-comparing the template's icon with icon
 * files listed in an XML file. It then rebuilds the base and different print settings in a way
 * chosen by the template's version, and raises versions below 1.7 to 1.7. GetBasePrintSettings and
 * GetDifferentPrintSettings walk the document attribute list, send a few attributes through
 * private helpers, and take the rest from the input or from default settings read from an XML
 * file. Static fields hold the version map, the default settings and the icon list, which is
 * loaded lazily under a lock and shared by every call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows.Media.Imaging;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.PrintTemplate
{
    using Convert = System.Convert;
    /// <summary>
    /// Holds only static members, so the default settings, the version map and the icon list are
    /// loaded once per process and shared by all callers.
    /// </summary>
    internal static class CDtPrintTemplateComplementer
    {
        /// <summary>
        /// Updates the template in place: the icon set first, then the print settings for its
        /// version range, then the stored version number. The ref parameter lets the caller see
        /// every change, and the finally block logs the template whether or not a step throws.
        /// </summary>
        internal static void Complement(ref CDtPrintTemplate io_template)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", io_template);

                // Joins the two version parts into one comparable number, e.g. Version 1 and
                // MinorVersion 2 give 1 + 2 / 10.0 = 1.2.
                double templateVersion = io_template.Version + Convert.ToDouble(io_template.MinorVersion) / 10.0;
                // The target version built the same way: 1 + 7 / 10.0 = 1.7, the value written
                // back at the end for any older template.
                double printSettingsChangedVersion = 1 + Convert.ToDouble(7u) / 10.0;

                // Only templates without an icon set are matched; the plain Icon is then replaced
                // with the 32-pixel image of the matched set, so Icon and IconSet stay consistent.
                if (io_template.IconSet == null)
                {
                    CDtPrintTemplateIconSet complementedIconSet = complementIcon(io_template.Icon);
                    io_template.IconSet = complementedIconSet;
                    io_template.Icon = complementedIconSet.Icon32.Image;
                }

                // Templates at 1.1 or below hold their settings only in the compatible form, so
                // full base and different settings and a new settings string are rebuilt from it.
                if (templateVersion <= 1.1)
                {
                    // Maps the template version to the settings file version that the print
                    // settings complementer expects, e.g. template 1.1 gives 5.1 from the version
                    // table.
                    CDtVersion fileVersion = getIwbFileVersion(io_template.Version, io_template.MinorVersion);
                    // Fills in attributes that the old settings lack, using the shared defaults
                    // and the mapped file version, before anything is split into base and
                    // different values.
                    CDtPrintSettings completedPrintSettings = CDtPrintSettingsComplementer.Complement(new CDtPrintSettings(io_template.CompatiblePrintSettings), s_defaultPrintSettings, fileVersion.MajorVersion, fileVersion.MinorVersion);
                    // Both splits below take the same keyed list, so the base and different
                    // settings come from one completed source.
                    SortedList<int, object> printSettings = convertPrintSettingsToSortedList(completedPrintSettings);
                    io_template.BasePrintSettings = GetBasePrintSettings(printSettings);
                    io_template.DifferentPrintSettings = GetDifferentPrintSettings(printSettings);
                    // Collects the texts from the old settings string that are carried over into
                    // the new one, keyed by template attribute.
                    Dictionary<DtTemplateAttribute, string> templateReplaceList = new Dictionary<DtTemplateAttribute, string>();
                    IList<CDtSettingString> currentSettingStrings = io_template.CompatibleSettingsString;
                    // Index 0 of the old setting strings always supplies the paper size text.
                    templateReplaceList.Add(DtTemplateAttribute.PaperSize, currentSettingStrings[0].Value);
                    // Which slots hold the hole punch and paper source texts depends on print
                    // style and paper size, so the index is chosen from the completed settings.
                    if ((DtPrintStyle)completedPrintSettings.GetValue(DtAttribute.PrintStyle) != DtPrintStyle.Booklet)
                    {
                        // A non-zero PaperSize value takes the texts from slots 9 and 10.
                        if ((int)completedPrintSettings.GetValue(DtAttribute.PaperSize) != 0)
                        {
                            templateReplaceList.Add(DtTemplateAttribute.HolePunch, currentSettingStrings[9].Value);
                            templateReplaceList.Add(DtTemplateAttribute.PaperSource, currentSettingStrings[10].Value);
                        }
                        else
                        {
                            // A PaperSize of 0 takes the texts from slots 7 and 8.
                            templateReplaceList.Add(DtTemplateAttribute.HolePunch, currentSettingStrings[7].Value);
                            templateReplaceList.Add(DtTemplateAttribute.PaperSource, currentSettingStrings[8].Value);
                        }
                    }
                    else
                    {
                        // Booklet style adds no hole punch entry and takes the paper source text
                        // from slot 9.
                        templateReplaceList.Add(DtTemplateAttribute.PaperSource, currentSettingStrings[9].Value);
                    }
                    // Rebuilds the localized settings string from the completed settings, with the
                    // carried-over texts replacing the generated ones for those attributes.
                    io_template.SettingsString = CDtLocalizer.GetSettingStrings(completedPrintSettings, templateReplaceList, false, false);
                }
                else if (templateVersion == 1.2)
                {
                    // For templates at exactly 1.2 the base settings are rebuilt first, and the
                    // different settings are then taken from that rebuilt list, not from the
                    // stored one, so this order must stay.
                    io_template.BasePrintSettings = GetBasePrintSettings(io_template.BasePrintSettings);
                    io_template.DifferentPrintSettings = GetDifferentPrintSettings(io_template.BasePrintSettings);
                }
                else
                {
                    // Newer templates keep their stored different settings; only the base settings
                    // are run through the normalizing rules again.
                    io_template.BasePrintSettings = GetBasePrintSettings(io_template.BasePrintSettings);
                }

                // Versions below 1.7, e.g. 1.2, are stamped as 1.7 so that a saved template is
                // recognized as already complemented; 1.7 and above keep their numbers.
                if (templateVersion < printSettingsChangedVersion)
                {
                    io_template.Version = 1u;
                    io_template.MinorVersion = 7u;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", io_template);
            }
            return;
        }

        /// <summary>
        /// Builds a settings list restricted to the attribute set that GetUsableIDList returns for
        /// these version arguments. Values that list cannot hold are replaced: mixed paper, most
        /// staple positions, out-of-range tab formats and some layout orders. The explicit cases
        /// index the input directly, so their keys must be present or SortedList throws
        /// KeyNotFoundException.
        /// </summary>
        internal static SortedList<int, object> GetCompatiblePrintSettings(SortedList<int, object> i_printSettings)
        {
            SortedList<int, object> compatiblePrintSettings = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_printSettings);

                compatiblePrintSettings = new SortedList<int, object>();
                // The two numbers narrow the usable attribute list passed to GetUsableIDList;
                // every ID in it receives exactly one entry below.
                ReadOnlyCollection<DtAttribute> attributeList = CDtAttributeInformation.GetUsableIDList(
                    DtAttributeTarget.Document,
                    5u,
                    2u
                );
                foreach (DtAttribute id in attributeList)
                {
                    int ID = (int)id;
                    object value = null;

                    // FitPrintableArea is always taken from the defaults and never from the input.
                    if (id == DtAttribute.FitPrintableArea)
                    {
                        value = s_defaultPrintSettings.GetValue(id);
                    }
                    else if (id == DtAttribute.PaperSize)
                    {
                        // A mixed paper size is reduced to its small-paper component, so the
                        // result holds a single fixed size.
                        if (CDtMixedPaperInformation.IsMixedPaper((int)i_printSettings[ID]))
                        {
                            value = CDtMixedPaperInformation.GetFixedPaperSizeID((int)i_printSettings[ID], DtComponentMixedPaper.SmallPaper);
                        }
                        else
                        {
                            value = i_printSettings[ID];
                        }
                    }
                    else if (id == DtAttribute.Staple)
                    {
                        // Only Off and TopLeft are kept; any other staple position, e.g. a saddle
                        // stitch, becomes Off.
                        if ((DtStaple)i_printSettings[ID] != DtStaple.Off &&
                            (DtStaple)i_printSettings[ID] != DtStaple.TopLeft)
                        {
                            value = DtStaple.Off;
                        }
                        else
                        {
                            value = i_printSettings[ID];
                        }
                    }
                    else if (id == DtAttribute.TabPaperFormat)
                    {
                        // Unknown takes the default tab format, a numeric value above 8 falls back
                        // to A4TabNone, and values 0 to 8 are kept.
                        if ((DtTabPaperFormat)i_printSettings[ID] == DtTabPaperFormat.Unknown)
                        {
                            value = s_defaultPrintSettings.GetValue(id);
                        }
                        else if ((int)i_printSettings[ID] > 8)
                        {
                            value = DtTabPaperFormat.A4TabNone;
                        }
                        else
                        {
                            value = i_printSettings[ID];
                        }
                    }
                    else if (id == DtAttribute.ColorMode)
                    {
                        // Both branches leave the input's ColorMode value in the result.
                        if ((DtColorMode)i_printSettings[ID] == DtColorMode.Auto)
                        {
                            value = DtColorMode.Auto;
                        }
                        else
                        {
                            value = i_printSettings[ID];
                        }
                    }
                    else if (id == DtAttribute.PageLayoutOrder)
                    {
                        // Same mapping as getBasePrintSettingsOfPapgeLayoutOrder; a None order
                        // also needs a PageLayout entry in the input.
                        switch ((DtPageLayoutOrder)i_printSettings[ID])
                        {
                            case DtPageLayoutOrder.None:
                                DtPageLayout layout = (DtPageLayout)i_printSettings[(int)DtAttribute.PageLayout];
                                // Print style of Booklet is 1-up or 2-up.
                                if (layout == DtPageLayout.TwoUp)
                                {
                                    value = DtPageLayoutOrder.Booklet;
                                }
                                else
                                {
                                    value = DtPageLayoutOrder.AcrossFromUpperLeft;
                                }
                                break;

                            case DtPageLayoutOrder.LeftFromLowerRight:
                            case DtPageLayoutOrder.UpperFromLowerRight:
                            case DtPageLayoutOrder.DownFromUpperRight:
                                // Layout order of Booklet is TopLeft.
                                value = DtPageLayoutOrder.AcrossFromUpperLeft;
                                break;

                            default:
                                value = i_printSettings[ID];
                                break;
                        }
                    }
                    else if (i_printSettings.ContainsKey(ID))
                    {
                        // Attributes without a special rule are copied when present, so the result
                        // covers the full usable list even for sparse input.
                        value = i_printSettings[ID];
                    }
                    else
                    {
                        // Missing attributes take the shared default value.
                        value = s_defaultPrintSettings.GetValue(id);
                    }

                    // Add throws on a duplicate key, so each ID may appear only once in the
                    // attribute list.
                    compatiblePrintSettings.Add(ID, value);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", compatiblePrintSettings);
            }

            return compatiblePrintSettings;
        }

        /// <summary>
        /// Produces the normalized base settings for every usable document attribute: some
        /// attributes go through helpers, a few output options are forced off by booklet or staple
        /// conditions, and the rest are copied or defaulted. The result is a new list, but helper
        /// rules can change objects the input refers to, such as the stamp manager.
        /// </summary>
        internal static SortedList<int, object> GetBasePrintSettings(SortedList<int, object> i_printSettings)
        {
            SortedList<int, object> basePrintSettings = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_printSettings);

                basePrintSettings = new SortedList<int, object>();
                // Called without version arguments, so the full current attribute list is used,
                // not the narrowed one of GetCompatiblePrintSettings.
                ReadOnlyCollection<DtAttribute> attributeList = CDtAttributeInformation.GetUsableIDList(DtAttributeTarget.Document);
                foreach (DtAttribute id in attributeList)
                {
                    int ID = (int)id;
                    object value = null;

                    if (id == DtAttribute.ColorMode)
                    {
                        value = getBasePrintSettingsOfColor(i_printSettings);
                    }
                    else if (id == DtAttribute.PageLayoutOrder)
                    {
                        value = getBasePrintSettingsOfPapgeLayoutOrder(i_printSettings);
                    }
                    else if (id == DtAttribute.Staple)
                    {
                        value = getBasePrintSettingsOfStaple(i_printSettings);
                    }
                    else if (id == DtAttribute.Stamp)
                    {
                        value = getBasePrintSettingsOfStamp(i_printSettings);
                    }
                    else if (id == DtAttribute.StampSetting)
                    {
                        value = getBasePrintSettingsOfStampSettings(i_printSettings);
                    }
                    else if (id == DtAttribute.TabPaperFormat)
                    {
                        value = getBasePrintSettingsOfTabPaperFormat(i_printSettings);
                    }
                    else if (id.Equals(DtAttribute.OutputOffset) && 
                        (DtPrintStyle)(i_printSettings[(int)DtAttribute.PrintStyle]) == DtPrintStyle.Booklet &&
                        (uint)(int)(DtBookletType)i_printSettings[(int)DtAttribute.BookletType] != 0)
                    {
                        // Booklet printing with a non-zero BookletType forces output offset off;
                        // this condition reads PrintStyle and BookletType, so both must be in the
                        // input.
                        value = DtOutputOffset.False;
                    }
                    else if (id.Equals(DtAttribute.OutputOffset) && 
                        (DtPrintStyle)(i_printSettings[(int)DtAttribute.PrintStyle]) != DtPrintStyle.Booklet &&
                        (DtStaple)i_printSettings[(int)DtAttribute.Staple] != DtStaple.Off)
                    {
                        // Outside booklet style, any staple setting other than Off also forces
                        // output offset off.
                        value = DtOutputOffset.False;
                    }
                    else if (id.Equals(DtAttribute.OutputMethod) && 
                        (DtStaple)i_printSettings[(int)DtAttribute.Staple] == DtStaple.SaddleStitch)
                    {
                        // Saddle stitch stapling forces the output method off whatever the input
                        // value.
                        value = DtOutputMethod.Off;
                    }
                    else if (id.Equals(DtAttribute.ManuscriptArrange))
                    {
                        value = getBasePrintSettingsOfManuscriptArrange(i_printSettings);
                    }
                    else if (id.Equals(DtAttribute.ScaleAccordingPrintArea))
                    {
                        // This helper also adds the FitPrintableArea entry to basePrintSettings
                        // itself. An entry for the same key added later by this loop would make
                        // SortedList.Add throw.
                        value = getBasePrintSettingsOfScaleAccordingPrintArea(i_printSettings, basePrintSettings);
                    }
                    else if (id.Equals(DtAttribute.MarginArea))
                    {
                        value = getBasePrintSettingsOfMarginArea(i_printSettings);
                    }
                    else if (i_printSettings.ContainsKey(ID))
                    {
                        value = i_printSettings[ID];
                    }
                    else
                    {
                        value = s_defaultPrintSettings.GetValue(id);
                    }

                    // Each ID is added once, in list order; SortedList keeps the entries ordered
                    // by key.
                    basePrintSettings.Add(ID, value);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", basePrintSettings);
            }

            return basePrintSettings;
        }

        /// <summary>
        /// Keeps the raw input values of the four attributes that GetBasePrintSettings rewrites
        /// through its helpers: ColorMode, PageLayoutOrder, Staple and TabPaperFormat. Nothing else
        /// goes into the result, and an attribute is added only if the usable list contains it.
        /// </summary>
        internal static SortedList<int, object> GetDifferentPrintSettings(SortedList<int, object> i_printSettings)
        {
            SortedList<int, object> differentPrintSettings = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_printSettings);

                differentPrintSettings = new SortedList<int, object>();
                ReadOnlyCollection<DtAttribute> attributeList = CDtAttributeInformation.GetUsableIDList(DtAttributeTarget.Document);
                foreach (DtAttribute id in attributeList)
                {
                    int ID = (int)id;
                    object value = null;
                    // Marks the attributes whose original value is kept; all others are skipped
                    // rather than defaulted.
                    bool isMakeOriginalValue = false;

                    if (id == DtAttribute.ColorMode)
                    {
                        value = ((DtColorMode)i_printSettings[ID]);
                        isMakeOriginalValue = true;
                    }
                    else if (id == DtAttribute.PageLayoutOrder)
                    {
                        value = ((DtPageLayoutOrder)i_printSettings[ID]);
                        isMakeOriginalValue = true;
                    }
                    else if (id == DtAttribute.Staple)
                    {
                        value = ((DtStaple)i_printSettings[ID]);
                        isMakeOriginalValue = true;
                    }
                    else if (id == DtAttribute.TabPaperFormat)
                    {
                        value = ((DtTabPaperFormat)i_printSettings[ID]);
                        isMakeOriginalValue = true;
                    }

                    // The casts above also fail if a stored value is not of the expected enum
                    // type, so the input must hold these four keys with enum values.
                    if (isMakeOriginalValue)
                    {
                        differentPrintSettings.Add(ID, value);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", differentPrintSettings);
            }

            return differentPrintSettings;
        }

        /// <summary>
        /// Turns the settings object into a list keyed by the integer value of each attribute, the
        /// form that GetBasePrintSettings and GetDifferentPrintSettings read.
        /// </summary>
        private static SortedList<int, object> convertPrintSettingsToSortedList(CDtPrintSettings i_printSettings)
        {
            SortedList<int, object> printSettings = null;

            try
            {
                IList<DtAttribute> dtAttributes = i_printSettings.GetAttributeList();
                printSettings = new SortedList<int, object>();
                foreach (DtAttribute id in dtAttributes)
                {
                    printSettings.Add((int)id, i_printSettings.GetValue(id));
                }
            }
            finally
            {
            }

            return printSettings;
        }

        /// <summary>
        /// Looks up the template version in the version table and returns a new copy of the first
        /// matching file version, or null when no entry matches, e.g. template 1.3 gives 5.5.
        /// </summary>
        private static CDtVersion getIwbFileVersion(uint i_iwbtMajorVersion, uint i_iwbtMinorVersion)
        {
            CDtVersion fileVersion = null;
            IEnumerable<CDtVersion> iwbVersions = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_iwbtMajorVersion, i_iwbtMinorVersion);

                // The query is deferred, so Count and the loop below each run it against the
                // static table.
                iwbVersions =
                    from fileVersionList in s_fileVersionList
                    where fileVersionList.IwbtVersion.MajorVersion == i_iwbtMajorVersion && fileVersionList.IwbtVersion.MinorVersion == i_iwbtMinorVersion
                    select fileVersionList.IwbVersion;

                if (iwbVersions.Count() > 0)
                {
                    // Only the first match is used; the loop breaks right after copying it.
                    foreach (CDtVersion iwbMinVersion in iwbVersions)
                    {
                        fileVersion = new CDtVersion(iwbMinVersion.MajorVersion, iwbMinVersion.MinorVersion);
                        break;
                    }
                }
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", fileVersion);
            }

            return fileVersion;
        }

        /// <summary>
        /// Builds the fixed table that pairs each template version, 1.0 to 1.7, with a file
        /// version; it runs once from the static field initializer.
        /// </summary>
        private static ReadOnlyCollection<CDtFileVersion> createFileVersionList()
        {
            ReadOnlyCollection<CDtFileVersion> readOnlyFileVersionList = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

                List<CDtFileVersion> fileVersionList = new List<CDtFileVersion>();

                // The first argument is the template version and the second the file version. The
                // file versions are not consecutive, e.g. 1.2 maps to 5.3.
                fileVersionList.Add(new CDtFileVersion(new CDtVersion(1, 0), new CDtVersion(5, 0)));
                fileVersionList.Add(new CDtFileVersion(new CDtVersion(1, 1), new CDtVersion(5, 1)));
                fileVersionList.Add(new CDtFileVersion(new CDtVersion(1, 2), new CDtVersion(5, 3)));
                fileVersionList.Add(new CDtFileVersion(new CDtVersion(1, 3), new CDtVersion(5, 5)));
                fileVersionList.Add(new CDtFileVersion(new CDtVersion(1, 4), new CDtVersion(5, 6)));
                fileVersionList.Add(new CDtFileVersion(new CDtVersion(1, 5), new CDtVersion(5, 7)));
                fileVersionList.Add(new CDtFileVersion(new CDtVersion(1, 6), new CDtVersion(5, 8)));
                fileVersionList.Add(new CDtFileVersion(new CDtVersion(1, 7), new CDtVersion(5, 9)));

                // Generate ReadOnly client version list.
                readOnlyFileVersionList = new ReadOnlyCollection<CDtFileVersion>(fileVersionList);
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", readOnlyFileVersionList);
            }

            return readOnlyFileVersionList;
        }

        /// <summary>
        /// Finds the icon set for a template icon in three steps: match against the listed old icon
        /// files, then against the listed new icon files, and otherwise take the first user icon
        /// set. A match in either pass returns the icon set whose ID is given in that entry.
        /// </summary>
        private static CDtPrintTemplateIconSet complementIcon(BitmapImage i_icon)
        {
            CDtPrintTemplateIconSet complementedIconSet = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_icon);

                // The lock makes sure only one caller reads the XML file; after that the shared
                // list is only iterated.
                lock (s_lockObject)
                {
                    if (s_iconComplementList == null)
                    {
                        readIconComplementList();
                    }
                }

                // The old icon files are checked first, so a template storing a legacy icon is
                // moved to the set listed for it.
                foreach (CDtIconComplementData iconComplementData in s_iconComplementList)
                {
                    complementedIconSet = complementIconSet(i_icon, iconComplementData.OldIconFilePath, iconComplementData.NewIconID);
                    if (complementedIconSet != null)
                    {
                        break; // RETURN (found icon set to complement)
                    }
                }

                // If no old icon matched, the icon may already be a current one, so the new icon
                // files are tried with the same IDs.
                if (complementedIconSet == null)
                {
                    foreach (CDtIconComplementData iconComplementData in s_iconComplementList)
                    {
                        complementedIconSet = complementIconSet(i_icon, iconComplementData.NewIconFilePath, iconComplementData.NewIconID);
                        if (complementedIconSet != null)
                        {
                            break; // RETURN (found icon set to complement)
                        }
                    }
                }

                if (complementedIconSet == null)
                {
                    // With no byte match, the first user icon set is the fallback, so UserIconSets
                    // must contain at least one set.
                    complementedIconSet = CDtPrintTemplateManager.UserIconSets[0]; // RETURN (default icon set)
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", complementedIconSet);
            }
            return complementedIconSet;
        }

        /// <summary>
        /// Returns the user icon set with the given ID when the icon file has exactly the same
        /// bytes as the target icon's source stream, and null otherwise. Opening the file throws if
        /// it is missing. The target stream is left positioned at its end.
        /// </summary>
        private static CDtPrintTemplateIconSet complementIconSet(BitmapImage i_targetIcon, string i_complementIcon, string i_iconId)
        {
            CDtPrintTemplateIconSet complementedIconSet = null;

            using (System.IO.FileStream fileStream = new System.IO.FileStream(i_complementIcon, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                bool isSameSize = false;
                // Different lengths can never match, so the byte loop runs only for equal lengths.
                if (fileStream.Length == i_targetIcon.StreamSource.Length)
                {
                    int oldValue = 0;
                    int newValue = 0;
                    // The target stream may already have been read, so it is rewound before
                    // comparing.
                    i_targetIcon.StreamSource.Position = 0;
                    // Reads both streams byte by byte until they differ or the target ends (-1).
                    // Since lengths are equal, both return -1 together on a full match.
                    while (oldValue == newValue && oldValue != -1)
                    {
                        oldValue = i_targetIcon.StreamSource.ReadByte();
                        newValue = fileStream.ReadByte();
                    }
                    // Equal final values mean the loop reached the end without a difference, i.e.
                    // the contents are identical.
                    if (oldValue == newValue)
                    {
                        isSameSize = true;
                    }
                }

                if (isSameSize)
                {
                    // The first icon set with a matching ID wins; no match leaves the result null,
                    // and the caller moves on to the next entry.
                    foreach (CDtPrintTemplateIconSet iconSet in CDtPrintTemplateManager.UserIconSets)
                    {
                        if (iconSet.ID == i_iconId)
                        {
                            complementedIconSet = iconSet;
                            break;
                        }
                    }
                }
            }

            return complementedIconSet;
        }

        /// <summary>
        /// Loads icon mapping entries from PrintTemplateIconComplementList.xml in the neutral
        /// PrintTemplate common data folder. Each child of the ComplementList node must have
        /// OldIcon, NewIcon and NewIconID, and both icon files must exist, or the entry is skipped.
        /// </summary>
        private static void readIconComplementList()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

                // The list is assigned before the file is read, so a failed load leaves an empty
                // list in place and later calls do not read the file again.
                s_iconComplementList = new List<CDtIconComplementData>();

                // Adds a trailing backslash so relative file names from the XML can be joined to
                // the folder by plain concatenation.
                string commonAppPath = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}\\",
                    CIwAppEnvironment.GetCommonAppDataPath("PrintTemplate", LocaleType.Neutral));

                System.Xml.XmlDocument iconComplementList = new System.Xml.XmlDocument();
                iconComplementList.Load(commonAppPath + "PrintTemplateIconComplementList.xml");
                if (iconComplementList != null)
                {
                    System.Xml.XmlNode data = iconComplementList.SelectSingleNode("ComplementList");
                    if (data != null)
                    {
                        foreach (System.Xml.XmlNode iconNode in data.ChildNodes)
                        {
                            System.Xml.XmlNode oldIconFilePath = iconNode.SelectSingleNode("OldIcon");
                            System.Xml.XmlNode newIconFilePath = iconNode.SelectSingleNode("NewIcon");
                            System.Xml.XmlNode newIconId = iconNode.SelectSingleNode("NewIconID");

                            // Entries missing any of the three elements are skipped silently
                            // instead of failing the whole list.
                            if (oldIconFilePath == null || newIconFilePath == null || newIconId == null)
                            {
                                continue;
                            }

                            // Both icon files are checked here so that complementIconSet, which
                            // opens them later, only gets paths that existed at load time.
                            if (!System.IO.File.Exists(commonAppPath + oldIconFilePath.InnerText))
                            {
                                continue;
                            }
                            if (!System.IO.File.Exists(commonAppPath + newIconFilePath.InnerText))
                            {
                                continue;
                            }

                            CDtIconComplementData iconComplementData = new CDtIconComplementData();
                            // Full paths are stored, so callers need no knowledge of the data
                            // folder.
                            iconComplementData.OldIconFilePath = commonAppPath + oldIconFilePath.InnerText;
                            iconComplementData.NewIconFilePath = commonAppPath + newIconFilePath.InnerText;
                            iconComplementData.NewIconID = newIconId.InnerText;
                            s_iconComplementList.Add(iconComplementData);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Reads DefaultPrintSettings.xml from the neutral BinderLib common data folder. It runs in
        /// the static initializer, so a failure here surfaces as a TypeInitializationException on
        /// first use of the class.
        /// </summary>
        private static CDtPrintSettings readDeafultPrintSettings()
        {
            string filePath = CIwAppEnvironment.GetCommonAppDataPath("BinderLib", LocaleType.Neutral) + "\\DefaultPrintSettings.xml";

            return CDtPrintSettingsConverter.FromXmlFile(filePath);
        }

        private static object getBasePrintSettingsOfStamp(SortedList<int, object> i_printSettings)
        {
            // Change value between applied stamping one by one and not.
            object value = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_printSettings);

                value = i_printSettings[(int)DtAttribute.Stamp];
                // A set stamp flag stays true only if the stamp manager holds at least one stamp
                // in the Valid state; a null manager keeps the flag as is.
                if ((bool)value)
                {
                    CDtStampManager stampManager = (CDtStampManager)i_printSettings[(int)DtAttribute.StampSetting];
                    if (stampManager != null)
                    {
                        // For example, a manager whose stamps are all Invalid turns a true flag
                        // into false.
                        bool isCheckedData = stampManager.StampList.Any(element => element.State == DtStampState.Valid);
                        if (!isCheckedData)
                        {
                            value = false;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", value);
            }

            return value;
        }

        /// <summary>
        /// Returns the stamp manager from the input. When stamping is off, every stamp is marked
        /// Invalid first, and this changes the same manager object that the input refers to.
        /// </summary>
        private static object getBasePrintSettingsOfStampSettings(SortedList<int, object> i_printSettings)
        {
            object value = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_printSettings);

                value = i_printSettings[(int)DtAttribute.StampSetting];
                // The Stamp entry must be present and boolean, since it is unboxed directly.
                if (!(bool)i_printSettings[(int)DtAttribute.Stamp])
                {
                    CDtStampManager stampManager = (CDtStampManager)value;
                    if (stampManager != null)
                    {
                        foreach (CDtStampData stamp in stampManager.StampList)
                        {
                            stampManager.SetStampState(stamp.Id, DtStampState.Invalid);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", value);
            }

            return value;
        }

        /// <summary>
        /// Returns the input's ColorMode value; Auto is returned as Auto, and every other mode is
        /// passed through.
        /// </summary>
        private static object getBasePrintSettingsOfColor(SortedList<int, object> i_printSettings)
        {
            string strMethodName = "CDtPrintTemplateComplementer.getBasePrintSettingsOfColor";
            object value = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(strMethodName, "Argument1 = {0}", i_printSettings);

                if ((DtColorMode)i_printSettings[(int)DtAttribute.ColorMode] == DtColorMode.Auto)
                {
                    value = DtColorMode.Auto;
                }
                else
                {
                    value = i_printSettings[(int)DtAttribute.ColorMode];
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(strMethodName, "Return = {0}", value);
            }

            return value;
        }

        /// <summary>
        /// Maps layout orders: None becomes Booklet for two-up layouts and AcrossFromUpperLeft
        /// otherwise; the three orders that start on the right become AcrossFromUpperLeft; all
        /// others are kept. A None order requires a PageLayout entry in the input.
        /// </summary>
        private static object getBasePrintSettingsOfPapgeLayoutOrder(SortedList<int, object> i_printSettings)
        {
            string strMethodName = "CDtPrintTemplateComplementer.getBasePrintSettingsOfPapgeLayoutOrder";
            object value = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(strMethodName, "Argument1 = {0}", i_printSettings);

                switch ((DtPageLayoutOrder)i_printSettings[(int)DtAttribute.PageLayoutOrder])
                {
                    case DtPageLayoutOrder.None:
                        DtPageLayout layout = (DtPageLayout)i_printSettings[(int)DtAttribute.PageLayout];
                        // Print style of Booklet is 1-up or 2-up.
                        if (layout == DtPageLayout.TwoUp)
                        {
                            value = DtPageLayoutOrder.Booklet;
                        }
                        else
                        {
                            value = DtPageLayoutOrder.AcrossFromUpperLeft;
                        }
                        break;

                    case DtPageLayoutOrder.LeftFromLowerRight:
                    case DtPageLayoutOrder.UpperFromLowerRight:
                    case DtPageLayoutOrder.DownFromUpperRight:
                        // Layout order of Booklet is TopLeft.
                        value = DtPageLayoutOrder.AcrossFromUpperLeft;
                        break;

                    default:
                        value = i_printSettings[(int)DtAttribute.PageLayoutOrder];
                        break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(strMethodName, "Return = {0}", value);
            }
            return value;
        }

        /// <summary>
        /// The two saddle stitch variants SaddleStitchStaple55 and SaddleStitchStaple65 become Off;
        /// every other staple value is returned unchanged.
        /// </summary>
        private static object getBasePrintSettingsOfStaple(SortedList<int, object> i_printSettings)
        {
            string strMethodName = "CDtPrintTemplateComplementer.getBasePrintSettingsOfStaple";
            object value = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(strMethodName, "Argument1 = {0}", i_printSettings);

                switch ((DtStaple)i_printSettings[(int)DtAttribute.Staple])
                {
                    case DtStaple.SaddleStitchStaple55:
                    case DtStaple.SaddleStitchStaple65:
                        value = DtStaple.Off;
                        break;

                    default:
                        value = (DtStaple)i_printSettings[(int)DtAttribute.Staple];
                        break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(strMethodName, "Return = {0}", value);
            }

            return value;
        }

        /// <summary>
        /// An Unknown tab paper format is replaced by the default one; all others are kept.
        /// </summary>
        private static object getBasePrintSettingsOfTabPaperFormat(SortedList<int, object> i_printSettings)
        {
            string strMethodName = "CDtPrintTemplateComplementer.getBasePrintSettingsOfTabPaperFormat";
            object value = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(strMethodName, "Argument1 = {0}", i_printSettings);

                if ((DtTabPaperFormat)i_printSettings[(int)DtAttribute.TabPaperFormat] == DtTabPaperFormat.Unknown)
                {
                    value = (DtTabPaperFormat)s_defaultPrintSettings.GetValue(DtAttribute.TabPaperFormat);
                }
                else
                {
                    value = i_printSettings[(int)DtAttribute.TabPaperFormat];
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(strMethodName, "Return = {0}", value);
            }

            return value;
        }

        /// <summary>
        /// Derives the manuscript arrangement. A stored value is kept. Without one, a false
        /// FitPrintableArea gives AutoAdjustPageLayout and a true one gives the default value.
        /// </summary>
        private static object getBasePrintSettingsOfManuscriptArrange(SortedList<int, object> i_printSettings)
        {
            string strMethodName = "CDtPrintTemplateComplementer.getBasePrintSettingsOfManuscriptArrange";
            object value = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(strMethodName, "Argument1 = {0}", i_printSettings);

                // Only when the key is absent is FitPrintableArea read, and it must then be
                // present.
                if (!i_printSettings.ContainsKey((int)DtAttribute.ManuscriptArrange))
                {
                    if (!(bool)i_printSettings[(int)DtAttribute.FitPrintableArea])
                    {
                        value = DtManuscriptArrange.AutoAdjustPageLayout;
                    }
                }
                else
                {
                    value = (DtManuscriptArrange)i_printSettings[(int)DtAttribute.ManuscriptArrange];
                }

                // A null value here means the key was absent and FitPrintableArea was true, so the
                // default arrangement applies.
                if (value == null)
                {
                    value = (DtManuscriptArrange)s_defaultPrintSettings.GetValue(DtAttribute.ManuscriptArrange);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(strMethodName, "Return = {0}", value);
            }

            return value;
        }

        /// <summary>
        /// Returns the scale-to-print-area value and also adds FitPrintableArea to io_settings, so
        /// io_settings must not already contain that key or Add throws.
        /// </summary>
        private static object getBasePrintSettingsOfScaleAccordingPrintArea(SortedList<int, object> i_printSettings, SortedList<int, object> io_settings)
        {
            string strMethodName = "CDtPrintTemplateComplementer.getBasePrintSettingsOfScaleAccordingPrintArea";
            object value = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(strMethodName, "Argument1 = {0} : Argument2 = {1}", i_printSettings, io_settings);

                // With a stored scale value, FitPrintableArea is true only for FitPrintArea
                // combined with the DevicePrintableArea area type; every other combination gives
                // false.
                if (i_printSettings.ContainsKey((int)DtAttribute.ScaleAccordingPrintArea))
                {
                    value = i_printSettings[(int)DtAttribute.ScaleAccordingPrintArea];
                    if ((DtScaleAccordingPrintArea)value == DtScaleAccordingPrintArea.FitPrintArea)
                    {
                        DtPrintAreaType printAreaType = (DtPrintAreaType)i_printSettings[(int)DtAttribute.PrintAreaType];
                        bool fitToMedia = printAreaType == DtPrintAreaType.DevicePrintableArea ? true : false;
                        io_settings.Add((int)DtAttribute.FitPrintableArea, fitToMedia);
                    }
                    else
                    {
                        io_settings.Add((int)DtAttribute.FitPrintableArea, false);
                    }
                }
                else
                {
                    // Without a scale value, it is derived from the FitPrintableArea flag: true
                    // gives FitPrintArea, false gives OriginalSize, and the flag is copied
                    // unchanged.
                    bool fitPrintableArea = (bool)i_printSettings[(int)DtAttribute.FitPrintableArea];
                    if (fitPrintableArea)
                    {
                        value = DtScaleAccordingPrintArea.FitPrintArea;
                    }
                    else
                    {
                        value = DtScaleAccordingPrintArea.OriginalSize;
                    }
                    io_settings.Add((int)DtAttribute.FitPrintableArea, fitPrintableArea);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(strMethodName, "Return = {0} : Result1 = {1}", value, io_settings);
            }

            return value;
        }

        /// <summary>
        /// Returns the stored margin area, or the default margin area when none is stored. With the
        /// default, MoveToBindingPosition booklet adjustment sets the inside margin to 0.
        /// </summary>
        private static object getBasePrintSettingsOfMarginArea(SortedList<int, object> i_printSettings)
        {
            const string methodName = "CDtPrintTemplateComplementer.getBasePrintSettingsOfMarginArea";
            object value = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_printSettings);

                // The default branch changes the object returned by the default settings, so the
                // inside margin is set on that instance.
                if (!i_printSettings.ContainsKey((int)DtAttribute.MarginArea))
                {
                    CDtMarginArea marginArea = s_defaultPrintSettings.GetValue(DtAttribute.MarginArea) as CDtMarginArea;
                    object bookletManuscriptAdjustment;
                    // TryGetValue lets older settings without a booklet adjustment entry keep the
                    // default margins.
                    if (i_printSettings.TryGetValue((int)DtAttribute.BookletManuscriptAdjustment, out bookletManuscriptAdjustment))
                    {
                        if ((DtBookletManuscriptAdjustment)bookletManuscriptAdjustment == DtBookletManuscriptAdjustment.MoveToBindingPosition)
                        {
                            marginArea.InSideMargin = 0;
                        }
                    }
                    value = marginArea;
                }
                else
                {
                    // The "as" cast gives null if the stored value is not a CDtMarginArea.
                    value = i_printSettings[(int)DtAttribute.MarginArea] as CDtMarginArea;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName, "Return = {0}", value);
            }

            return value;
        }

        /// <summary>
        /// Pairs a template version with the file version used to complete its print settings; both
        /// are set only by the constructor.
        /// </summary>
        private class CDtFileVersion
        {
            private CDtVersion _iwbtVersion = null;
            public CDtVersion IwbtVersion
            {
                get
                {
                    return _iwbtVersion;
                }
            }

            private CDtVersion _iwbVersion;
            public CDtVersion IwbVersion
            {
                get
                {
                    return _iwbVersion;
                }
            }

            public CDtFileVersion(CDtVersion i_iwbtVersion, CDtVersion i_iwbVersion)
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_iwbtVersion, i_iwbVersion);

                    _iwbtVersion = i_iwbtVersion;
                    _iwbVersion = i_iwbVersion;
                }
                catch (Exception exeption)
                {
                    CDtDefines.LOGGER.LogErrorException(exeption);
                    throw;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}");
                }
            }
        }

        /// <summary>
        /// Immutable major and minor version pair, used both as table key and as lookup result.
        /// </summary>
        private class CDtVersion
        {
            private uint _majorVersion;
            public uint MajorVersion
            {
                get
                {
                    return _majorVersion;
                }
            }

            private uint _minorVersion;
            public uint MinorVersion
            {
                get
                {
                    return _minorVersion;
                }
            }

            public CDtVersion(uint i_majorVersion, uint i_minorVersion)
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_majorVersion, i_minorVersion);

                    _majorVersion = i_majorVersion;
                    _minorVersion = i_minorVersion;
                }
                catch (Exception exeption)
                {
                    CDtDefines.LOGGER.LogErrorException(exeption);
                    throw;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
                }
            }
        }

        /// <summary>
        /// One mapping entry from the icon list XML: full paths of the old and new icon files and
        /// the icon set ID that both map to.
        /// </summary>
        private class CDtIconComplementData
        {
            public string OldIconFilePath
            {
                get;
                set;
            }
            public string NewIconFilePath
            {
                get;
                set;
            }
            public string NewIconID
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Static initializers run in textual order, so the version table is built before the
        /// default settings are read.
        /// </summary>
        private static ReadOnlyCollection<CDtFileVersion> s_fileVersionList = createFileVersionList();
        /// <summary>
        /// Stays null until complementIcon first needs it; reading and assigning it happen under
        /// s_lockObject.
        /// </summary>
        private static List<CDtIconComplementData> s_iconComplementList = null;
        /// <summary>
        /// Shared by every helper as the source of default values, and read once when the class is
        /// initialized.
        /// </summary>
        private static CDtPrintSettings s_defaultPrintSettings = readDeafultPrintSettings();
        /// <summary>
        /// Guards only the lazy load of s_iconComplementList.
        /// </summary>
        private static object s_lockObject = new object();
    }
}
