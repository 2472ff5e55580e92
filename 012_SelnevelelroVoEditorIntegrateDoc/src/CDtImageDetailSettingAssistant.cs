/*
 * Keeps the TIFF and JPEG image-export settings in two XML files under the editor's local
 * application data folder and turns them into settings objects and back. The constructor registers
 * one management entry per image type in the nested assistant. LoadData reads each file into an
 * XmlDocument that the entry holds, then converts it, falling back to defaults when conversion
 * throws its own settings exception. SaveData writes into those same held documents, so it does
 * nothing for a type until LoadData has run. If the document has no root element, SaveData first
 * initializes it and only writes the file when the conversion reports success.
 */
namespace Selnevel.elroVo.Editor.Integrate.DocumentOutput
{
    using Selnevel.elroVo.CommonUI.PdfSettingDialog;
    using Selnevel.elroVo.CommonUI.SettingDialog;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Xml.XPath;

    /// <summary>
    /// Tiff/Jpeg保存時のアシスタントクラス。
    /// </summary>
    internal class CDtImageDetailSettingAssistant
    {
        #region Fields

        /// <summary>Tiff設定ファイル名。</summary>
        private const string TIFF_SETTING_FILE_NAME = "TiffSetting.xml";

        /// <summary>Jpeg設定ファイル名。</summary>
        private const string JPEG_SETTING_FILE_NAME = "JpegSetting.xml";

        /// <summary>管理データ。</summary>
        private CDtManagementDataAssistant m_dataAssistant;

        #endregion Fields

        #region 構築

