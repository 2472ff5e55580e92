/*
 * Carries the settings for one scan: TWAIN driver, naming, image order and rotation, save options,
 * folders, and per-format settings for searchable PDF, Word and Excel. Every member except
 * StorageFormat is a plain auto-property with no checks. StorageFormat falls back to Binder when
 * the chosen format is not currently enabled.
 */
using System;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.CommonUI.SettingDialog;
using Selnevel.elroVo.Common.Scan.Twain;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// スキャンパラメータ。
    /// </summary>
    public class CDtScanParameters
    {
        public string TwainDriverName { get; set; }

        private DtStorageFormatType m_storageFormat;
        public DtStorageFormatType StorageFormat
        {
            get
            {
                return this.m_storageFormat;
            }
            set
            {
                // 表示設定、ライセンスの状態が変更されている場合があるため、
                // 保存形式の値がライセンス、表示設定に合致しているかを更新時にチェックする
                if ((DtStorageFormatType.SPdf.Equals(value)
                        && (false == CDtSearchablePdfData.Instance.IsEnabled))
                    || ((DtStorageFormatType.Word.Equals(value)
                            && (false == CDtOOXMLData.Instance.IsEnabledWord))
                        || (DtStorageFormatType.Excel.Equals(value)
                            && (false == CDtOOXMLData.Instance.IsEnabledExcel))))
                {
                    // ライセンス、表示設定に合致していない場合はBinderで保存する。
                    this.m_storageFormat = DtStorageFormatType.Binder;
                }
                else
                {
                    this.m_storageFormat = value;
                }
            }
        }

        public DtDocumentNameType DocumentNameType { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// StartNum and SaveOptionPageNum are kept as strings, and no numeric parsing or range
        /// check happens here.
        /// </summary>
        public string StartNum { get; set; }
        public DtImageOrderType ImageOrder { get; set; }
        public DtSaveOptionType SaveOption { get; set; }
        public string SaveOptionPageNum { get; set; }
        public DtImageRotateType ImageRotate { get; set; }
        public string WorkFolderPath { get; set; }
        public string SaveFolderPath { get; set; }
        public bool ScanFinish { get; set; }
        public CDtSPdfSettingsData SPdfSettingData { get; set; }
        public CDtOOXmlSettingsData WordSettingsData { get; set; }
        public CDtOOXmlSettingsData ExcelSettingsData { get; set; }
    }
}
