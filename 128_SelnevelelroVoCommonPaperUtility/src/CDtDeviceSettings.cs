/*
 * Loads the device paper-size settings once per process into static read-only properties. The
 * static constructor calls read(), which resets every value to its default and picks the settings
 * file path from the common application data folder. If the file exists, read() streams its XML to
 * fill the filter flag, the selected paper size IDs and four thresholds. When
 * CDtDeviceSettingsUpgradeInfomation.UpgreadVersion is non-empty, the versioned folder is read
 * instead and the filter flag is also written to the upgrade temp file, so UpgreadVersion must be
 * set before any member of this class is first used. Errors are logged, not thrown, and leave the
 * selected size list empty.
 */
using System.Globalization;
using System.IO;
using Selnevel.iW.Common.Library.Data;
using System;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using System.Reflection;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.PaperUtility
{
    /// <summary>
    /// DeviceSetting management class.
    /// </summary>
    public static class CDtDeviceSettings
    {
        #region const
        ///<summary>Component ID.</summary>
        private const string COMMON_COMPONENT_ID = "Common";

        /// <summary>Settings file path.</summary>
        private const string SETTINGS_FILE = "DeviceSettings.xml";

        ///<summary>Tag name for xml file.</summary>
        private const string PAPER_SIZE_BELOW_VALUE_TAG_1ST = "PaperSizeBelowValue1st";

        ///<summary>Tag name for xml file.</summary>
        private const string PAPER_SIZE_ABOVE_VALUE_TAG_1ST = "PaperSizeAboveValue1st";

        ///<summary>Tag name for xml file.</summary>
        private const string PAPER_SIZE_BELOW_VALUE_TAG_2ND = "PaperSizeBelowValue2nd";

        ///<summary>Tag name for xml file.</summary>
        private const string PAPER_SIZE_ABOVE_VALUE_TAG_2ND = "PaperSizeAboveValue2nd";

        ///<summary>Tag name for xml file.</summary>
        private const string PAPER_SIZE_FILTER_TAG = "PaperSizeFilter";
        ///<summary>Attribute name for xml file.</summary>
        private const string PAPER_SIZE_FILTER_IS_ENABLE_ATTRIBUTE = "IsEnable";

        ///<summary>Tag name for xml file.</summary>
        private const string SELECT_PAPER_SIZE_TAG = "SelectPaperSize";

        ///<summary>Attribute name for xml file.</summary>
        private const string SELECT_PAPER_SIZE_ID_ATTRIBUTE = "ID";
        
        ///<summary>Stands for the default threshold value</summary>
        internal const int THRESHOLD_INVALID = -1;

        #endregion const

        #region property
        /// <summary>Is exist DeviceSetting file.</summary>
        static public bool IsExistFile { get; private set; }

        /// <summary>Is enable paper size filter. </summary>
        static public bool IsEnablePaperSizeFilter { get; private set; }

        
        /// <summary>Stands for below threshold of the 1th paper Size(default -1)</summary>
        internal static int PaperSizeBelowValue1st { get; private set; }
        
        /// <summary>Stands for above threshold of the 1th paper Size(default -1)</summary>
        internal static int PaperSizeAboveValue1st { get; private set; }
        /// <summary>Stands for below threshold of the 2th paper Size(default -1)</summary>
        internal static int PaperSizeBelowValue2nd { get; private set; }
        
        /// <summary>Stands for above threshold of the 2th paper Size(default -1)</summary>
        internal static int PaperSizeAboveValue2nd { get; private set; }

        /// <summary>Stands for the list of the selected paper size(initial value is blank)</summary>
        internal static IList<int> SelectPaperSizeList { get; private set; }

        #endregion property

        #region constructor

        /// <summary>
        /// static constructer. 
        /// </summary>
        static CDtDeviceSettings()
        {
            // The static constructor runs at most once per application domain, so the file is read
            // only on first use of the class. Later changes to the file or to UpgreadVersion are
            // not picked up.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                
                read();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion constructor

        #region method

        /// <summary>
        ///　Read the contents of the file.
        /// </summary>
        private static void read()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //Initialize property 
                PaperSizeBelowValue1st = THRESHOLD_INVALID;
                PaperSizeAboveValue1st = THRESHOLD_INVALID;
                PaperSizeBelowValue2nd = THRESHOLD_INVALID;
                PaperSizeAboveValue2nd = THRESHOLD_INVALID;
                // These defaults hold when the file is missing or lacks an element: every
                // threshold stays -1, the filter stays off and the list stays empty. IsExistFile
                // becomes true only once the file is found.
                IsEnablePaperSizeFilter = false;
                IsExistFile = false;
                SelectPaperSizeList = new List<int>();

                string path = string.Empty;
                string version = CDtDeviceSettingsUpgradeInfomation.UpgreadVersion;
                bool bUpgrade = false;

                // A null or empty UpgreadVersion, which is the value its static constructor sets,
                // selects the current folder. Any other value is passed as the version argument to
                // GetCommonAppDataPath and marks this as an upgrade read.
                if (string.IsNullOrEmpty(version) == true)
                {
                    path = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}",
                        CIwAppEnvironment.GetCommonAppDataPath(COMMON_COMPONENT_ID,LocaleType.Neutral), SETTINGS_FILE);
                }
                else
                {
                    bUpgrade = true;
                    path = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}",
                        CIwAppEnvironment.GetCommonAppDataPath(COMMON_COMPONENT_ID, LocaleType.Neutral, version), SETTINGS_FILE);
                }
                
                string targetElementName = string.Empty;
                // A missing file is not an error: read returns with the defaults and IsExistFile
                // false.
                if (File.Exists(path))
                {
                    //file exist
                    IsExistFile = true;
                    using (XmlTextReader reader = new XmlTextReader(path))
                    {
                        // Setting XmlResolver to null stops the reader from resolving external
                        // resources, such as DTDs, that the file references.
                        reader.XmlResolver = null;
                        while (reader.Read())
                        {
                            switch (reader.NodeType)
                            {
                                case XmlNodeType.Element:
                                    // The element name is remembered so that the text node that
                                    // follows, such as 123 in
                                    // <PaperSizeBelowValue1st>123</PaperSizeBelowValue1st>, is
                                    // matched to it. The name is not cleared at end tags, so any
                                    // text is matched to the most recently opened element.
                                    targetElementName = reader.Name;
                                    switch (targetElementName)
                                    {
                                        case PAPER_SIZE_FILTER_TAG:
                                            // The IsEnable attribute is parsed by
                                            // Convert.ToBoolean, which accepts True or False in
                                            // any letter case. A missing attribute or any other
                                            // text throws, and reading ends through the catch
                                            // below.
                                            IsEnablePaperSizeFilter = Convert.ToBoolean(reader[PAPER_SIZE_FILTER_IS_ENABLE_ATTRIBUTE].ToString(), CultureInfo.InvariantCulture);
                                            if (bUpgrade == true)
                                            {
                                                // During an upgrade read the flag is also written to
                                                // the temp file. That method rethrows its errors,
                                                // which then end this read as well.
                                                CDtDeviceSettingsUpgradeInfomation.SetIsEnablePaperFilter(IsEnablePaperSizeFilter);
                                            }
                                            break;
                                        case SELECT_PAPER_SIZE_TAG:
                                            // Each SelectPaperSize element adds one ID in document
                                            // order, and duplicates are kept. A missing or empty
                                            // ID attribute aborts the read.
                                            string id = reader.GetAttribute(SELECT_PAPER_SIZE_ID_ATTRIBUTE);
                                            if(string.IsNullOrEmpty(id) == false)
                                            {
                                                SelectPaperSizeList.Add(Convert.ToInt32(id, CultureInfo.InvariantCulture));
                                            }
                                            else
                                            {
                                                // The exception is caught below, so the partly
                                                // filled list is replaced by an empty one.
                                                throw new InvalidDataException("Paper size ID is invalid.");
                                            }

                                            break;
                                        default:
                                            break;
                                    }

                                    break;
                                case XmlNodeType.Text:
                                    switch (targetElementName)
                                    {
                                        case PAPER_SIZE_BELOW_VALUE_TAG_1ST:
                                            // The element text is parsed as an invariant-culture
                                            // Int32 and then passed through
                                            // CIwTypeConverter.Int32ToFixed, so the converted
                                            // value is stored rather than the raw number.
                                            // Non-numeric text throws into the catch.
                                            PaperSizeBelowValue1st = CIwTypeConverter.Int32ToFixed(Convert.ToInt32(reader.Value, CultureInfo.InvariantCulture));
                                            break;
                                        case PAPER_SIZE_ABOVE_VALUE_TAG_1ST:
                                            PaperSizeAboveValue1st = CIwTypeConverter.Int32ToFixed(Convert.ToInt32(reader.Value, CultureInfo.InvariantCulture));
                                            break;
                                        case PAPER_SIZE_BELOW_VALUE_TAG_2ND:
                                            PaperSizeBelowValue2nd = CIwTypeConverter.Int32ToFixed(Convert.ToInt32(reader.Value, CultureInfo.InvariantCulture));
                                            break;
                                        case PAPER_SIZE_ABOVE_VALUE_TAG_2ND:
                                            PaperSizeAboveValue2nd = CIwTypeConverter.Int32ToFixed(Convert.ToInt32(reader.Value, CultureInfo.InvariantCulture));
                                            break;
                                        default:
                                            break;
                                    }

                                    break;
                            }
                        }
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                // Runtime error if you read also the settings file of the next version in current version, and a crash is caused
                SelectPaperSizeList = new List<int>();
                // Only the list is reset here: the thresholds, the filter flag and IsExistFile
                // keep whatever values were set before the failure. The exception is logged rather
                // than rethrown, so the static constructor does not fail.
                CDtDefines.LOGGER.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion method
    }
}
