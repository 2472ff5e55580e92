/*
 * Holds the editable state of a PDF output settings dialog: password requirements, web
 * optimization, font embedding, compression, encryption compatibility, print, edit and copy
 * permissions, image-PDF conversion, OCR options and the PDF/A version. The public constructor
 * reads a CDtPdfSettingXmlData, builds the choice lists for the dialog's drop-downs and then
 * selects entries by ID, falling back to fixed defaults when a stored value matches no entry. Each
 * selection is held as a reference to an item of its own list and exposed twice: as an enum
 * property that resolves by ID and as a "Data" property a view can bind to directly. Some setters
 * are coupled: turning image conversion off clears text recognition and both correction flags, and
 * turning recognition on forces conversion on and switches compression. CopyToSettingData builds
 * an independent instance with fresh lists, so one copy can be edited and discarded without
 * touching the other.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.SettingDialog;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;

namespace Selnevel.elroVo.CommonUI.PdfSettingDialog
{
    /// <summary>
    /// PDF設定のデータ
    /// </summary>
    public class CDtPdfSettingsData : INotifyPropertyChanged, IDtSettingDialogData
    {
        /// <summary>プロパティ名: 文書を開く際にパスワード入力を要求する</summary>
        internal const string PROPERTY_NAME_REQUIRE_DOCUMENT_PASSWORD = "RequirePassword";

        /// <summary>プロパティ名: 編集権パスワード</summary>
        internal const string PROPERTY_NAME_REQUIRE_EDIT_DOCUMENT_PASSWORD = "RequireEditDocumentPassword";

        /// <summary>プロパティ名: 文書を開くパスワード</summary>
        internal const string PROPERTY_NAME_REQUIRE_OPEN_DOCUMENT_PASSWORD = "RequireOpenDocumentPassword";

        /// <summary>プロパティ名： QualityData</summary>
        internal const string PROPERTY_NAME_SELECTED_QUALITY = "SelectedQualityData";

        /// <summary>プロパティ名： CompatibilityData</summary>
        internal const string PROPERTY_NAME_SELECTED_COMPATIBILITY = "SelectedCompatibilityData";

        /// <summary>プロパティ名： OCRLanguageData</summary>
        internal const string PROPERTY_NAME_SELECTED_OCRLANGUAGE = "SelectedOCRLanguageData";

        /// <summary>プロパティ名： IsConvertImagedPdf</summary>
        internal const string PROPERTY_NAME_IS_CONVERT_IMAGE_PDF = "IsConvertImagedPdf";

        /// <summary>プロパティ名： IsTextRecognize</summary>
        internal const string PROPERTY_NAME_IS_TEXT_RECOGNIZE = "IsTextRecognize";

        /// <summary>プロパティ名： IsOrientationCorrection</summary>
        internal const string PROPERTY_NAME_IS_ORIENTATION_CORRECTION = "IsOrientationCorrection";

        /// <summary>プロパティ名： IsSkewCorrection</summary>
        internal const string PROPERTY_NAME_IS_SKEW_CORRECTION = "IsSkewCorrection";

        /// <summary>プロパティ名： 変更許可</summary>
        internal const string PROPERTY_NAME_SELECTED_CHANGE_ALLOWED = "SelectedChangeAllowedData";

        /// <summary>プロパティ名： 内容のコピー</summary>
        internal const string PROPERTY_NAME_SELECTED_COPY_CONTENTS = "SelectedCopyContentsData";

        /// <summary>プロパティ名： 印刷許可</summary>
        internal const string PROPERTY_NAME_SELECTED_PRINTING_ALLOWED = "SelectedPrintingAllowedData";

        /// <summary>プロパティ名：圧縮設定</summary>
        internal const string PROPERTY_NAME_SELECTED_COMPRESSION_SETTINGS = "SelectedCompressionSettingsData";

        /// <summary>Property</summary>
        public event PropertyChangedEventHandler PropertyChanged;        

        #region フィールド変数
        // 圧縮設定リスト
        private ObservableCollection<CDtItemControlData> m_compressionSettingsList;

        // 互換性リスト
        private ObservableCollection<CDtItemControlData> m_compatibilityList;

        // 印刷許可リスト
        private ObservableCollection<CDtItemControlData> m_printingAllowedList;
        
        // 変更許可リスト
        private ObservableCollection<CDtItemControlData> m_changeAllowedList;
       
        // 内容のコピーリスト
        private ObservableCollection<CDtItemControlData> m_copyContentsList;

        // OCR言語リスト
        private ObservableCollection<CDtItemControlData> m_ocrLanguageList;

        // 文書を開く際にパスワード入力を要求する
        private bool m_requirePassword;

        // 編集権パスワード入力
        private bool m_requireEditDocumentPassword;

        // 文書を開くパスワード入力を要求する
        private bool m_requireOpenDocumentPassword;

        // 編集権パスワード番号
        private string m_editDocumentPassword = string.Empty;

        // 文書を開くパスワード番号
        private string m_openDocumentPassword = string.Empty;
        
        // 選択された圧縮設定
        private CDtItemControlData m_selectedCompressionSettings;

        // 選択された互換性
        private CDtItemControlData m_selectedCompatibility;

        // 選択された印刷許可
        private CDtItemControlData m_selectedPrintingAllowed;

        // 選択された変更許可
        private CDtItemControlData m_selectedChangeAllowed;

        // 選択された内容のコピー
        private CDtItemControlData m_selectedCopyContents;

        // 選択されたOCR言語
        private CDtItemControlData m_selectedOCRLanguage;               

        // TIFFをPDF変換する
        private bool m_isConvertImagedPdf;

        // TIFF設定情報
        private CDtTiffSettingsData m_imagedPdfSetting;

        // Web表示用に最適化
        private bool m_isLinearized;

        // 埋め込まれていないフォント
        private bool m_isUnembeddedFont;

        // 文字を認識する
        private bool m_isTextRecognize;

        // 向きを自動補正する
        private bool m_isOrientationCorrection;

        // 傾きを自動補正する
        private bool m_isSkewCorrection;

        // トグルボタン
        private DtTiffSettingType m_settingType;

        // PDF/A変換バージョン
        private DtPdfAVersion m_convertPdfAVersion;

        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_settingType"></param>
        /// <param name="i_xmlData"></param>
        public CDtPdfSettingsData(DtTiffSettingType i_settingType, CDtPdfSettingXmlData i_xmlData )
        {
            // A CDtPdfSettingException is rethrown as it is, any other exception is logged and
            // wrapped in one, and the finally block logs the exit on every path, including both
            // throws.
            try
            {
                CDtPdfSettingCommon.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "i_settingType {0}, i_xmlData {1}", i_settingType, i_xmlData);

                // A null argument is replaced by a new CDtPdfSettingXmlData, so every read below
                // uses that object's default values instead of failing on null.
                CDtPdfSettingXmlData l_xmlData = i_xmlData;
                if (l_xmlData == null)
                {
                    l_xmlData = new CDtPdfSettingXmlData();
                }

                // 製品形態を保持する
                m_settingType = i_settingType;

                // 文書パスワード
                m_requirePassword = l_xmlData.RequirePassword;

                // 文書を開くパスワード
                m_requireOpenDocumentPassword = l_xmlData.RequireOpenDocumentPassword;
                
                // 編集権パスワード
                m_requireEditDocumentPassword = l_xmlData.RequireEditDocumentPassword;

                // Web表示用最適化
                m_isLinearized = l_xmlData.IsLinearized;

                // 埋め込まれていないフォント
                m_isUnembeddedFont = l_xmlData.IsUnembeddedFont;

                // TIFFをPDF変換
                m_isConvertImagedPdf = l_xmlData.IsConvertImagedPdf;

                // 画像PDF設定がある場合
                if (DtTiffSettingType.ImagedPdf.Equals(i_settingType)) 
                {                  
                    // TIFF設定
                    m_imagedPdfSetting = new CDtTiffSettingsData(i_settingType, l_xmlData);                    
                }

                // データ初期化
                initializeDataList();

                // 圧縮設定の初期化
                SelectedCompressionSettings = (DtPdfCompressionSettings)l_xmlData.SelectedCompressionSettings;

                    // デフォルト値．ファイルサイズ優先
                    if (null == m_selectedCompressionSettings)
                    {
                        // The enum cast does not check the stored number; if it matches none of
                        // the three compression entries, the setter finds no item and leaves the
                        // field null, so this fallback applies. Example: a stored value that is
                        // not ImageQualityEditViewpoint, FavorFileSize or FavorImageQuality ends
                        // up as FavorFileSize. These lookups only work because initializeDataList
                        // has already built the lists.
                        SelectedCompressionSettings = DtPdfCompressionSettings.FavorFileSize;
                    }

                // 互換性の初期化
                SelectedCompatibility = (DtPdfEncryptionLevel)l_xmlData.SelectedCompatibility;

                    // デフォルト値
                    if (null == m_selectedCompatibility)
                    {
                        // An unmatched stored compatibility value selects the Pdf128BitAes128Bit
                        // entry, the same value the getter reports while no item is selected.
                        SelectedCompatibility = DtPdfEncryptionLevel.Pdf128BitAes128Bit;
                    }

                // 印刷許可の初期化
                SelectedPrintingAllowed = (DtPdfPrintPermission)l_xmlData.SelectedPrintingAllowed;

                    // デフォルト値は高解像度印刷
                    if (null == m_selectedPrintingAllowed)
                    {
                        // HighResolutionQuality is chosen when the stored print permission matches
                        // neither entry; this setter raises PropertyChanged, but during
                        // construction no handler is attached yet, so the call has no effect.
                        SelectedPrintingAllowed = DtPdfPrintPermission.HighResolutionQuality;
                    }

                // 変更許可の初期化
                SelectedChangeAllowed = (DtPdfEditPermission)l_xmlData.SelectedChangeAllowed;

                    // デフォルト値はページの挿入、削除、抽出、回転を許可する
                    if (null == m_selectedChangeAllowed)
                    {
                        // An unmatched edit permission falls back to
                        // InsertDeleteCreateExtractRotateModifyPage, the second of the two
                        // change-allowed entries.
                        SelectedChangeAllowed = DtPdfEditPermission.InsertDeleteCreateExtractRotateModifyPage;
                    }

                // 内容のコピーの初期化
                SelectedCopyContents = (DtPdfContentsCopyPermission)l_xmlData.SelectedCopyContents;

                    // デフォルト値はコンテンツのコピーを許可する
                    if (null == m_selectedCopyContents)
                    {
                        // An unmatched copy permission falls back to Approve; each of the five
                        // fallbacks matches the value its enum getter returns when the field is
                        // null.
                        SelectedCopyContents = DtPdfContentsCopyPermission.Approve;
                    }

                // 検索可能PDFデータの初期化
                initializeSearchablePdfDataList();

                // 検索可能PDFを利用可能する場合
                if (DtTiffSettingType.ImagedPdf.Equals(i_settingType) && CDtSearchablePdfData.Instance.IsEnabled )
                {

                    // IsTextRecognizeの初期化
                    IsTextRecognize = l_xmlData.IsTextRecognize;

                    // OCR言語の初期化
                    SelectedOCRLanguage = l_xmlData.SelectedOCRLanguage;

                        // デフォルト値はOCR設定の既定言語
                        if (null == m_selectedOCRLanguage)
                        {
                            // This branch runs under the same condition that lets
                            // initializeSearchablePdfDataList fill the language list. A stored
                            // language absent from that list leaves the field null and the
                            // configured default is tried; if the default is absent too, the field
                            // stays null and the getter still reports the default.
                            SelectedOCRLanguage = CDtOCRSettingsData.Instance.DefaultOCRLanguage;
                        }

                    // These fields are assigned after IsTextRecognize, whose setter clears both
                    // flags when recognition is false, so the stored values survive that side
                    // effect. Example: XML with IsTextRecognize false and IsSkewCorrection true
                    // ends with skew correction on. The same setter, when recognition is true,
                    // replaces the compression loaded above with ImageQualityEditViewpoint and
                    // forces m_isConvertImagedPdf on.
                    m_isOrientationCorrection = l_xmlData.IsOrientationCorrection;
                    m_isSkewCorrection = l_xmlData.IsSkewCorrection;
                    
                    // In this branch the product type is ImagedPdf, so the TIFF settings object
                    // was created above; its high-resolution quality option is masked while text
                    // recognition is on.
                    if (null != m_imagedPdfSetting)
                    {
                        // 品質欄追加
                        m_imagedPdfSetting.IsMaskHighResolution = m_isTextRecognize;
                    }                   
                }

                // PDF/A変換バージョン
                m_convertPdfAVersion = l_xmlData.ConvertPdfAVersion;                
            }
            catch (CDtPdfSettingException)
            {
                // 再スローの場合はそのまま。
                throw;
            }
            catch (Exception e)
            {
                // The original exception is logged and kept as the inner exception, since the
                // wrapper only carries a fixed message.
                CDtPdfSettingCommon.Logger.LogErrorException(e);
                throw new CDtPdfSettingException("Failed to initialize CDtPdfSettingsData()", e);
            }
            finally
            {
                // Exit is logged even when construction throws.
                CDtPdfSettingCommon.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="i_settingData"></param>
        private CDtPdfSettingsData(CDtPdfSettingsData i_settingData)
        {
            // Rebuilds the lists and re-resolves every selection by ID instead of sharing items,
            // so the copy's selected items belong to its own lists and changing a selection in one
            // instance leaves the other unchanged. The TIFF settings are cloned rather than
            // shared, which relies on the source holding a non-null ImagedPdfSetting whenever its
            // type is ImagedPdf, as the public constructor ensures. Unlike the public constructor,
            // there is one catch, so a CDtPdfSettingException raised inside is wrapped again.
            try
            {
                // Order below matters: lists are built before any selection by ID, the OCR list
                // before SelectedOCRLanguage, and the recognition and correction flags are written
                // to fields directly so the IsTextRecognize and IsConvertImagedPdf side effects do
                // not run.
                CDtPdfSettingCommon.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "i_settingData {0}", i_settingData);

                // A null source returns early; the finally block still logs the exit and the
                // instance is left with null lists, null selections, a default setting type and
                // empty password strings.
                if (null == i_settingData)
                {
                    return;
                }

                // 製品形態を保持する
                m_settingType = i_settingData.SettingType;

                // 文書パスワード
                m_requirePassword = i_settingData.RequirePassword;

                // 文書を開くパスワード
                m_requireOpenDocumentPassword = i_settingData.RequireOpenDocumentPassword;

                // 編集権パスワード
                m_requireEditDocumentPassword = i_settingData.RequireEditDocumentPassword;

                // Web表示用最適化
                m_isLinearized = i_settingData.IsLinearized;

                // 埋め込まれていないフォント
                m_isUnembeddedFont = i_settingData.IsUnembeddedFont;

                // TIFFをPDF変換
                m_isConvertImagedPdf = i_settingData.IsConvertImagedPdf;

                // 画像PDF設定がある場合
                if (DtTiffSettingType.ImagedPdf.Equals(m_settingType))
                {                    
                    // 画像PDF設定をコピー
                    m_imagedPdfSetting = i_settingData.ImagedPdfSetting.Clone() as CDtTiffSettingsData;                                        
                }

                // データ初期化
                initializeDataList();

                // 圧縮設定
                SelectedCompressionSettings = i_settingData.SelectedCompressionSettings;

                // 互換設定
                SelectedCompatibility = i_settingData.SelectedCompatibility;

                // 印刷許可
                SelectedPrintingAllowed = i_settingData.SelectedPrintingAllowed;

                // 変更許可
                SelectedChangeAllowed = i_settingData.SelectedChangeAllowed;

                // 内容のコピー
                SelectedCopyContents = i_settingData.SelectedCopyContents;

                // 検索可能PDFデータの初期化
                initializeSearchablePdfDataList();

                // 文字を認識する
                m_isTextRecognize = i_settingData.IsTextRecognize;

                // OCR言語
                SelectedOCRLanguage = i_settingData.SelectedOCRLanguage;

                // 向きを自動補正する
                m_isOrientationCorrection = i_settingData.IsOrientationCorrection;

                // 傾きを自動補正する
                m_isSkewCorrection = i_settingData.IsSkewCorrection;

                // PDF/Aバージョン
                m_convertPdfAVersion = i_settingData.ConvertPdfAVersion;
            }
            catch (Exception e)
            {
                // Every exception here, including a CDtPdfSettingException, is logged and wrapped
                // in a new CDtPdfSettingException.
                CDtPdfSettingCommon.Logger.LogErrorException(e);
                throw new CDtPdfSettingException("Failed to initialize CDtPdfSettingsData()", e);
            }
            finally
            {
                CDtPdfSettingCommon.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }        
        #endregion

        #region メソッド

        /// <summary>
        /// 新規PDF設定データを生成
        /// </summary>
        public CDtPdfSettingsData CopyToSettingData()
        {
            // The copy constructor does not read the password strings, so the new instance's
            // EditDocumentPassword and OpenDocumentPassword start empty while the three Require
            // flags are copied from this instance.
            return new CDtPdfSettingsData(this);
        }

        /// <summary>
        /// 項目が変更していた場合，発生する
        /// </summary>
        /// <param name="i_information"></param>
        protected void OnPropertyChanged(string i_information)
        {
            // Handlers run synchronously on the calling thread; with no subscriber the call does
            // nothing.
            if (null != PropertyChanged)
            {
                // The name is passed through unchanged, so a binding refreshes only if it equals
                // the public property name; the constants above and the literals in IsLinearized,
                // IsUnembeddedFont and ConvertPdfAVersion provide these names.
                PropertyChanged(this, new PropertyChangedEventArgs(i_information));
            }
        }

        /// <summary>
        /// ユーザが選択した項目名と同じの項目を取得
        /// </summary>
        /// <param name="i_dataList"></param>
        /// <param name="i_userSetting"></param>
        /// <returns></returns>
        private static CDtItemControlData getUserSettingItemControlData(ObservableCollection<CDtItemControlData> i_dataList, int i_userSetting)
        {
            // 戻り値を初期化
            CDtItemControlData l_itemControlData = null;

            // リストが空ではないの場合
            if (null != i_dataList)
            {
                // ユーザが選択した項目名と同じの項目を取得
                foreach (CDtItemControlData l_item in i_dataList)
                {
                    // 項目は存在する場合
                    if (l_item.ID.Equals(i_userSetting))
                    {
                        // Linear search: the first item whose ID equals the requested number is
                        // returned, so if two items shared an ID the earlier one would always win.
                        l_itemControlData = l_item;
                        break;
                    }
                }
            }

            // Null is returned both for a null list and for an ID with no entry; every setter that
            // calls this treats null as "keep the current selection".
            return l_itemControlData;
        }

        /// <summary>
        /// リストを初期化
        /// </summary>
        private void initializeDataList()
        {
            // 圧縮設定リストを作成
            m_compressionSettingsList = new ObservableCollection<CDtItemControlData>();

            // The compression entries are added as ImageQualityEditViewpoint, FavorFileSize,
            // FavorImageQuality, which is the order the dialog shows; selections are found by ID,
            // so reordering changes the display but not which item a stored value selects.
            CDtItemControlData l_compressionSettingsItemFavorWakukanCharacter = new CDtItemControlData();
            // TryFindResource returns null for a missing key, and the as-cast gives null for a
            // non-string resource, so Name can be null without an exception; Application.Current
            // must be non-null when this runs.
            l_compressionSettingsItemFavorWakukanCharacter.Name = System.Windows.Application.Current.TryFindResource("GL_FLV_0035_0034") as string;
            l_compressionSettingsItemFavorWakukanCharacter.ID = (int)DtPdfCompressionSettings.ImageQualityEditViewpoint;

            CDtItemControlData l_compressionSettingsItemFavorFileSize = new CDtItemControlData();
            l_compressionSettingsItemFavorFileSize.Name = System.Windows.Application.Current.TryFindResource("GL_FLV_0035_0029") as string;
            l_compressionSettingsItemFavorFileSize.ID = (int)DtPdfCompressionSettings.FavorFileSize;

            CDtItemControlData l_compressionSettingsItemFavorImageQuality = new CDtItemControlData();
            l_compressionSettingsItemFavorImageQuality.Name = System.Windows.Application.Current.TryFindResource("GL_FLV_0035_0030") as string;
            l_compressionSettingsItemFavorImageQuality.ID = (int)DtPdfCompressionSettings.FavorImageQuality;

            // Every list here is a new collection, so calling this again would leave current
            // selections pointing at items of the old lists; both constructors call it once,
            // before any selection is made.
            m_compressionSettingsList.Add(l_compressionSettingsItemFavorWakukanCharacter);
            m_compressionSettingsList.Add(l_compressionSettingsItemFavorFileSize);
            m_compressionSettingsList.Add(l_compressionSettingsItemFavorImageQuality);

            // 互換性リストを作成
            m_compatibilityList = new ObservableCollection<CDtItemControlData>();

            // Four compatibility entries, each identified by a DtPdfEncryptionLevel value; the
            // third, Pdf128BitAes128Bit, is the default used by the constructor and the getter.
            CDtItemControlData l_compatibilityItemAcrobat3 = new CDtItemControlData();
            l_compatibilityItemAcrobat3.Name = System.Windows.Application.Current.TryFindResource("GL_FLV_0035_0005") as string;
            l_compatibilityItemAcrobat3.ID = (int)DtPdfEncryptionLevel.Pdf40Bit;

            CDtItemControlData l_compatibilityItemAcrobat4 = new CDtItemControlData();
            l_compatibilityItemAcrobat4.Name = System.Windows.Application.Current.TryFindResource("GL_FLV_0035_0006") as string;
            l_compatibilityItemAcrobat4.ID = (int)DtPdfEncryptionLevel.Pdf128Bit;

            CDtItemControlData l_compatibilityItemAcrobat6 = new CDtItemControlData();
            l_compatibilityItemAcrobat6.Name = System.Windows.Application.Current.TryFindResource("GL_FLV_0035_0007") as string;
            l_compatibilityItemAcrobat6.ID = (int)DtPdfEncryptionLevel.Pdf128BitAes128Bit;

            CDtItemControlData l_compatibilityItemPdf2_0Aes256Bit = new CDtItemControlData();
            l_compatibilityItemPdf2_0Aes256Bit.Name = System.Windows.Application.Current.TryFindResource("GL_FLV_0035_0032") as string;
            l_compatibilityItemPdf2_0Aes256Bit.ID = (int)DtPdfEncryptionLevel.Pdf2_0Aes256Bit;

            m_compatibilityList.Add(l_compatibilityItemAcrobat3);
            m_compatibilityList.Add(l_compatibilityItemAcrobat4);
            m_compatibilityList.Add(l_compatibilityItemAcrobat6);
            m_compatibilityList.Add(l_compatibilityItemPdf2_0Aes256Bit);

            // 印刷許可リストを作成
            m_printingAllowedList = new ObservableCollection<CDtItemControlData>();

            // Two print entries, LowResolutionQuality then HighResolutionQuality; the second is
            // the default.
            CDtItemControlData l_printingAllowedItemLowResolution = new CDtItemControlData();
            l_printingAllowedItemLowResolution.Name = System.Windows.Application.Current.TryFindResource("GL_FLV_0035_0017") as string;
            l_printingAllowedItemLowResolution.ID = (int)DtPdfPrintPermission.LowResolutionQuality;

            CDtItemControlData l_printingAllowedItemHighResolution = new CDtItemControlData();
            l_printingAllowedItemHighResolution.Name = System.Windows.Application.Current.TryFindResource("GL_FLV_0035_0018") as string;
            l_printingAllowedItemHighResolution.ID = (int)DtPdfPrintPermission.HighResolutionQuality;

            m_printingAllowedList.Add(l_printingAllowedItemLowResolution);
            m_printingAllowedList.Add(l_printingAllowedItemHighResolution);

            // 変更許可リストを作成

            m_changeAllowedList = new ObservableCollection<CDtItemControlData>();

            // Two edit-permission entries; the second, InsertDeleteCreateExtractRotateModifyPage,
            // is the default.
            CDtItemControlData l_changeAllowedItemCommentFormSign = new CDtItemControlData();
            l_changeAllowedItemCommentFormSign.Name = System.Windows.Application.Current.TryFindResource("GL_FLV_0035_0020") as string;
            l_changeAllowedItemCommentFormSign.ID = (int)DtPdfEditPermission.CommentFormFillFormSign;

            CDtItemControlData l_changeAllowedItemInsertDeleteCreate = new CDtItemControlData();
            l_changeAllowedItemInsertDeleteCreate.Name = System.Windows.Application.Current.TryFindResource("GL_FLV_0035_0021") as string;
            l_changeAllowedItemInsertDeleteCreate.ID = (int)DtPdfEditPermission.InsertDeleteCreateExtractRotateModifyPage;

            m_changeAllowedList.Add(l_changeAllowedItemCommentFormSign);
            m_changeAllowedList.Add(l_changeAllowedItemInsertDeleteCreate);

            // 内容のコピーリストを作成

            m_copyContentsList = new ObservableCollection<CDtItemControlData>();

            // Two copy entries, NotAllowed then Approve; Approve is the default.
            CDtItemControlData l_copyContentsItemCopyDisabled = new CDtItemControlData();
            l_copyContentsItemCopyDisabled.Name = System.Windows.Application.Current.TryFindResource("GL_FLV_0035_0023") as string;
            l_copyContentsItemCopyDisabled.ID = (int)DtPdfContentsCopyPermission.NotAllowed;

            CDtItemControlData l_copyContentsItemCopyEnabled = new CDtItemControlData();
            l_copyContentsItemCopyEnabled.Name = System.Windows.Application.Current.TryFindResource("GL_FLV_0035_0024") as string;
            l_copyContentsItemCopyEnabled.ID = (int)DtPdfContentsCopyPermission.Approve;

            m_copyContentsList.Add(l_copyContentsItemCopyDisabled);
            m_copyContentsList.Add(l_copyContentsItemCopyEnabled);
        }

        /// <summary>
        /// データを初期化
        /// </summary>
        private void initializeSearchablePdfDataList()
        {
            // 検索可能PDFの言語リスト追加
            m_ocrLanguageList = new ObservableCollection<CDtItemControlData>();
            
            // 検索可能PDFを利用可能する場合
            if (DtTiffSettingType.ImagedPdf.Equals(m_settingType) && CDtSearchablePdfData.Instance.IsEnabled )
            {
                // Entries are added only for the ImagedPdf type with searchable PDF enabled;
                // otherwise the list stays empty rather than null, so SelectedOCRLanguage's setter
                // never matches and its getter returns the configured default.
                foreach (KeyValuePair<string, DtOCRLanguage> l_item in CDtOCRSettingsData.Instance.DisplayLanguageItems)
                {
                    CDtItemControlData l_ocrLanguageData = new CDtItemControlData();
                    // Each key of DisplayLanguageItems is the resource key of the displayed name
                    // and each value becomes the item ID, in the order DisplayLanguageItems
                    // enumerates.
                    l_ocrLanguageData.Name = System.Windows.Application.Current.TryFindResource(l_item.Key) as string;
                    l_ocrLanguageData.ID = (int)l_item.Value;

                    m_ocrLanguageList.Add(l_ocrLanguageData);
                }
            }
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 圧縮設定リスト
        /// </summary>
        public ObservableCollection<CDtItemControlData> CompressionSettingsList
        {
            // The list getters return the instance's own collections, so adding or removing items
            // through them changes what the selection setters can match.
            get { return this.m_compressionSettingsList; }
        }

        /// <summary>
        /// 変更許可リスト
        /// </summary>
        public ObservableCollection<CDtItemControlData> ChangeAllowedList
        {
            get { return this.m_changeAllowedList; }
        }
        
        /// <summary>
        /// 互換性リスト
        /// </summary>
        public ObservableCollection<CDtItemControlData> CompatibilityList
        {
            get { return this.m_compatibilityList; }
        }

        /// <summary>
        /// 内容のコピーリスト
        /// </summary>
        public ObservableCollection<CDtItemControlData> CopyContentsList
        {
            get { return this.m_copyContentsList; }
        }

        /// <summary>
        /// OCR言語リスト
        /// </summary>
        public ObservableCollection<CDtItemControlData> OCRLanguageList
        {
            get { return this.m_ocrLanguageList; }
        }

        /// <summary>
        /// 編集権パスワード番号
        /// </summary>
        public string EditDocumentPassword
        {
            // Stored without checks or change notification; the string starts empty and is not
            // tied to RequireEditDocumentPassword.
            get { return this.m_editDocumentPassword; }
            set { m_editDocumentPassword = value; }
        }

        /// <summary>
        /// 文書を開くパスワード番号
        /// </summary>
        public string OpenDocumentPassword
        {
            // Like the edit password, this starts empty, raises no event and is not tied to
            // RequireOpenDocumentPassword.
            get { return this.m_openDocumentPassword; }
            set { m_openDocumentPassword = value; }
        }
        
        /// <summary>
        /// 印刷許可リスト
        /// </summary>
        public ObservableCollection<CDtItemControlData> PrintingAllowedList
        {
            get { return this.m_printingAllowedList; }
        }

        /// <summary>
        /// 文書を開く際にパスワード入力を要求する
        /// Default : false
        /// </summary>
        public bool RequirePassword
        {
            get{return this.m_requirePassword;}
            // PropertyChanged is raised only when the value actually changes, so reassigning the
            // same flag is silent.
            set
            {
                // 値を設定
                if (!Equals(this.m_requirePassword, value))
                {
                    this.m_requirePassword = value;
                    this.OnPropertyChanged(PROPERTY_NAME_REQUIRE_DOCUMENT_PASSWORD);
                }
            }
        }

        /// <summary>
        /// IDで圧縮設定を指定
        /// </summary>
        public DtPdfCompressionSettings SelectedCompressionSettings
        {
            // Returns the selected item's ID as the enum, or FavorFileSize when nothing is
            // selected, so callers always get a value.
            get
            {
                if (null != m_selectedCompressionSettings)
                {
                    return (DtPdfCompressionSettings)m_selectedCompressionSettings.ID;
                }

                return DtPdfCompressionSettings.FavorFileSize;
            }
            // Selects by ID; an ID with no entry is ignored and keeps the previous selection. No
            // PropertyChanged is raised here, so a view bound to SelectedCompressionSettingsData
            // is not notified of changes made through this property.
            set
            {
                // 選択された項目名と同じの項目を取得
                CDtItemControlData l_itemControlData = getUserSettingItemControlData(m_compressionSettingsList, (int)value);

                if (null != l_itemControlData)
                {
                    this.m_selectedCompressionSettings = l_itemControlData;
                }
            }
        }

        /// <summary>
        /// 圧縮設定選択値を指定
        /// </summary>
        public CDtItemControlData SelectedCompressionSettingsData
        {
            get { return this.m_selectedCompressionSettings; }
            // Raises PropertyChanged for SelectedCompressionSettingsData only when Equals reports
            // a different item; null is accepted and makes the enum getter report FavorFileSize.
            // IsTextRecognize selects compression through this setter.
            set
            {
                // 値を設定
                if (!Equals(this.m_selectedCompressionSettings, value))
                {
                    this.m_selectedCompressionSettings = value;
                    this.OnPropertyChanged(PROPERTY_NAME_SELECTED_COMPRESSION_SETTINGS);
                }
            }
        }

        /// <summary>
        /// IDで変更許可を指定
        /// </summary>
        public DtPdfEditPermission SelectedChangeAllowed
        {
            // Returns the selected edit permission, or InsertDeleteCreateExtractRotateModifyPage
            // when nothing is selected.
            get
            {
                if (null != m_selectedChangeAllowed)
                {
                    return (DtPdfEditPermission)m_selectedChangeAllowed.ID;
                }

                return DtPdfEditPermission.InsertDeleteCreateExtractRotateModifyPage;
            }
            // Unlike the compression setter, a match raises PropertyChanged for
            // SelectedChangeAllowedData, even when the same item is selected again.
            set
            {
                // 選択された項目名と同じの項目を取得
                CDtItemControlData l_itemControlData = getUserSettingItemControlData(m_changeAllowedList, (int)value);

                if (null != l_itemControlData)
                {
                    this.m_selectedChangeAllowed = l_itemControlData;
                    this.OnPropertyChanged(PROPERTY_NAME_SELECTED_CHANGE_ALLOWED);
                }
            }
        }

        /// <summary>
        /// 変更許可選択値を指定
        /// </summary>
        public CDtItemControlData SelectedChangeAllowedData
        {
            get { return this.m_selectedChangeAllowed; }
            // Stores the item without comparison and raises no event, so a view bound here gets no
            // notification from this setter.
            set
            {
                // 値を設定
                this.m_selectedChangeAllowed = value;
            }
        }

        /// <summary>
        /// IDで互換性を指定
        /// </summary>
        public DtPdfEncryptionLevel SelectedCompatibility
        {
            // Returns the selected encryption level, or Pdf128BitAes128Bit when nothing is
            // selected.
            get
            {
                if (null != m_selectedCompatibility)
                {
                    return (DtPdfEncryptionLevel)m_selectedCompatibility.ID;
                }

                return DtPdfEncryptionLevel.Pdf128BitAes128Bit;
            }
            // An ID with no entry is ignored; like the compression setter, a match raises no
            // PropertyChanged.
            set
            {
                // 選択された項目名と同じの項目を取得
                CDtItemControlData l_itemControlData = getUserSettingItemControlData(m_compatibilityList, (int)value);

                if (null != l_itemControlData)
                {
                    this.m_selectedCompatibility = l_itemControlData;
                }
            }
        }

        /// <summary>
        /// 互換性選択値を指定
        /// </summary>
        public CDtItemControlData SelectedCompatibilityData
        {
            get { return this.m_selectedCompatibility; }
            // Notifies under SelectedCompatibilityData only when Equals reports a different item.
            set
            {
                // 値を設定
                if (!Equals(this.m_selectedCompatibility, value))
                {
                    this.m_selectedCompatibility = value;
                    this.OnPropertyChanged(PROPERTY_NAME_SELECTED_COMPATIBILITY);
                }
            }
        }

        /// <summary>
        /// IDで内容のコピーを指定
        /// </summary>
        public DtPdfContentsCopyPermission SelectedCopyContents
        {
            // Returns the selected copy permission, or Approve when nothing is selected.
            get 
            {
                if (null != m_selectedCopyContents)
                {
                    return (DtPdfContentsCopyPermission)m_selectedCopyContents.ID;
                }

                return DtPdfContentsCopyPermission.Approve;
            }
            // A match raises PropertyChanged for SelectedCopyContentsData; an unknown ID leaves
            // the selection and raises nothing.
            set
            {
                // 選択された項目名と同じの項目を取得
                CDtItemControlData l_itemControlData = getUserSettingItemControlData(m_copyContentsList, (int)value);

                if (null != l_itemControlData)
                {
                    this.m_selectedCopyContents = l_itemControlData;
                    this.OnPropertyChanged(PROPERTY_NAME_SELECTED_COPY_CONTENTS);
                }
            }
        }

        /// <summary>
        /// 内容のコピー選択値を指定
        /// </summary>
        public CDtItemControlData SelectedCopyContentsData
        {
            get { return this.m_selectedCopyContents; }
            // Stores without comparison and raises no event.
            set
            {
                // 値を設定
                this.m_selectedCopyContents = value;
            }
        }

        /// <summary>
        /// IDで印刷許可を指定
        /// </summary>
        public DtPdfPrintPermission SelectedPrintingAllowed
        {
            // Returns the selected print permission, or HighResolutionQuality when nothing is
            // selected.
            get
            {
                if (null != m_selectedPrintingAllowed)
                {
                    return (DtPdfPrintPermission)m_selectedPrintingAllowed.ID;
                }

                return DtPdfPrintPermission.HighResolutionQuality;
            }
            // A match raises PropertyChanged for SelectedPrintingAllowedData; an unknown ID is
            // ignored.
            set
            {
                // 選択された項目名と同じの項目を取得
                CDtItemControlData l_itemControlData = getUserSettingItemControlData(m_printingAllowedList, (int)value);

                if (null != l_itemControlData)
                {
                    this.m_selectedPrintingAllowed = l_itemControlData;
                    this.OnPropertyChanged(PROPERTY_NAME_SELECTED_PRINTING_ALLOWED);
                }
            }
        }

        /// <summary>
        /// 印刷許可選択値を指定
        /// </summary>
        public CDtItemControlData SelectedPrintingAllowedData
        {
            get { return this.m_selectedPrintingAllowed; }
            // Stores without comparison and raises no event.
            set
            {
                // 値を設定
                m_selectedPrintingAllowed = value;
            }
        }

        /// <summary>
        /// OCR言語IDを指定
        /// </summary>
        public DtOCRLanguage SelectedOCRLanguage
        {
            // With no selection the default language is read from CDtOCRSettingsData on every call
            // rather than stored here.
            get
            {
                if (null != m_selectedOCRLanguage)
                {
                    return (DtOCRLanguage)m_selectedOCRLanguage.ID;
                }

                return CDtOCRSettingsData.Instance.DefaultOCRLanguage;
            }
            // Raises no PropertyChanged; when the language list is empty, because the type is not
            // ImagedPdf or searchable PDF is off, every value is ignored.
            set
            {
                // 選択された項目名と同じの項目を取得
                CDtItemControlData l_itemControlData = getUserSettingItemControlData(m_ocrLanguageList, (int)value);

                if (null != l_itemControlData)
                {
                    this.m_selectedOCRLanguage = l_itemControlData;
                }
            }
        }

        /// <summary>
        /// OCR言語を指定
        /// </summary>
        public CDtItemControlData SelectedOCRLanguageData
        {
            get { return this.m_selectedOCRLanguage; }
            // Notifies under SelectedOCRLanguageData only when Equals reports a different item.
            set
            {
                // 値を設定
                if (!Equals(this.m_selectedOCRLanguage, value))
                {
                    this.m_selectedOCRLanguage = value;
                    this.OnPropertyChanged(PROPERTY_NAME_SELECTED_OCRLANGUAGE);
                }
            }
        }

        /// <summary>
        /// 編集権パスワード入力を要求する
        /// Default : false
        /// </summary>
        public bool RequireEditDocumentPassword
        {
            get { return this.m_requireEditDocumentPassword; }
            // Raises PropertyChanged only on an actual change.
            set
            {
                // 値を設定
                if (!Equals(this.m_requireEditDocumentPassword, value))
                {
                    this.m_requireEditDocumentPassword = value;
                    this.OnPropertyChanged(PROPERTY_NAME_REQUIRE_EDIT_DOCUMENT_PASSWORD);
                }
            }
        }

        /// <summary>
        /// 文書を開く際にパスワード入力を要求する
        /// Default : false
        /// </summary>
        public bool RequireOpenDocumentPassword
        {
            get { return this.m_requireOpenDocumentPassword; }
            // Raises PropertyChanged only on an actual change.
            set
            {
                // 値を設定
                if (!Equals(this.m_requireOpenDocumentPassword, value))
                {
                    this.m_requireOpenDocumentPassword = value;
                    this.OnPropertyChanged(PROPERTY_NAME_REQUIRE_OPEN_DOCUMENT_PASSWORD);
                }
            }
        }

        /// <summary>
        /// TIFFをPDF変換するかどうか
        /// </summary>
        public bool IsConvertImagedPdf
        {
            get { return this.m_isConvertImagedPdf; }
            // Raises no PropertyChanged for itself, and only false has further effects: it clears
            // text recognition, orientation correction and skew correction, raising an event for
            // each flag that was on. Example: with all three on, setting false turns all three off
            // and raises three events; setting true changes nothing else.
            set
            {
                m_isConvertImagedPdf = value;

                // 文字を認識する・向きを自動補正する・傾きを自動補正するのチェックを戻す
                if(false == m_isConvertImagedPdf)
                {
                    // Clearing recognition also unmasks the high-resolution option in the TIFF
                    // settings; the compression choice made when recognition was enabled is left
                    // as it is.
                    if (m_isTextRecognize)
                    {
                        m_isTextRecognize = false;
                        OnPropertyChanged(PROPERTY_NAME_IS_TEXT_RECOGNIZE);

                        // 品質欄追加
                        if (null != m_imagedPdfSetting)
                        {
                            m_imagedPdfSetting.IsMaskHighResolution = m_isTextRecognize;
                        }
                    }
                    // The correction flags are cleared whether or not recognition was on, since
                    // their own setters apply no rules.
                    if (m_isOrientationCorrection)
                    {
                        m_isOrientationCorrection = false;
                        OnPropertyChanged(PROPERTY_NAME_IS_ORIENTATION_CORRECTION);
                    }
                    if (m_isSkewCorrection)
                    {
                        m_isSkewCorrection = false;
                        OnPropertyChanged(PROPERTY_NAME_IS_SKEW_CORRECTION);
                    }
                }
            }
        }

        /// <summary>
        /// TIFF設定情報
        /// </summary>
        public CDtTiffSettingsData ImagedPdfSetting
        {
            get { return this.m_imagedPdfSetting; }
            // The TIFF settings are null unless the type is ImagedPdf; this setter replaces them
            // without notification and without syncing IsMaskHighResolution to IsTextRecognize.
            set
            {
                this.m_imagedPdfSetting = value;
            }
        }

        /// <summary>
        /// Web表示用に最適化を設定するかどうか
        /// </summary>
        public bool IsLinearized
        {
            // Notifies with a literal name only when the value changes.
            get { return this.m_isLinearized; }
            set
            {
                // 値を設定
                if (!Equals(this.m_isLinearized, value))
                {
                    this.m_isLinearized = value;
                    this.OnPropertyChanged("IsLinearized");
                }
            }
        }

        /// <summary>
        /// 埋め込まれていないフォント
        /// </summary>
        public bool IsUnembeddedFont
        {
            // Notifies with a literal name only when the value changes.
            get { return this.m_isUnembeddedFont; }
            set
            {
                // 値を設定
                if (!Equals(this.m_isUnembeddedFont, value))
                {
                    this.m_isUnembeddedFont = value;
                    this.OnPropertyChanged("IsUnembeddedFont");
                }
            }
        }
        
        /// <summary>
        /// 文字を認識する
        /// </summary>
        public bool IsTextRecognize
        {
            get { return this.m_isTextRecognize; }
            // Side effects run on every assignment, even if the value is unchanged, and no
            // PropertyChanged is raised for IsTextRecognize itself.
            set
            {
                m_isTextRecognize = value;

                // 品質欄追加
                if (null != m_imagedPdfSetting)
                {
                    // The high-resolution option is masked while recognition is on and unmasked
                    // when it is off.
                    m_imagedPdfSetting.IsMaskHighResolution = m_isTextRecognize;
                }
                
                // Enabling recognition selects the ImageQualityEditViewpoint entry through
                // SelectedCompressionSettingsData, which notifies if the choice changes, and turns
                // image conversion on, so recognition is never left on with conversion off;
                // IsConvertImagedPdf's setter keeps the same pairing from the other side.
                if (m_isTextRecognize)
                {
                    // 文字を認識の場合，認識品質 >圧縮率を自動設定する
                    SelectedCompressionSettingsData = CompressionSettingsList.FirstOrDefault(data => (data.ID == (int)DtPdfCompressionSettings.ImageQualityEditViewpoint));

                    if (!m_isConvertImagedPdf)
                    {
                        m_isConvertImagedPdf = true;
                        OnPropertyChanged(PROPERTY_NAME_IS_CONVERT_IMAGE_PDF);
                    }
                }
                else
                {
                    // 文字を認識者はない場合，向きを自動補正するのチェックを戻す
                    if (m_isOrientationCorrection)
                    {
                        // Disabling recognition clears both correction flags, raising an event for
                        // each one that was on; the correction setters themselves can still turn
                        // them on while recognition is off.
                        m_isOrientationCorrection = false;
                        OnPropertyChanged(PROPERTY_NAME_IS_ORIENTATION_CORRECTION);
                    }
                    // 文字を認識者はない場合，傾きを自動補正するのチェックを戻す
                    if (m_isSkewCorrection)
                    {
                        m_isSkewCorrection = false;
                        OnPropertyChanged(PROPERTY_NAME_IS_SKEW_CORRECTION);
                    }
                }
            }
        }
        
        /// <summary>
        /// 向きを自動補正するかどうか
        /// </summary>
        public bool IsOrientationCorrection
        {
            get { return this.m_isOrientationCorrection; }
            // Plain storage with no event and no coupling; only the IsTextRecognize and
            // IsConvertImagedPdf setters clear this flag.
            set
            {
                m_isOrientationCorrection = value;
            }
        }

        /// <summary>
        /// 傾きを自動補正するかどうか
        /// </summary>
        public bool IsSkewCorrection
        {
            get { return this.m_isSkewCorrection; }
            // Plain storage with no event; cleared only by the IsTextRecognize and
            // IsConvertImagedPdf setters.
            set
            {
                m_isSkewCorrection = value;
            }
        }

        /// <summary>
        ///  PDF/A変換するかどうか
        /// </summary>
        public DtPdfAVersion ConvertPdfAVersion
        {
            get { return this.m_convertPdfAVersion; }
            // Notifies with a literal name only when the version changes.
            set
            {
                // 値を設定
                if (!Equals(this.m_convertPdfAVersion, value))
                {
                    m_convertPdfAVersion = value;
                    OnPropertyChanged("ConvertPdfAVersion");
                }
            }
        }

        /// <summary>
        /// 製品形態
        /// </summary>
        public DtTiffSettingType SettingType
        {
            // Fixed by the constructors; it decides whether TIFF settings are created and whether
            // the OCR language list is filled.
            get { return m_settingType; }
        }
        #endregion
    }
}
