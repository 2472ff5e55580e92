/*
 * Reads a user's custom ordering of date patterns from an XML settings file in the local
 * application data folder. The constructor fixes the full file path once. ReadDatePatternKindOrder
 * loads the file again on every call, finds exactly one DatePatternCustomize element and exactly
 * one DatePatternCategoryOrder child under it, and builds one data object from the attributes of
 * each Item child. It returns null when the file or either element is missing. It returns an empty
 * list when the order element is present but has no items.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.IO;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.FileControl.Common;

namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// 日付設定ファイル入出力コントローラクラス
    /// </summary>
    [CLSCompliant(false)]
    public class CDtCustomDateSettingData : IDtCustomDateSettingData
    {
        // tag
        private const string DATE_PATTERN_ITEM = "Item";
        /// <summary>
        /// These are attribute names on each Item element. XML attribute names are case-sensitive,
        /// so an attribute written as "id" or "Pattern" is not found and its value is left unset.
        /// </summary>
        private const string DATE_PATTERN_ID = "ID";
        private const string DATE_PATTERN_CATEGORY = "CATEGORY";
        private const string DATE_PATTERN_PATTERN = "PATTERN";
        private const string DATE_PATTERN_CULTURE = "CULTURE";
        private const string DATE_PATTERN_CALENDARNAME = "CALENDARNAME";
        private const string DATE_PATTERN_CALENDARTYPE = "CALENDARTYPE";
        private const string DATE_PATTERN_AMDESIGNATOR = "AMDESIGNATOR";
        private const string DATE_PATTERN_PMDESIGNATOR = "PMDESIGNATOR";


        /// <summary>An file name of setting data.</summary>
        private const String s_settingDataFileName = "CustomDateSettings.xml";

        /// <summary>An file full path of setting data.</summary>
        private readonly String m_applicationDataFileFullPath;

        /// <summary>An tag name which targets both the date pattern and date-kind.</summary>
        private readonly string DATE_PATTERN_CUSTOMIZE = "DatePatternCustomize";

        /// <summary>An tag name which indicates both the date pattern and date-kind for selecting pattern.</summary>
        private readonly string DATE_PATTERN_CATEGORY_ORDER = "DatePatternCategoryOrder";

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtCustomDateSettingData()
        {
            // The folder is resolved only once, here. Every later read uses this stored path, so a
            // folder that changes after construction is not picked up.
            String folderPath = CDtFolderControl.GetFolderPath(FolderControls.LocalApplicationDataNeutral);
            this.m_applicationDataFileFullPath = Path.Combine(folderPath, s_settingDataFileName);
        }

        #endregion

        #region Methods

        /// <summary>
        /// 文字列化
        /// </summary>
        /// <returns>文字列化結果</returns>
        public override string ToString()
        {
            // Only wraps the inherited object text. It does not show the file path.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        /// <summary>
        /// Reads the both order of the date pattern and date-kind which are written in the installed file.
        /// </summary>
        /// <returns>Entities with having order of both the date pattern and date-kind.
        /// (If the instance will not be exist, the value will be returned as a <c>null-value</c>.)</returns>
        public IList<CDtCustomaizeDatePatternData> ReadDatePatternKindOrder()
        {
            // This stays null unless the order element is found. That is how a caller tells "no
            // customization" apart from an order element with zero items, which gives an empty
            // list.
            List<CDtCustomaizeDatePatternData> retVal = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                FileInfo fileInfo = new FileInfo(this.m_applicationDataFileFullPath);

                XmlDocument xmldodc = null;
                if (fileInfo.Exists)
                {
                    xmldodc = new XmlDocument();
                    // The document is loaded from disk on every call and nothing is cached, so
                    // edits to the file show up on the next read.
                    CIwFile.Load(ref xmldodc, this.m_applicationDataFileFullPath, codeCheck: false);

                    XmlNodeList datePatternCustomize = xmldodc.GetElementsByTagName(this.DATE_PATTERN_CUSTOMIZE);
                    XmlNodeList orderList = null;

                    // GetElementsByTagName searches the whole document. If there are zero matches,
                    // or two or more, orderList stays null and the method returns null.
                    if (datePatternCustomize.Count == 1)
                    {
                        // SelectNodes with a plain name matches only direct children of
                        // DatePatternCustomize, not deeper descendants.
                        orderList = datePatternCustomize[0].SelectNodes(this.DATE_PATTERN_CATEGORY_ORDER);
                    }

                    // Two or more order elements are treated the same as none.
                    if (orderList != null && orderList.Count == 1)
                    {
                        retVal = new List<CDtCustomaizeDatePatternData>();
                        // Items are visited in document order, so the returned list keeps the
                        // order written in the file, and that order is what the list expresses.
                        foreach (XmlNode datePattern in orderList[0].SelectNodes(DATE_PATTERN_ITEM))
                        {
                            CDtCustomaizeDatePatternData data = new CDtCustomaizeDatePatternData();
                            // Every attribute is optional. A missing attribute leaves the matching
                            // property at whatever the data object starts with.
                            XmlNode datePatternKindNode = datePattern.Attributes.GetNamedItem(DATE_PATTERN_CATEGORY);
                            if (datePatternKindNode != null)
                            {
                                // Enum.Parse is case-sensitive and throws on a name that is not
                                // defined, such as a misspelled category. That exception leaves
                                // the method, so one bad item stops the whole read.
                                data.DatePatternKind = (DtDatePatternKind)Enum.Parse(typeof(DtDatePatternKind), datePatternKindNode.Value);
                            }

                            XmlNode idNode = datePattern.Attributes.GetNamedItem(DATE_PATTERN_ID);
                            if (idNode != null)
                            {
                                data.ID = idNode.Value;
                            }


                            XmlNode datePatternNode = datePattern.Attributes.GetNamedItem(DATE_PATTERN_PATTERN);
                            if (datePatternNode != null)
                            {
                                data.DatePattern = datePatternNode.Value;
                            }

                            XmlNode calendarNameNode = datePattern.Attributes.GetNamedItem(DATE_PATTERN_CALENDARNAME);
                            if (calendarNameNode != null)
                            {
                                data.CalendarName = calendarNameNode.Value;
                            }

                            XmlNode calendarTypeNode = datePattern.Attributes.GetNamedItem(DATE_PATTERN_CALENDARTYPE);
                            if (calendarTypeNode != null)
                            {
                                data.CalendarType = calendarTypeNode.Value;
                            }

                            XmlNode cultureNode = datePattern.Attributes.GetNamedItem(DATE_PATTERN_CULTURE);
                            if (cultureNode != null)
                            {
                                data.Culture = cultureNode.Value;
                            }


                            XmlNode amDesignatorNode = datePattern.Attributes.GetNamedItem(DATE_PATTERN_AMDESIGNATOR);
                            if (amDesignatorNode != null)
                            {
                                data.AMDesignator = amDesignatorNode.Value;
                            }

                            XmlNode pmDesignatorNode = datePattern.Attributes.GetNamedItem(DATE_PATTERN_PMDESIGNATOR);
                            if (pmDesignatorNode != null)
                            {
                                data.PMDesignator = pmDesignatorNode.Value;
                            }

                            // An Item is added even if it has none of the attributes, so the list
                            // count always equals the number of Item children.
                            retVal.Add(data);
                        }

                    }
                }
            }
            finally
            {
                // Exit is logged in finally, so it is also logged when loading or parsing throws.
                // In that case the logged value is null, or the list as far as it was built.
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Return = {0}", retVal);
            }

            return retVal;
        }
    }
    #endregion
}
