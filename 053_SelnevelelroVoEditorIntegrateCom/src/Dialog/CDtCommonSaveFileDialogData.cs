/*
 * Holds the settings a save-file dialog is opened with: file path, filter string and index, dialog
 * type, supported output range mode, initial directory, default extension, encryption button
 * availability, a title id and a delegate for checking the export range. Detail setting objects
 * are collected in a list that is created on the first read of DetailSettingDataList, so its
 * getter never returns null. AddDetailSettingDataList appends through that getter and skips null
 * items. Every other member is a plain settable property, and no call order or validation is
 * enforced.
 */
using System;
using System.Collections.Generic;
using System.Windows.Interactivity;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog
{
    /// <summary>
    /// 汎用保存ファイルダイアログ情報クラス
    /// </summary>
    public class CDtCommonSaveFileDialogData
    {
        /// <summary>
		/// 出力情報のコレクションリスト
		/// </summary>
        private IList<Object>   _detailSettingDataList = null;
        /// <summary>
		/// 初期表示ディレクトリ
		/// </summary>
        private string _InitialDirectory = "";

        /// <summary>
        /// 選択したファイルのファイルパス
        /// </summary>
        public String SaveFilePath {get; set;}
        /// <summary>
        /// ファイルの種別
        /// </summary>
        public String Filter {get; set;}
        /// <summary>
        /// ファイルの種別番目
        /// </summary>
        public Int32 FilterIndex {get; set;}
        /// <summary>
        /// ダイアログの種別
        /// </summary>
        public DtDialogType DialogType {get; set;}

        /// <summary>
        /// サポートする出力範囲
        /// </summary>
        public DtOutputRangeMode SupportedExportRangeMode {get; set;}
        /// <summary>
		/// 出力情報のコレクションリスト
        /// </summary>
        public IList<Object> DetailSettingDataList
        {
            get
            {
                // Creates the list lazily, so a null field, whether never set or set to null
                // through the private setter, is replaced by a new empty list on the next read.
                if (null == _detailSettingDataList)
                {
                    _detailSettingDataList = new List<Object>();
                }
                return _detailSettingDataList;
            }
            private set
            {
                _detailSettingDataList = value;
            }
        }
        /// <summary>
		/// 初期表示ディレクトリ
		/// </summary>
        public string InitialDirectory
        {
            get
            {
                // Starts as an empty string rather than null, but a caller can still assign null
                // here.
                return _InitialDirectory;
            }
            set
            {
                _InitialDirectory = value;
            }
        }
        /// <summary>
        /// 出力範囲のチェック処理を行うデリゲートのハンドラ
        /// </summary>
        public CheckExportRangeHandler CheckExportRangeHandler
        {
            get;
            set;
        }
        /// <summary>
        /// 暗号化ボタンの押下可否
        /// </summary>
        public Boolean CanEncryptOperation
        {
            get;
            set;
        }
        /// <summary>
        /// ReadMe情報の付加
        /// </summary>
        public String TitleId
        {
            get;
            set;
        }

        /// <summary>
        /// リネーム拡張子の候補
        /// </summary>
        public string DefaultExt
        {
            get;
            set;
        }
        /// <summary>
        /// 出力情報のコレクションリスト追加
        /// </summary>
        public void AddDetailSettingDataList(Object i_detailSetting)
        {
            // Null arguments are dropped silently. Duplicates are kept, since List.Add does not
            // check for them. The item is added through the property rather than the field, so the
            // list exists before Add runs.
            if (null != i_detailSetting )
            {
                DetailSettingDataList.Add(i_detailSetting);
            }
        }
    }
}
