/*
 * Converts JPEG dialog settings to and from a settings XML element of Item nodes keyed by property
 * name. Reading goes through CDtSettingXmlUtility.GetValues into a CDtJpegSettingXmlData via
 * setProperty, then into CDtJpegSettingsData. Writing reads the stored values the same way and
 * compares them with the dialog's values in isSaveSetting, which also copies the dialog's values
 * into the data object. The element is rewritten through the shared helper, with
 * getDataFromProperty supplying each value string, only when something differs or the stored
 * values could not be parsed. Failures in both conversions are logged and rethrown as
 * CDtJpegSettingException.
 */
namespace Selnevel.elroVo.CommonUI.SettingDialog {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Xml;
    using System.Xml.XPath;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>Jpeg xmlファイル用操作クラス</summary>
    public static class CDtJpegSettingXmlUtility {
        #region XMLTAG
        //Jpeg
        private const string SETTING_PROPERTY_SELECTED_COLOR = "Selected Color";
        /// <summary>
        /// Property names contain a space and are matched exactly, case-sensitively, against the
        /// XML "property" attributes.
        /// </summary>
        private const string SETTING_PROPERTY_SELECTED_QUALITY = "Selected Quality";
        private const string SETTING_PROPERTY_SELECTED_RESOLUTION = "Selected Resolution";
        private const string SETTING_PROPERTY_DRAW_ANNOTATION = "Draw Annotation";
        #endregion

        /// <summary>現在の印刷設定情報をJPEGSettingsDataにキャストして返します。</summary>
        /// <param name="i_xPathNavigable">IXPathNavigableインターフェイスとして表されるXMLファイル</param>
        /// <returns>指定したファイルから取得した印刷設定情報.</returns>
        public static CDtJpegSettingsData ConvertToJpegSettingsData(IXPathNavigable i_xPathNavigable) {
            // This call is made before the try, so an exception it throws is not wrapped.
            CDtDefines.Logger.LogFunctionStart(string.Format(CultureInfo.CurrentUICulture, "{0}.{1}", typeof(CDtJpegSettingXmlUtility).Name, CIwLogger.GetMethodName("ConvertToJpegSettingsData")), "Argument1 = {0}", i_xPathNavigable);

            CDtJpegSettingsData jpegSettingsData = null;

            try {
                //Xmlファイルから値を取得する。
                IDictionary<string, string> jpegSettings = CDtSettingXmlUtility.GetValues(i_xPathNavigable);

                //プロパティに値をセット。
                CDtJpegSettingXmlData paperSettingsCacheData = setProperty(jpegSettings);

                // Keys absent from the XML keep the CDtJpegSettingXmlData defaults when handed to
                // CDtJpegSettingsData.
                jpegSettingsData = new CDtJpegSettingsData(paperSettingsCacheData);
            } catch(Exception e) {
                CDtDefines.Logger.LogErrorException(e);
                // Any failure, such as a non-numeric value or a duplicate property attribute, is
                // wrapped; the method name is passed as the message.
                throw new CDtJpegSettingException(CIwLogger.GetMethodName("ConvertToJpegSettingsData"), e);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(string.Format(CultureInfo.CurrentUICulture, "{0}.{1}", typeof(CDtJpegSettingXmlUtility).Name, CIwLogger.GetMethodName("ConvertToJpegSettingsData")), "Return = {0}", jpegSettingsData);
            }

            return jpegSettingsData;
        }

