/*
 * Backs a save dialog that stores a file in the Therefore folder. It holds the file name, the file
 * types parsed from a filter string, the selected type, the export-range choice, and one
 * detail-settings object per file type; the window binds to these and to three commands.
 * ExportType is recomputed from the selected file type on every read, and that value decides which
 * detail-settings entry is current, which settings dialog opens, and which messages the save path
 * shows. Saving runs in order: export-range check, TIFF compression check, extension append,
 * file-name rule check, PDF password check, then closing the owner window with a true result.
 * OwnerWindow must be assigned before any command runs, because every message box and sub-dialog
 * is parented to it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.CommonUI.Controls.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.CommonUI.SettingDialog;
using Selnevel.elroVo.Common.Therefore;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Internal;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog
{
    /// <summary>
    /// Thereforeセーブダイアログのデータ
    /// </summary>
    public class CDtThereforeSaveFileData : INotifyPropertyChanged
    {
        /// <summary>
        /// ログ向けクラス名
        /// </summary>
        private const string LOG_CLASSNAME = "CDtThereforeSaveFileData";
        /// <summary>
        /// 禁則文字データ
        /// </summary>
        private CDtRestrictData m_restrictData;
        /// <summary>
        /// ファイル名
        /// </summary>
        private String _fileName;
        /// <summary>
        /// エクスポート設定に指定するファイルタイプ
        /// </summary>
        private DtDetailSettingsControlType _exportType;
        /// <summary>
        /// ファイルタイプリスト
        /// </summary>
        private Collection<CDtFileTypeData> _fileTypeList;
        /// <summary>
        /// ファイルタイプ選択中インデックス
        /// </summary>
        private Int32 _fileTypeSelectedIndex;
        /// <summary>
        /// エクスポート範囲指定対応の場合True
        /// </summary>
        private Boolean _isSupportedExportRange;
        /// <summary>
        /// エクスポート範囲指定
        /// </summary>
        private DtOutputRangeMode _currentOutputRangeMode = DtOutputRangeMode.DtAll;
        /// <summary>
        /// エクスポート範囲(文字列)
        /// </summary>
        private string _exportRange = string.Empty;
        /// <summary>
        /// エクスポート範囲 全てを選択
        /// </summary>
        private bool _isExportRangeSelectAll;
        /// <summary>
        /// 詳細設定を行った場合True
        /// </summary>
        private bool _isExecutedDetailSetting;
        /// <summary>
        /// 保存コマンド
        /// </summary>
        private ICommand _executeSaveCommand;
        /// <summary>
        /// 詳細設定コマンド
        /// </summary>
        private ICommand m_detailSettingCommand;
        /// <summary>
        /// ファイルタイプ選択変更時のコマンド
        /// </summary>
        private ICommand m_fileTypeSelectionChangedCommand;
        /// <summary>
        /// 詳細設定項目
        /// </summary>
        private IList<IDtSettingDialogData> m_detailSettingsDataList = new List<IDtSettingDialogData>();

        // ApplicationLayer と関連のあるプロパティ

        /// <summary>
        /// このクラスは親ウィンドウのオーナー取得処理を持たないので親ウィンドウが確定した時点で外部から委譲してもらう
        /// </summary>
        internal Func<Window> OwnerWindow 
        { 
            // The getter is private, so only this class can call the delegate; outside code can
            // only supply it.
            private get; 
            set; 
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtThereforeSaveFileData()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_fileTypeFilter">保存ファイルタイプ</param>
        internal CDtThereforeSaveFileData(String i_fileTypeFilter)
        {
            // FileTypeList creates its collection on first read and never replaces it, so the
            // entries filled in here stay in the instance that later reads and bindings use.
            CDtBrowserFileUtility.SetFileTypeStringToData(i_fileTypeFilter, this.FileTypeList);
        }

        /// <summary>
        /// PropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// PropertyChanged発行
        /// </summary>
        /// <param name="i_information">プロパティ名</param>
        protected void OnPropertyChanged(String i_information)
        {
            // Nothing is subscribed during construction, so notifications raised then are dropped.
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(i_information));
            }
        }
		
        /// <summary>
        /// このクラスの文字列化
        /// </summary>
        /// <returns>このクラスを文字列化したもの</returns>
        public override string ToString()
        {
            var ret = String.Empty;

            // Every value is read through its property getter, so ExportType is recomputed and
            // DetailSettingsData runs the logged index lookup; any exception is rethrown after ret
            // is reset.
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
                sb.AppendFormat(CultureInfo.CurrentCulture, " FileName: {0}", this.FileName);
                sb.AppendFormat(CultureInfo.CurrentCulture, " ExportType: {0}", this.ExportType);
                sb.AppendFormat(CultureInfo.CurrentCulture, " FileTypeList: {0}", this.FileTypeList);
                sb.AppendFormat(CultureInfo.CurrentCulture, " FileTypeSelectedIndex: {0}", this.FileTypeSelectedIndex);
                sb.AppendFormat(CultureInfo.CurrentCulture, " IsSupportedExportRange: {0}", this.IsSupportedExportRange);
                sb.AppendFormat(CultureInfo.CurrentCulture, " CurrentOutputRangeMode: {0}", this.CurrentOutputRangeMode);
                sb.AppendFormat(CultureInfo.CurrentCulture, " ExportRange: {0}", this.ExportRange);
                sb.AppendFormat(CultureInfo.CurrentCulture, " IsExportRangeSelectAll: {0}", this.IsExportRangeSelectAll);
                sb.AppendFormat(CultureInfo.CurrentCulture, " CheckExportRangeHandler: {0}", this.CheckExportRangeHandler);
                sb.AppendFormat(CultureInfo.CurrentCulture, " IsVisibleDetailSetting: {0}", this.IsVisibleDetailSetting);
                sb.AppendFormat(CultureInfo.CurrentCulture, " IsExecutedDetailSetting: {0}", this.IsExecutedDetailSetting);
                sb.AppendFormat(CultureInfo.CurrentCulture, " DetailSettingsData: {0}", this.DetailSettingsData);
                sb.AppendFormat(CultureInfo.CurrentCulture, " CanEncryptOperation: {0}", this.CanEncryptOperation);
                ret = sb.ToString();
            }
            catch (Exception)
            {
                ret = String.Empty;
                throw;
            }

            return ret;
        }

        #region アクセサメソッドとプロパティ

        /// <summary>
        /// ファイル名
        /// </summary>
        public String FileName
        {
            get { return _fileName; }
            set
            {
                // Notifies only on a real change, so assigning the same name raises no event.
                if (this._fileName != value)
                {
                    this._fileName = value;
                    OnPropertyChanged("FileName");
                }
            }
        }

        /// <summary>
        /// エクスポート設定に指定するファイルタイプ
        /// </summary>
        [CLSCompliant(false)]
        public DtDetailSettingsControlType ExportType
        {
            get
            {
                // Each read overwrites the backing field with a fresh value: None for an empty
                // list, otherwise the converted type of the selected entry, which requires
                // FileTypeSelectedIndex to be a valid index whenever the list has entries.
                return this._exportType = FileTypeList == null || FileTypeList.Any() == false ? DtDetailSettingsControlType.None : CDtBrowserFileUtility.ConvertExportType(FileTypeList[FileTypeSelectedIndex]);
            }
            private set
            {
                if (this._exportType != value)
                {
                    this._exportType = value;
                    OnPropertyChanged("ExportType");
                }
            }
        }

        /// <summary>
        /// ファイルタイプリストの取得、設定を行います。
        /// </summary>
        public Collection<CDtFileTypeData> FileTypeList
        {
            get
            {
                // Created on first access; there is no setter, so callers fill this one collection
                // in place.
                if (_fileTypeList == null)
                {
                    _fileTypeList = new Collection<CDtFileTypeData>();
                    OnPropertyChanged("FileTypeList");
                }
                return this._fileTypeList;
            }
        }

        /// <summary>
        /// ファイルタイプ選択中インデックス
        /// </summary>
        public Int32 FileTypeSelectedIndex
        {
            get { return _fileTypeSelectedIndex; }
            set
            {
                if (this._fileTypeSelectedIndex != value)
                {
                    this._fileTypeSelectedIndex = value;
                    OnPropertyChanged("FileTypeSelectedIndex");
                    // ExportType is derived from the index, so bindings on it are also told to
                    // refresh.
                    OnPropertyChanged("ExportType");
                }
            }
        }

        /// <summary>
        /// エクスポート範囲指定対応の場合True
        /// </summary>
        public Boolean IsSupportedExportRange
        {
            get { return _isSupportedExportRange; }
            set
            {
                if (this._isSupportedExportRange != value)
                {
                    this._isSupportedExportRange = value;
                    OnPropertyChanged("IsSupportedExportRange");
                }
            }
        }

        /// <summary>
        /// エクスポート範囲指定
        /// </summary>
        [CLSCompliant(false)]
        public DtOutputRangeMode CurrentOutputRangeMode
        {
            get { return _currentOutputRangeMode; }
            set
            {
                if (this._currentOutputRangeMode != value)
                {
                    this._currentOutputRangeMode = value;
                    OnPropertyChanged("CurrentOutputRangeMode");
                }
            }
        }

        /// <summary>
        /// エクスポート範囲(文字列)
        /// </summary>
        public string ExportRange
        {
            get { return _exportRange; }
            set
            {
                if (this._exportRange != value)
                {
                    this._exportRange = value;
                    OnPropertyChanged("ExportRange");
                }
            }
        }

        /// <summary>
        /// 範囲選択
        /// </summary>
        public bool IsExportRangeSelectAll
        {
            get { return _isExportRangeSelectAll; }
            set
            {
                // The setter stores the assigned value, notifies, then stores its negation and
                // notifies again. Assigning true therefore leaves false stored, while bound
                // controls first see true and then false.
                this._isExportRangeSelectAll = value;
                OnPropertyChanged("IsExportRangeSelectAll");
                this._isExportRangeSelectAll = !value;
                OnPropertyChanged("IsExportRangeSelectAll");
            }
        }

        /// <summary>
        /// エクスポート範囲チェック用ハンドラ
        /// </summary>
        public CheckExportRangeHandler CheckExportRangeHandler { get; set; }

        /// <summary>
        /// ダイアログの詳細設定項目を表示する場合True
        /// </summary>
        public Boolean IsVisibleDetailSetting
        {
            get
            {
                // Returns false when no valid entry is selected; for example, with 3 entries and
                // index 3, Count 3 < 4 gives false.
                if (FileTypeList == null || FileTypeSelectedIndex < 0 || FileTypeList.Count < FileTypeSelectedIndex + 1) { return false; }

                // With a valid selection, the detail-settings button is shown only for file types
                // that map to a detail-settings control.
                return ExportType == DtDetailSettingsControlType.None ? false : true;
            }
        }

        /// <summary>
        /// 詳細設定を行った場合True
        /// </summary>
        public Boolean IsExecutedDetailSetting { get { return _isExecutedDetailSetting; } }

        /// <summary>
        /// 暗号化できる場合True
        /// </summary>
        public Boolean CanEncryptOperation { get; set; }

        /// <summary>
        /// 設定値取得
        /// </summary>
        public IDtSettingDialogData DetailSettingsData
        {
            get
            {
                IDtSettingDialogData value = null;

                // -1 or an index beyond the list gives null, so callers must handle a missing
                // settings object.
                int index = getCurrentDetailSettingsDataIndex();
                if (index != -1 && index < m_detailSettingsDataList.Count)
                {
                    value = m_detailSettingsDataList[index];
                }

                return value;
            }

            private set
            {
                // If no entry matches the current type, the assignment is dropped without notice.
                int index = getCurrentDetailSettingsDataIndex();
                if (index != -1 && index < m_detailSettingsDataList.Count)
                {
                    m_detailSettingsDataList[index] = value;
                }
            }
        }

        /// <summary>
        /// 設定値を追加
        /// </summary>
        /// <param name="i_settingsData">設定値</param>
        public void AddDetailSettingsDataList(IDtSettingDialogData i_settingsData)
        {
            // Null entries are skipped. When exactly one entry is added, it is used for every file
            // type, because the index lookup returns 0 without checking its type.
            if (i_settingsData != null)
            {
                m_detailSettingsDataList.Add(i_settingsData);
            }
        }

        /// <summary>
        /// ファイル名の検証
        /// </summary>
        /// <param name="i_fileName">ファイル名</param>
        /// <returns>True:処理成功<br/>False:処理失敗</returns>
        private bool fileNameCheck(String i_fileName)
        {
            // thereforeRootPath stays 0 until the root path has been read, so the length limit
            // shown in the message is reduced by the root only once that length is known.
            var result = true;
            var thereforeRootPath = 0;

            try
            {
                // The restriction rules are read once from a resource embedded in the assembly
                // that holds CDtThereforeUtility, then kept in the field for later checks.
                if (m_restrictData == null)
                {
                    //禁則文字データ取得
                    using (TextReader inTextReader = new StreamReader(Assembly.GetAssembly(typeof(CDtThereforeUtility)).GetManifestResourceStream("Selnevel.elroVo.Common.Therefore.NameRestrict.xml")))
                    {
                        XDocument xDoc = XDocument.Load(inTextReader, LoadOptions.PreserveWhitespace);
                        // XDocument.ToString leaves out the XML declaration, so it is prepended to
                        // pass the complete document text.
                        m_restrictData = new CDtRestrictData(xDoc.Declaration.ToString() + xDoc.ToString());
                    }
                }

                // テキスト文字列チェック
                m_restrictData.FileNameRules.CanUseCharacter(i_fileName);

                // Thereforeルートパスを取得
                var thereforeRoot = CDtThereforeUtility.GetThereforeDirectoryPath();

                // The extra 1 counts the separator that Path.Combine inserts; a 20-character root
                // gives 21.
                thereforeRootPath = thereforeRoot.Length + 1;

                // 保存するフルパスのファイル名を作成
                var fullPath = Path.Combine(thereforeRoot, i_fileName);

                // フルパスチェック
                m_restrictData.FileNameCheck(fullPath);
            }
            catch (CDtAddressMaxLengthOverException ex)
            {
                //20019	MG_ITE_0173	%s文字を超えています。
                var length = ex.AddressMaxLength - thereforeRootPath;
                // The limit shown is the name's share of the maximum path; for example, a maximum
                // of 255 with a 20-character root shows 234.
                CDtCommonMessageBox.ShowMessageBox(this.OwnerWindow.Invoke(), "MG_ITE_0173",
                    new string[] 
                    { 
                        length.ToString(CultureInfo.CurrentCulture)
                        , CDtCommonMessageBox.FormatWarningCode("ICU", Convert.ToInt32(CDtDefines.DtErrorCode.TextMaxLengthOver, CultureInfo.InvariantCulture))
                    });
                result = false;
            }
            catch (CDtInvalidPartStringException ex)
            {
                //17315	MG_FLV_0047	禁則文字(%s)が含まれています。
                CDtCommonMessageBox.ShowMessageBox(this.OwnerWindow.Invoke(), "MG_FLV_0047",
                    new string[] 
                    { 
                        ex.InvalidPartString
                        , CDtCommonMessageBox.FormatWarningCode("ICU", Convert.ToInt32(CDtDefines.DtErrorCode.InvalidPartString, CultureInfo.InvariantCulture))
                    });
                result = false;
            }
            catch (CDtInvalidPrefixStringException ex)
            {
                //17315	MG_FLV_0069	禁則文字(%s)が部分文字列の先頭に含まれています。
                CDtCommonMessageBox.ShowMessageBox(this.OwnerWindow.Invoke(), "MG_FLV_0069",
                    new string[] 
                    { 
                        ex.InvalidPrefixString
                        , CDtCommonMessageBox.FormatWarningCode("ICU", Convert.ToInt32(CDtDefines.DtErrorCode.InvalidPrefixString, CultureInfo.InvariantCulture))
                    });
                result = false;
            }
            catch (CDtInvalidPostfixStringException ex)
            {
                //17315	MG_FLV_0070	禁則文字(%s)が部分文字列の末尾に含まれています。
                CDtCommonMessageBox.ShowMessageBox(this.OwnerWindow.Invoke(), "MG_FLV_0070",
                    new string[] 
                    { 
                        ex.InvalidPostfixString
                        , CDtCommonMessageBox.FormatWarningCode("ICU", Convert.ToInt32(CDtDefines.DtErrorCode.InvalidPostfixString, CultureInfo.InvariantCulture))
                    });
                result = false;
            }
            catch (CDtInvalidContinuedStringException ex)
            {
                //17315	MG_FLV_0071	禁則文字(%s)が連続しています。
                CDtCommonMessageBox.ShowMessageBox(this.OwnerWindow.Invoke(), "MG_FLV_0071",
                    new string[] 
                    { 
                        ex.InvalidContinuedString
                        , CDtCommonMessageBox.FormatWarningCode("ICU", Convert.ToInt32(CDtDefines.DtErrorCode.InvalidContinuedString, CultureInfo.InvariantCulture))
                    });
                result = false;
            }
            catch (CDtInvalidPerfectStringException ex)
            {
                //17315	MG_FLV_0072	禁則文字(%s)が部分文字列として含まれています。
                CDtCommonMessageBox.ShowMessageBox(this.OwnerWindow.Invoke(), "MG_FLV_0072",
                    new string[] 
                    { 
                        ex.InvalidPerfectString
                        , CDtCommonMessageBox.FormatWarningCode("ICU", Convert.ToInt32(CDtDefines.DtErrorCode.invalidPerfectString, CultureInfo.InvariantCulture))
                    });
                result = false;
            }

            // Exception types not listed above are not caught here and reach the caller of
            // executeSave.
            return result;
        }

        /// <summary>
        /// PDF設定ダイアログ表示
        /// </summary>
        private void showPdfSettingDialog()
        {
            // The as-cast yields null when the current settings are not PDF, in which case nothing
            // is shown.
            CDtPdfSettingsData data = this.DetailSettingsData as CDtPdfSettingsData;
            if (data != null)
            {
                // PDF設定ダイアログ表示
                CDtPdfSettingDialog dialog = new CDtPdfSettingDialog(this.OwnerWindow.Invoke(), data, data.SettingType, this.CanEncryptOperation);
                bool? dialogResult = dialog.ShowDialog();

                // ShowDialog returns a nullable bool; only an explicit true commits the edited
                // settings.
                if (dialogResult.HasValue)
                {
                    if (dialogResult == true)
                    {
                        // Stays true for the rest of this object's life; nothing shown resets it.
                        this._isExecutedDetailSetting = true;
                        // The private setter replaces the list entry at the current type's index.
                        this.DetailSettingsData = dialog.PdfSettingsData;
                    }
                }
            }
        }

        /// <summary>
        /// Office設定ダイアログ表示
        /// </summary>
        private void showOOXmlSettingDialog()
        {
            // Like the PDF path, the stored settings object itself is handed to the Office dialog.
            CDtOOXmlSettingsData data = this.DetailSettingsData as CDtOOXmlSettingsData;
            if (data != null)
            {
                // Office設定ダイアログ表示
                CDtOOXmlSettingDialog dialog = new CDtOOXmlSettingDialog(this.OwnerWindow.Invoke(), data);
                bool? dialogResult = dialog.ShowDialog();

                if (dialogResult.HasValue)
                {
                    if (dialogResult == true)
                    {
                        this._isExecutedDetailSetting = true;
                        this.DetailSettingsData = dialog.OOXmlSettingsData;
                    }
                }
            }
        }

        /// <summary>
        /// JPEG設定ダイアログ表示
        /// </summary>
        private void showJpegSettingDialog()
        {
            CDtJpegSettingsData data = this.DetailSettingsData as CDtJpegSettingsData;
            if (data != null)
            {
                // JPEG and TIFF hand the dialog the result of Clone rather than the stored object,
                // and the stored entry is replaced only when the dialog returns true.
                var dialog = new CDtJpegSettingDialog(this.OwnerWindow.Invoke(), data.Clone() as CDtJpegSettingsData);
                var dialogResult = dialog.ShowDialog();

                // Comparing the nullable result with true treats null and false alike, as cancel.
                if (dialogResult == true)
                {
                    this._isExecutedDetailSetting = true;
                    this.DetailSettingsData = dialog.JpegSettingsData;
                }
            }
        }

        /// <summary>
        /// TIFF設定ダイアログ表示
        /// </summary>
        private void showTiffSettingDialog()
        {
            CDtTiffSettingsData data = this.DetailSettingsData as CDtTiffSettingsData;
            if (data != null)
            {
                // Same pattern as JPEG: the dialog edits the Clone result, and the entry is
                // replaced only on a true result.
                var dialog = new CDtTiffSettingDialog(this.OwnerWindow.Invoke(), data.Clone() as CDtTiffSettingsData);
                var dialogResult = dialog.ShowDialog();

                if (dialogResult == true)
                {
                    this._isExecutedDetailSetting = true;
                    this.DetailSettingsData = dialog.TiffSettingData;
                }
            }
        }

        /// <summary>
        /// PDFパスワードの正しいチェック
        /// </summary>
        /// <returns>True:正しい, False:正しくない</returns>
        private bool IsCorrectSetPassword
        {
            get
            {
                bool ret = true;
                CDtPdfSettingsData pdfSetting = this.DetailSettingsData as CDtPdfSettingsData;
                // Non-PDF settings always count as correct; PDF settings fail only when a password
                // is required yet null or empty.
                if (pdfSetting != null)
                {
                    //どちらかのパスワードが正しくない場合
                    if ((pdfSetting.RequireOpenDocumentPassword == true && String.IsNullOrEmpty(pdfSetting.OpenDocumentPassword)) ||
                        (pdfSetting.RequireEditDocumentPassword == true && String.IsNullOrEmpty(pdfSetting.EditDocumentPassword)))
                    {
                        ret = false;
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// 現在の詳細設定のリスト上でのインデックスを取得する
        /// </summary>
        /// <returns>リスト上での詳細設定データのインデックス</returns>
        private int getCurrentDetailSettingsDataIndex()
        {
            // -1 means no matching entry, which callers treat as absent settings.
            int index = -1;

            string signatureMethodName = LOG_CLASSNAME + "." + CIwLogger.GetMethodName("getCurrentDetailSettingsDataIndex");

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(signatureMethodName);

                // An empty list gives -1, and a single entry is used whatever its type.
                if (0 < this.m_detailSettingsDataList.Count)
                {
                    if (this.m_detailSettingsDataList.Count == 1)
                    {
                        index = 0;
                    }
                    else
                    {
                        Type type = null;

                        // With several entries, only TIFF and JPEG can be told apart by type; any
                        // other export type throws, and the catch below logs it and returns -1.
                        switch (this.ExportType)
                        {
                            case DtDetailSettingsControlType.Tiff:
                                type = typeof(CDtTiffSettingsData);
                                break;

                            case DtDetailSettingsControlType.Jpeg:
                                type = typeof(CDtJpegSettingsData);
                                break;

                            default:
                                throw new NotImplementedException("画像以外の詳細設定データが複数存在している");
                        }

                        // Matches the exact runtime type, so a subclass of the settings type is
                        // not found; the first match wins.
                        IDtSettingDialogData target = this.m_detailSettingsDataList.FirstOrDefault(x => x.GetType() == type);
                        if (target != null)
                        {
                            index = this.m_detailSettingsDataList.IndexOf(target);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                index = -1;
            }
            finally
            {
                // The result is logged on every exit, including the error path.
                CDtDefines.Logger.LogLocalFunctionEnd(signatureMethodName, "Return = {0}"
                    , index
                    );
            }

            return index;
        }

        #endregion

        #region Command

        #region 保存操作

        /// <summary>
        /// 保存操作
        /// </summary>
        public ICommand ExecuteSaveCommand
        {
            get
            {
                if (_executeSaveCommand == null)
                {
                    // Created once and cached; canExecuteSave always allows saving, so all checks
                    // happen inside executeSave.
                    _executeSaveCommand = new CDtRelayCommand(executeSave, canExecuteSave);
                }

                return _executeSaveCommand;
            }
        }

        /// <summary>
        /// 保存処理
        /// </summary>
        /// <param name="param">パラメータ</param>
        private void executeSave(object param)
        {
            // OwnerWindow must already be set; invoking a null delegate throws here before any
            // check runs.
            Window window = this.OwnerWindow.Invoke();

            #region エクスポート範囲チェック

            // The range is checked only when ranges are supported, the mode is not All, and a
            // handler is attached; otherwise the save continues.
            if (_isSupportedExportRange)
            {
                if (_currentOutputRangeMode != DtOutputRangeMode.DtAll)
                {
                    if (CheckExportRangeHandler != null)
                    {
                        DtCheckOutputRangeResult checkResult = this.CheckExportRangeHandler(new CDtOutputRange(_currentOutputRangeMode, _exportRange));
                        if (checkResult != DtCheckOutputRangeResult.Valid)
                        {
                            string message = string.Empty;
                            // Defaults used if the mode matches no case below, which leaves the
                            // message id empty.
                            CDtDefines.DtErrorCode errorType = CDtDefines.DtErrorCode.ExportPdfError;
                            switch (_currentOutputRangeMode)
                            {
                                case DtOutputRangeMode.DtIndex:
                                    // A PAGE result of EmptyChapter has its own message; every
                                    // other failing PAGE result shares one.
                                    message = (checkResult == DtCheckOutputRangeResult.EmptyChapter) ? "MG_ITE_0194" : "MG_ITE_0192";
                                    errorType = CDtDefines.DtErrorCode.ExportPdfError;
                                    break;
                                case DtOutputRangeMode.DtSearch:
                                    message = "MG_ITE_0107";
                                    errorType = CDtDefines.DtErrorCode.ExportPdfError;
                                    break;
                                case DtOutputRangeMode.DtRange:
                                    // A failing range message depends on the target format: Office
                                    // output gets its own message and code, and every other format
                                    // uses the image ones.
                                    if (ExportType == DtDetailSettingsControlType.Office)
                                    {
                                        message = "MG_ITE_0197";
                                        errorType = CDtDefines.DtErrorCode.ExportOfficeError;
                                    }
                                    else
                                    {
                                        message = "MG_ITE_0172";
                                        errorType = CDtDefines.DtErrorCode.ExportImageError;
                                    }
                                    break;
                                default:
                                    break;
                            }
                            // エクスポート範囲にエラーがある場合
                            CDtCommonMessageBox.ShowMessageBox
                                (
                                window,
                                message,
                                new string[]
                                        {
                                            CDtCommonMessageBox.FormatWarningCode("ICU", (int)errorType)
                                        }
                                );
                            // Assigned true so bound controls react (see the setter), and return
                            // keeps the dialog open for correction.
                            IsExportRangeSelectAll = true;
                            return;
                        }
                    }
                }
            }
            else
            {
                // Written to the field directly, so no change notification is raised.
                _exportRange = string.Empty;
            }

            #endregion

            if (this.ExportType == DtDetailSettingsControlType.Tiff)
            {
                CDtTiffSettingsData tiffSettingsData = this.DetailSettingsData as CDtTiffSettingsData;
                if (tiffSettingsData != null)
                {
                    // TIFF with JPEG 2000 compression is refused before the name is checked, and
                    // the dialog stays open.
                    if (tiffSettingsData.SelectedCompressionSetting == DtTiffCopmpressionFormat.Jpeg2000)
                    {
                        // メソッドエラー
                        CDtCommonMessageBox.ShowMessageBox(window, "MG_ITE_0182"
                                                           , new string[] { string.Empty }
                                                           );
                        return;
                    }
                }
            }

            // A null or empty name does nothing: no message, and the dialog stays open.
            if (!String.IsNullOrEmpty(_fileName))
            {
                // The extension for the selected type is added first, so the rule check below sees
                // the final name; this indexes the list directly and needs a valid selection.
                this.FileName = CDtBrowserFileUtility.GetAppendExtensionFileName(_fileName, this._fileTypeList[this._fileTypeSelectedIndex]);
                // ファイル名の検証
                if (fileNameCheck(_fileName))
                {
                    // An incomplete PDF password reopens the PDF dialog once; if it is still
                    // incomplete, the save is abandoned without a message.
                    if (!IsCorrectSetPassword)
                    {
                        // PDF設定ダイアログ表示
                        showPdfSettingDialog();
                        if (!IsCorrectSetPassword)
                        {
                            return;
                        }
                    }
                    // Setting DialogResult on a window shown with ShowDialog closes it and returns
                    // true to its caller.
                    window.DialogResult = true;
                }
            }
        }

        /// <summary>
        /// 保存実行可否
        /// </summary>
        /// <param name="param">パラメータ</param>
        /// <returns>実行可能な場合True、実行不可な場合False。</returns>
        private bool canExecuteSave(object param)
        {
            return true;
        }

        #endregion

        #region 詳細設定操作

        /// <summary>
        /// 詳細設定操作
        /// </summary>
        public ICommand DetailSettingCommand
        {
            get
            {
                if (m_detailSettingCommand == null)
                {
                    // Can-execute follows button visibility, so the command is disabled when the
                    // selected type has no detail settings.
                    m_detailSettingCommand = new CDtRelayCommand(executeSetting, canExecuteDetailSetting);
                }

                return m_detailSettingCommand;
            }
        }

        /// <summary>
        /// 詳細設定処理
        /// </summary>
        /// <param name="param">パラメータ</param>
        private void executeSetting(object param)
        {
            // Each case opens the sub-dialog that casts DetailSettingsData to its own settings
            // class; a mismatch is ignored silently.
            switch (this.ExportType)
            {
                case DtDetailSettingsControlType.Pdf:
                    showPdfSettingDialog();
                    break;
                case DtDetailSettingsControlType.Office:
                    showOOXmlSettingDialog();
                    break;
                case DtDetailSettingsControlType.Tiff:
                    showTiffSettingDialog();
                    break;
                case DtDetailSettingsControlType.Jpeg:
                    showJpegSettingDialog();
                    break;
                default:
                    // ここを通ることは無い
                    CDtDefines.Logger.LogError("予期しないExportType指定");
                    break;
            }
        }

        /// <summary>
        /// 詳細設定実行可否
        /// </summary>
        /// <param name="param">パラメータ</param>
        /// <returns>実行可能な場合True、実行不可な場合False。</returns>
        private bool canExecuteDetailSetting(object param)
        {
            // 詳細設定ボタンの表示有無で判定
            return this.IsVisibleDetailSetting;
        }

        /// <summary>
        /// ファイルタイプ選択変更時のコマンド
        /// </summary>
        public ICommand FileTypeSelectionChangedCommand
        {
            get
            {
                if (m_fileTypeSelectionChangedCommand == null)
                {
                    m_fileTypeSelectionChangedCommand = new CDtRelayCommand(fileTypeSelectionChangedExecute);
                }

                return m_fileTypeSelectionChangedCommand;
            }
        }

        /// <summary>
        /// ファイルタイプ選択時の処理
        /// </summary>
        /// <param name="param">パラメータ</param>
        private void fileTypeSelectionChangedExecute(object param)
        {
            // A parameter that is not SelectionChangedEventArgs passes null to the helper.
            selectionChangedAppendExtension(param as System.Windows.Controls.SelectionChangedEventArgs);
            // Visibility depends on the selected type; the ExportType notification already comes
            // from the index setter.
            this.OnPropertyChanged("IsVisibleDetailSetting");
        }

        /// <summary>
        /// ファイル保存ダイアログのフィルタ変更時の拡張子付加処理
        /// </summary>
        /// <param name="e">OnSelectionChanged実行時の引数</param>
        private void selectionChangedAppendExtension(System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Relies on the binding having already written the new selection into the index before
            // this command runs.
            CDtFileTypeData dtFileTypeData = this._fileTypeList[this._fileTypeSelectedIndex];

            this.FileName = CDtBrowserFileUtility.GetFileNameSelectionChanged(e, this.FileName, dtFileTypeData);
        }

        #endregion

        #endregion
    }
}
