/*
 * Collects the inputs that CDtExportDialogHelper reads to set up a save dialog: owner window,
 * export option, file type, title resource ID, default name, filter, default extension, range
 * settings, the range check handler and the detail-setting objects. A caller fills the properties,
 * then passes the object to one of the helper's Show methods. Each method reads only some of them:
 * FilterIndex, DefaultExt, ExportFileType and ExportRangeFlags only in the common dialog, and
 * CanSetOutputRange only in the cabinet and Therefore dialogs.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.DocumentOutput
{
    using elroVo.CommonUI.SettingDialog;
    using elroVo.DocumentModel.Common;
    using elroVo.DocumentModel.Common.OutputSettings;
    using elroVo.Editor.Integrate.CommonUI.Dialog;

    /// <summary>
    /// 保存ダイアログ表示に必要な情報格納クラス
    /// </summary>
    /// <vm version="1.0.1">2015/12/12</vm>
    internal class CDtSaveFileDialogData
    {
        /// <summary>
        /// オーナーウィンドウを取得または設定
        /// </summary>
        public Window OwnerWindow
        {
            get;
            set;
        }

        /// <summary>
        /// 出力オブションを取得または設定
        /// </summary>
        public CDtExportOption ExportOption
        {
            // The cabinet dialog reads LastExportedCabinetPath from this option directly, and the
            // PDF/A check may write IsConfirmExportPdfA back to it.
            get;
            set;
        }

        /// <summary>
        /// 出力ファイルの種別を取得または設定
        /// </summary>
        public DtExportFileType ExportFileType
        {
            get;
            set;
        }

        /// <summary>
        /// ダイアログタイトルIDを取得または設定
        /// </summary>
        public string TitleId
        {
            // A resource key, not display text; the helper resolves it with FindResource or passes
            // it on to the dialog.
            get;
            set;
        }

        /// <summary>
        /// デフォルトファイル名を取得または設定
        /// </summary>
        public string DefaultFileName
        {
            get;
            set;
        }

        /// <summary>
        /// フィルタ文字列を取得または設定します。
        /// </summary>
        /// <value>
        /// フィルタ文字列。
        /// </value>
        public string FilterString
        {
            get;
            set;
        }

        /// <summary>
        /// デフォルト拡張子を取得または設定します。
        /// </summary>
        /// <value>
        /// デフォルト拡張子。
        /// </value>
        public string DefaultExt
        {
            get;
            set;
        }

        /// <summary>
        /// ダイアログ上で選択されているフィルタのインデックスを取得または設定
        /// </summary>
        public int FilterIndex
        {
            get;
            set;
        }

        /// <summary>
        /// 出力対象範囲の設定が可能かどうかを取得または設定
        /// </summary>
        public bool CanSetOutputRange
        {
            get;
            set;
        }

        /// <summary>
        /// エクスポート対象範囲モードフラグを取得または設定
        /// </summary>
        public DtOutputRangeMode ExportRangeFlags
        {
            // Not set in the constructor, so it starts at the enum's default value.
            get;
            set;
        }

        /// <summary>
        /// エクスポート対象範囲頁指定が正しいかをチェックするためのデリゲートを取得または設定
        /// </summary>
        public CheckExportRangeHandler CheckExportRangeHandler
        {
            get;
            set;
        }

        /// <summary>
        /// 詳細設定データを格納するリスト
        /// </summary>
        public IList<object> DetailSettingData
        {
            get;
            // Replaced only through SetDetailSettingList.
            private set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtSaveFileDialogData()
        {
            this.OwnerWindow = null;
            this.ExportOption = null;
            this.ExportFileType = DtExportFileType.None;
            // Strings start empty rather than null.
            this.TitleId = string.Empty;
            this.DefaultFileName = string.Empty;
            this.FilterString = string.Empty;
            this.DefaultExt = string.Empty;
            this.FilterIndex = 0;
            this.CanSetOutputRange = false;
            this.CheckExportRangeHandler = null;
            // Starts as an empty list, so the helper's foreach loops run zero times when no
            // details are added.
            this.DetailSettingData = new List<object>();
        }

        /// <summary>
        /// 文字列化
        /// </summary>
        /// <returns>文字列化した内容</returns>
        public override string ToString()
        {
            var result = new System.Text.StringBuilder();

            result.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            result.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "OwnerWindow", this.OwnerWindow);
            result.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "ExportOption", this.ExportOption);
            result.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "ExportFileType", this.ExportFileType);
            result.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "TitleId", this.TitleId);
            result.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "DefaultFileName", this.DefaultFileName);
            result.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "FilterString", this.FilterString);
            result.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "DefaultExt", this.DefaultExt);
            result.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "FilterIndex", this.FilterIndex);
            result.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "CanSetOutputRange", this.CanSetOutputRange);
            result.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "CheckExportRangeHandler", this.CheckExportRangeHandler);
            // A list prints as its type name, not its items.
            result.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "DetailSettingData", this.DetailSettingData);

            return result.ToString();
        }

        /// <summary>
        /// 詳細設定データを設定する
        /// </summary>
        /// <param name="i_detailSettingList">詳細設定データ</param>
        public void SetDetailSettingList(IList<object> i_detailSettingList)
        {
            // A null list is ignored, and the current list is kept.
            if (i_detailSettingList != null)
            {
                // The caller's list object itself is stored, so later changes the caller makes to
                // it show here too.
                this.DetailSettingData = i_detailSettingList;
            }
        }
    }
}