        /// <summary>取得した設定情報をXmlElementに変換する</summary>
        /// <param name="i_settingsData">設定情報</param>
        /// <param name="io_xPathNavigable">XMLファイル</param>
        /// <returns>true:出力された, false:出力されなかった</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="メッセージ出力のみ")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification="外部関数でこの引数を参照渡しでしか使用しない")]
        public static bool ConvertToXmlElement(CDtJpegSettingsData i_settingsData, ref IXPathNavigable io_xPathNavigable) {
            CDtDefines.Logger.LogFunctionStart(string.Format(CultureInfo.CurrentUICulture, "{0}.{1}", typeof(CDtJpegSettingXmlUtility).Name, CIwLogger.GetMethodName("ConvertToXmlElement")), "Argument1 = {0} : Argument2 = {1}", i_settingsData, io_xPathNavigable);
            bool isChanged = false;

            try {
                // Only an XmlElement is accepted; null or any other IXPathNavigable, including an
                // XmlDocument, is reported as ArgumentNullException.
                XmlElement userSettingSection = io_xPathNavigable as XmlElement;
                if(null == userSettingSection) {
                    throw new ArgumentNullException("io_xPathNavigable");
                }

                if(null == i_settingsData) {
                    throw new ArgumentNullException("i_settingsData");
                }

                CDtJpegSettingXmlData settingData = null;
                bool isExisting = false;

                //Xmlファイルから値を取得する。
                IDictionary<string, string> settingValues = CDtSettingXmlUtility.GetValues(io_xPathNavigable);

                // Unparsable stored values are not fatal: the defaults are used instead, and
                // isExisting forces a rewrite so the element is repaired.
                try {
                    //プロパティに値をセット。
                    settingData = setProperty(settingValues);
                } catch(Exception e) {
                    CDtDefines.Logger.LogErrorException(e);
                    settingData = new CDtJpegSettingXmlData();
                    isExisting = true;
                }

                //印刷設定呼び出し時と印刷前で値に変更があったかどうかを確認。
                isChanged = isSaveSetting(i_settingsData, settingData);

                //xmlファイルに値を書き込む。
                if(isChanged || isExisting) {
                    // By now isSaveSetting has overwritten settingData with the dialog's values,
                    // so the dialog state is what gets written; this list's order sets the order
                    // of any newly added Item nodes.
                    List<string> nodeList = new List<string>() { SETTING_PROPERTY_SELECTED_COLOR, SETTING_PROPERTY_SELECTED_QUALITY, SETTING_PROPERTY_SELECTED_RESOLUTION, SETTING_PROPERTY_DRAW_ANNOTATION };
                    // The local userSettingSection is passed by ref, not the caller's
                    // io_xPathNavigable; the element is changed in place, and the caller sees that
                    // through its own reference.
                    CDtSettingXmlUtility.ConvertToXmlElement(nodeList, settingData, new CDtSettingXmlUtility.GetDataFromPropertyDelegate(getDataFromProperty), ref userSettingSection);
                }
            } catch(Exception e) {
                CDtDefines.Logger.LogErrorException(e);
                throw new CDtJpegSettingException("ConvertToXmlElement", e);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(string.Format(CultureInfo.CurrentUICulture, "{0}.{1}", typeof(CDtJpegSettingXmlUtility).Name, CIwLogger.GetMethodName("ConvertToXmlElement")), "Return = {0}", isChanged);
            }

            // The result reports only a real difference in values; a repair forced by isExisting
            // writes the element but still returns false.
            return isChanged;
        }