        /// <summary>
        /// 構築。
        /// </summary>
        public CDtImageDetailSettingAssistant()
        {
            try
            {
                // ユーザー呼び出し
                CDtDefines.Logger.LogFunctionStart(nameof(CDtImageDetailSettingAssistant) + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // 管理データを作成する
                m_dataAssistant = new CDtManagementDataAssistant();
                // Each type gets one entry whose path is the local application data folder joined
                // with the file name; lookups take the first entry of a type, so a second Add for
                // the same type would never be found.
                m_dataAssistant.Add(DtExportImageType.Tiff, TIFF_SETTING_FILE_NAME);
                m_dataAssistant.Add(DtExportImageType.Jpeg, JPEG_SETTING_FILE_NAME);
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionEnd(nameof(CDtImageDetailSettingAssistant) + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        #endregion 構築

        #region オーバーライド メソッド

        /// <summary>
        /// 文字列表現を取得します。
        /// </summary>
        /// <returns>このインスタンスを表現する文字列。</returns>
        public override string ToString()
        {
            // The class derives directly from object, so base.ToString() yields the full type name
            // and the result reads "Base: " followed by that name.
            StringBuilder ret = new StringBuilder();

            ret.AppendFormat(
                CultureInfo.CurrentCulture,
                "Base: {0}",
                base.ToString());

            // 戻り値を返します。
            return ret.ToString();
        }

        #endregion オーバーライド メソッド

        #region 公開 メソッド

        /// <summary>
        /// データ読み込みを行う。
        /// </summary>
        /// <returns>読込データ。</returns>
        /// <exception cref="CDtPdfSettingException">この処理は例外も判定条件にする為</exception>
        /// <exception cref="Exception">この処理は例外も判定条件にする為</exception>
        /// <exception cref="CDtJpegSettingException">この処理は例外も判定条件にする為</exception>
        public IList<object> LoadData()
        {
            // The list holds at most two items, the TIFF settings object first and the JPEG
            // settings object second; an item whose conversion produced null is left out.
            List<object> ret = new List<object>();

            try
            {
                // ユーザー呼び出し
                CDtDefines.Logger.LogFunctionStart(nameof(CDtImageDetailSettingAssistant) + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

                // TIFF文書の取得
                object tiffData = null;
                try
                {
                    // TIFFのPDF設定を取得する
                    XmlDocument tiffSetting = this.m_dataAssistant.Load(DtExportImageType.Tiff);
                    // Load returns an empty document, not null, when the file does not exist, so
                    // this check only fails for an unregistered type.
                    if (tiffSetting != null)
                    {
                        // DocumentElement is null for a missing file, and that null is passed on
                        // to the converter as is.
                        tiffData = CDtPdfSettingXmlUtility.ConvertToPdfSettingsData(tiffSetting.DocumentElement, DtTiffSettingType.TiffConvert);
                    }
                }
                catch (CDtPdfSettingException ex)
                {
                    // Only the settings exception is handled here; converting a null element
                    // yields the default settings, including the default size, so a broken file
                    // still gives a usable entry.
                    CDtDefines.Logger.LogErrorException(ex);
                    // 取得できなかった場合も規約サイズがデフォルトで降りてくる為、採用する
                    tiffData = CDtPdfSettingXmlUtility.ConvertToPdfSettingsData(null, DtTiffSettingType.TiffConvert);
                }
                finally
                {
                    // The finally block adds whatever value tiffData holds when the block exits,
                    // even if an unhandled exception is on its way to the outer catch.
                    if (tiffData != null)
                    {
                        ret.Add(tiffData);
                    }
                }

                // JPEG文書の取得
                CDtJpegSettingsData jpegData = null;
                // The JPEG steps mirror the TIFF steps, so a failure in the TIFF file does not
                // stop the JPEG settings from loading.
                try
                {
                    // Jpegの設定を取得する
                    XmlDocument jpegSetting = m_dataAssistant.Load(DtExportImageType.Jpeg);
                    if (jpegSetting != null)
                    {
                        jpegData = CDtJpegSettingXmlUtility.ConvertToJpegSettingsData(jpegSetting.DocumentElement);
                    }
                }
                catch (CDtJpegSettingException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    // Converting a null element gives the JPEG defaults after a
                    // CDtJpegSettingException.
                    jpegData = CDtJpegSettingXmlUtility.ConvertToJpegSettingsData(null);
                }
                finally
                {
                    if (jpegData != null)
                    {
                        ret.Add(jpegData);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other exception is logged and rethrown unchanged, so callers see the
                // original failure and get no partial list.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                // ユーザー呼び出し
                CDtDefines.Logger.LogFunctionEnd(
                        nameof(CDtImageDetailSettingAssistant) + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                        "Return = {0}",
                        ret);
            }

            return ret;
        }

        /// <summary>
        /// データ保存を行う。
        /// </summary>
        /// <param name="i_saveSetting">保存データ。</param>
        /// <exception cref="Exception">この処理は例外も判定条件にする為</exception>
        public void SaveData(IList<object> i_saveSetting)
        {
            // Each section is chosen by exact runtime type, so a subclass of a settings type is
            // not matched, and only the first matching item of each type is saved.
            try
            {
                // ユーザー呼び出し
                CDtDefines.Logger.LogFunctionStart(
                    nameof(CDtExportImageProcessor) + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0}",
                    i_saveSetting);

                // TIFF文書
                if (i_saveSetting != null && i_saveSetting.Where(data => data.GetType().Equals(typeof(CDtTiffSettingsData))).Any())
                {
                    // Tiffの設定を保存する
                    XmlDocument tiffSetting = m_dataAssistant.GetXmlDocument(DtExportImageType.Tiff);
                    // GetXmlDocument returns only the document stored by an earlier Load; if
                    // LoadData has not run, this is null and the TIFF settings are skipped without
                    // error.
                    if (tiffSetting != null)
                    {
                        // A missing file was loaded as an empty document, so the root is built
                        // here in the settings file's folder before values are written into it.
                        if (tiffSetting.DocumentElement == null)
                        {
                            CDtPdfSettingXmlUtility.InitializePdfSetting(System.IO.Path.GetDirectoryName(m_dataAssistant.GetFilePath(DtExportImageType.Tiff)), tiffSetting);
                        }

                        // The root is read only after initialization, so it points at the newly
                        // created element when the file was missing.
                        IXPathNavigable element = tiffSetting.DocumentElement;

                        // The file is written only when the conversion returns true; on false the
                        // held document may already be changed but is not saved.
                        if (CDtPdfSettingXmlUtility.ConvertToXmlElement(i_saveSetting.First(data => data.GetType().Equals(typeof(CDtTiffSettingsData))), DtTiffSettingType.TiffConvert, ref element))
                        {
                            // 保存
                            m_dataAssistant.Save(DtExportImageType.Tiff);
                        }
                    }
                }

                // JPEG文書
                if (i_saveSetting != null && i_saveSetting.Where(data => data.GetType().Equals(typeof(CDtJpegSettingsData))).Any())
                {
                    // Jpegの設定を保存する
                    XmlDocument jpegSetting = m_dataAssistant.GetXmlDocument(DtExportImageType.Jpeg);
                    // This is null unless LoadData has already loaded the JPEG document, in which
                    // case nothing is saved for JPEG.
                    if (jpegSetting != null)
                    {
                        if (jpegSetting.DocumentElement == null)
                        {
                            // This builds the root element for a JPEG file that did not exist at
                            // load time.
                            CDtJpegSettingXmlUtility.InitializeJpegSetting(System.IO.Path.GetDirectoryName(m_dataAssistant.GetFilePath(DtExportImageType.Jpeg)), jpegSetting);
                        }

                        IXPathNavigable element = jpegSetting.DocumentElement;

                        // The as-cast always succeeds here, because the item was picked by an
                        // exact type match.
                        if (CDtJpegSettingXmlUtility.ConvertToXmlElement(i_saveSetting.First(data => data.GetType().Equals(typeof(CDtJpegSettingsData))) as CDtJpegSettingsData, ref element))
                        {
                            // 保存
                            m_dataAssistant.Save(DtExportImageType.Jpeg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown, so a TIFF file already written stays written
                // even if the JPEG step fails.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                // ユーザー呼び出し
                CDtDefines.Logger.LogFunctionEnd(nameof(CDtExportImageProcessor) + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        #endregion 公開 メソッド

        #region 非公開クラス

        /// <summary>
        /// 管理データ。
        /// </summary>
        private class CDtManagementData
        {
            #region 構築

            /// <summary>
            /// 構築。
            /// </summary>
            private CDtManagementData()
            {
            }

            /// <summary>
            /// 構築。
            /// </summary>
            /// <param name="i_type">設定書類のタイプ。</param>
            /// <param name="i_filePath">設定ファイルフルパス。</param>
            public CDtManagementData(DtExportImageType i_type, string i_filePath)
            {
                this.Type = i_type;
                this.FilePath = i_filePath;
            }

            #endregion 構築

            #region プロパティ

            /// <summary>
            /// タイプを取得する。
            /// </summary>
            public DtExportImageType Type { get; private set; }

            /// <summary>
            /// ファイルパス。
            /// </summary>
            public string FilePath { get; private set; }

            /// <summary>
            /// XMLドキュメント。
            /// </summary>
            public XmlDocument Document { get; set; }

            #endregion プロパティ
        }

        /// <summary>
        /// 管理データアシスタント。
        /// </summary>
        private class CDtManagementDataAssistant
        {
            #region Fields

            /// <summary>
            /// The entries are created by Add and found by getManagementData through a linear
            /// search by type.
            /// </summary>
            private List<CDtManagementData> m_managementDataList;

            #endregion Fields

            #region 構築

            /// <summary>
            /// 構築。
            /// </summary>
            public CDtManagementDataAssistant()
            {
                m_managementDataList = new List<CDtManagementData>();
            }

            /// <summary>
            /// 管理データの追加。
            /// </summary>
            /// <param name="i_type">設定書類のタイプ。</param>
            /// <param name="i_fileName">ファイル名。</param>
            public void Add(DtExportImageType i_type, string i_fileName)
            {
                // ローカルパスを取得する
                string path = Path.Combine(
                    Selnevel.iW.Common.Library.Data.CIwAppEnvironment.GetLocalAppDataPath("IntegrateEditor", Selnevel.iW.Common.Library.Data.LocaleType.Neutral),
                    i_fileName);

                m_managementDataList.Add(new CDtManagementData(i_type, path));
            }

            /// <summary>
            /// 読み込み。
            /// </summary>
            /// <param name="i_type">設定書類のタイプ。</param>
            /// <returns>XmlDocument</returns>
            public XmlDocument Load(DtExportImageType i_type)
            {
                // Each call replaces the entry's held document, discarding any unsaved changes
                // from an earlier load.
                CDtManagementData data = this.getManagementData(i_type);
                if (data != null)
                {
                    // XMLドキュメントを読み込む
                    XmlDocument setting = new XmlDocument();

                    // When the file is absent, the document stays empty and its DocumentElement is
                    // null, which SaveData later detects.
                    if (File.Exists(data.FilePath))
                    {
                        Selnevel.iW.Common.Library.IO.CIwFile.Load(ref setting, data.FilePath);
                    }

                    data.Document = setting;
                }
                // The stored document is read back, so the result is null only when no entry
                // exists for the type.
                return this.GetXmlDocument(i_type);
            }

            /// <summary>
            /// 保存。
            /// </summary>
            /// <param name="i_type">設定書類のタイプ。</param>
            public void Save(DtExportImageType i_type)
            {
                XmlDocument xmlDoc = this.GetXmlDocument(i_type);
                // The write happens only for a type that has been loaded; it overwrites the file
                // at the registered path.
                if (xmlDoc != null)
                {
                    string filePath = this.GetFilePath(i_type);
                    xmlDoc.Save(filePath);
                }
            }

            /// <summary>
            /// XMLドキュメントの取得。
            /// </summary>
            /// <param name="i_type">設定書類のタイプ。</param>
            /// <returns>XmlDocument</returns>
            public XmlDocument GetXmlDocument(DtExportImageType i_type)
            {
                CDtManagementData data = this.getManagementData(i_type);
                if (data != null)
                {
                    return data.Document;
                }
                // Null signals an unregistered type, for example DtExportImageType.None.
                return null;
            }

            /// <summary>
            /// ファイルパスの取得。
            /// </summary>
            /// <param name="i_type">設定書類のタイプ。</param>
            /// <returns>ファイルパス。</returns>
            public string GetFilePath(DtExportImageType i_type)
            {
                CDtManagementData data = this.getManagementData(i_type);
                if (data != null)
                {
                    return data.FilePath;
                }
                // An empty string, not null, is returned for an unregistered type.
                return string.Empty;
            }

            #endregion 公開 メソッド

            #region 非公開 メソッド

            /// <summary>
            /// 管理データの取得。
            /// </summary>
            /// <param name="i_type">設定書類のタイプ。</param>
            /// <returns>管理データ。</returns>
            private CDtManagementData getManagementData(DtExportImageType i_type)
            {
                // Where never returns null, so the null check only guards the Any call; First is
                // taken so duplicate types resolve to the earliest entry.
                IEnumerable<CDtManagementData> list =  this.m_managementDataList.Where(item => item.Type.Equals(i_type));
                if (list != null && list.Any())
                {
                    return list.First();
                }
                return null;
            }

            #endregion 非公開 メソッド
        }

        #endregion 非公開クラス
    }
}