        /// <summary>Xmlファイルを初期化する</summary>
        /// <param name="i_folder">生成先のフォルダ名</param>
        /// <param name="io_xPathNavigable">XMLファイル</param>
        public static void InitializeJpegSetting(string i_folder, IXPathNavigable io_xPathNavigable) {
            try {
                CDtDefines.Logger.LogFunctionStart(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", typeof(CDtJpegSettingXmlUtility).Name, CIwLogger.GetMethodName("InitializeJpegSetting")), "Argument1 = {0} : Argument2 = {1}", i_folder, io_xPathNavigable);

                // Creates the folder if needed and, for an empty XmlDocument, adds the root Items
                // element.
                CDtSettingXmlUtility.InitializeSetting(i_folder, io_xPathNavigable);
            } catch(ArgumentException ae) {
                // These four exception types from path and directory handling are logged and not
                // rethrown; any other type propagates to the caller.
                CDtDefines.Logger.LogErrorException(ae);
            } catch(IOException ie) {
                CDtDefines.Logger.LogErrorException(ie);
            } catch(NotSupportedException nse) {
                CDtDefines.Logger.LogErrorException(nse);
            } catch(UnauthorizedAccessException ua) {
                CDtDefines.Logger.LogErrorException(ua);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(string.Format(CultureInfo.CurrentUICulture, "{0}.{1}", typeof(CDtJpegSettingXmlUtility).Name, CIwLogger.GetMethodName("InitializeJpegSetting")), "Result1 = {0}", io_xPathNavigable);
            }
        }

        /// <summary>xmlファイルから取得した値にプロパティを格納する</summary>
        /// <param name="i_xmlDataList">xmlファイルから取得した情報</param>
        /// <returns>保持するプロパティをセットしたCDtJpegSettingXmlData型</returns>
        private static CDtJpegSettingXmlData setProperty(IDictionary<string, string> i_xmlDataList) {

            // Starts from the defaults so absent keys keep them; keys other than the four names
            // are ignored.
            CDtJpegSettingXmlData jpegSettingData = new CDtJpegSettingXmlData();

            //プロパティに値をセット。
            foreach(KeyValuePair<string, string> kpKeyValue in i_xmlDataList) {
                if(kpKeyValue.Key.Equals(SETTING_PROPERTY_SELECTED_COLOR)) {
                    // int.Parse throws FormatException or OverflowException on bad text.
                    // ConvertToXmlElement treats that as a need for repair, and
                    // ConvertToJpegSettingsData wraps it.
                    jpegSettingData.SelectedColor = int.Parse(kpKeyValue.Value, CultureInfo.InvariantCulture);
                } else if(kpKeyValue.Key.Equals(SETTING_PROPERTY_SELECTED_QUALITY)) {
                    jpegSettingData.SelectedQuality = int.Parse(kpKeyValue.Value, CultureInfo.InvariantCulture);
                } else if(kpKeyValue.Key.Equals(SETTING_PROPERTY_SELECTED_RESOLUTION)) {
                    jpegSettingData.SelectedResolution = int.Parse(kpKeyValue.Value, CultureInfo.InvariantCulture);
                } else if(kpKeyValue.Key.Equals(SETTING_PROPERTY_DRAW_ANNOTATION)) {
                    // bool.Parse accepts "true" or "false" regardless of case, so the lower-case
                    // text written by getDataFromProperty reads back.
                    jpegSettingData.DrawAnnotation = bool.Parse(kpKeyValue.Value);
                }
            }

            return jpegSettingData;
        }

        /// <summary>保持するプロパティからデータを取得する</summary>
        /// <param name="i_nodeName">Xmlファイルのノード名</param>
        /// <param name="i_xmlData">保持するプロパティ情報</param>
        /// <returns>指定されたノードの値</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification="Xmlなので大文字にするとファイル整合性崩れる。")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private static string getDataFromProperty(string i_nodeName, object i_xmlData) {
            // A node name matching none of the four returns the empty string, which the caller
            // stores as the value attribute.
            string valueName = string.Empty;
            try {
                CDtJpegSettingXmlData jpegSettingData = i_xmlData as CDtJpegSettingXmlData;
                //プロパティ情報から、指定されたノード要素に該当する値を返す
                if(i_nodeName.Equals(SETTING_PROPERTY_SELECTED_COLOR)) {
                    valueName = jpegSettingData.SelectedColor.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                }
                if(i_nodeName.Equals(SETTING_PROPERTY_SELECTED_QUALITY)) {
                    valueName = jpegSettingData.SelectedQuality.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                }
                if(i_nodeName.Equals(SETTING_PROPERTY_SELECTED_RESOLUTION)) {
                    valueName = jpegSettingData.SelectedResolution.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                }
                if(i_nodeName.Equals(SETTING_PROPERTY_DRAW_ANNOTATION)) {
                    // bool.ToString gives "True" or "False", and lowering makes it "true" or
                    // "false"; for the integer fields the lowering changes nothing.
                    valueName = jpegSettingData.DrawAnnotation.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                }
            } catch(ArgumentNullException e) {
                CDtDefines.Logger.LogErrorException(e);
            }
            return valueName;
        }

        /// <summary>設定値が変更されているかどうか</summary>
        /// <param name="i_jpegSettingsData">表示された際の設定値</param>
        /// <param name="io_xmlData">Xmlファイルから取得した値を格納したCDtJpegSettingXmlDataのインスタンス</param>
        /// <returns>true:変更があった、false:変更はなかった</returns>
        private static bool isSaveSetting(CDtJpegSettingsData i_jpegSettingsData, CDtJpegSettingXmlData io_xmlData) {
            // Comparison stops at the first difference, but all four fields are copied afterwards
            // in every case.
            bool isChanged = false;

            //色調
            if((int)i_jpegSettingsData.SelectedColorMode != io_xmlData.SelectedColor) {
                isChanged = true;
            }

            //品質
            DtJpegQualitySettingType settingQualityType = CDtJpegDetailSettingXmlUtility.ConvertToQualityType(i_jpegSettingsData.SelectedQuality);
            // The dialog holds a numeric quality while the XML stores the type. For example, if
            // the table maps High to 80, a dialog value of 80 becomes High, and that enum's
            // integer is compared and stored. A number absent from the table throws
            // InvalidOperationException, which ConvertToXmlElement wraps.
            if(!isChanged && (int)settingQualityType != io_xmlData.SelectedQuality) {
                isChanged = true;
            }

            //解像度
            if(!isChanged && (int)i_jpegSettingsData.SelectedResolution != io_xmlData.SelectedResolution) {
                isChanged = true;
            }

            //アノテーション
            if(!isChanged && i_jpegSettingsData.IsDrawAnnotation != io_xmlData.DrawAnnotation) {
                isChanged = true;
            }

            // Overwrites the stored values with the dialog's, which is why the parameter is
            // in/out; the caller then writes these values.
            io_xmlData.SelectedColor = (int)i_jpegSettingsData.SelectedColorMode;
            io_xmlData.SelectedQuality = (int)settingQualityType;
            io_xmlData.SelectedResolution = (int)i_jpegSettingsData.SelectedResolution;
            io_xmlData.DrawAnnotation = i_jpegSettingsData.IsDrawAnnotation;
            return isChanged;
        }
    }
}
