/*
 * Holds what the user chose in a save dialog, for the exporting code to read: output path,
 * detail-setting object, the IsExecutedDetailSetting flag and the page range, plus items attached
 * afterwards, namely the temporary-folder flag, a kept cabinet dialog and a Therefore processor.
 * The public constructor checks the path and the range before storing them. CDtExportDialogHelper
 * then sets CabinetSaveDlg and IsTempDirectory through their setters.
 */
using System;
using System.Globalization;
using System.Windows;
namespace Selnevel.elroVo.Editor.Integrate.DocumentOutput
{
    using elroVo.Browser.BrowserLib;
    using elroVo.Browser.Common;
    using elroVo.CommonUI.Controls.Common;
    using elroVo.CommonUI.SettingDialog;
    using elroVo.DocumentModel.Common;
    using elroVo.DocumentModel.Common.OutputSettings;
    using elroVo.Editor.Integrate.CommonProcessor;
    using elroVo.Editor.Integrate.CommonUI.Dialog;
    /// <summary>
    /// 出力設定のクラス
    /// </summary>
    /// <vm version="1.0.1">2015/12/12</vm>
    internal class CDtExportSettings
    {
        /// <summary>
        /// 出力先パス
        /// </summary>
        public string OutputPath
        {
            get;
            set;
        }

        /// <summary>
        /// 出力設定画面の詳細設定データ
        /// </summary>
        public object DetailSettingData
        {
            get;
            // Can be set only through the constructor.
            private set;
        }

        /// <summary>
        /// 出力設定(詳細設定)を行ったか
        /// </summary>
        public bool IsExecutedDetailSetting
        {
            get;
            set;
        }

        /// <summary>
        /// 出力対象範囲
        /// </summary>
        public CDtOutputRange OutputRange
        {
            get;
            set;
        }

        /// <summary>
        /// 出力先が一時ディレクトリであるか
        /// </summary>
        public bool IsTempDirectory
        {
            get;
            set;
        }

        /// <summary>
        /// 表示したダイアログのインスタンス
        /// 必要に応じてダイアログの状態を取得する
        /// </summary>
        public CDtSaveFileDialog CabinetSaveDlg
        {
            // When set, CDtExportDialogHelper did not dispose this dialog, and it stays live for
            // whoever holds these settings.
            get;
            set;
        }

        /// <summary>
        /// ThereforeProcessorのインスタンス
        /// </summary>
        public CDtT4FileProcessor ThereforeProcessor
        {
            get;
            set;
        }

        /// <summary>
        /// プライベートコンストラクタ
        /// </summary>
        private CDtExportSettings()
        {
            // Gives every property a known default; the public constructor chains here through
            // this() before checking its arguments.
            this.OutputPath = null;
            this.DetailSettingData = null;
            this.IsExecutedDetailSetting = false;
            this.OutputRange = null;
            this.IsTempDirectory = false;
            this.CabinetSaveDlg = null;
            this.ThereforeProcessor = null;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_outputPath">出力先</param>
        /// <param name="i_detailSettingData">詳細設定データ</param>
        /// <param name="i_isExecutedDetailSetting">詳細設定ボタンを押下したか</param>
        /// <param name="i_range">範囲</param>
        /// <param name="i_rangeValue">範囲の値</param>
        public CDtExportSettings(
            string i_outputPath,
            object i_detailSettingData,
            bool i_isExecutedDetailSetting,
            DtOutputRangeMode i_range,
            string i_rangeValue)
            : this()
        {
            // Null and empty paths are both rejected.
            if (string.IsNullOrEmpty(i_outputPath))
            {
                throw new ArgumentException("出力先パスが指定されていません", "i_outputPath");
            }

            // Range text is required only for modes other than DtAll; with DtAll, for example, a
            // null value passes and is stored as is in CDtOutputRange.
            if (i_range != DtOutputRangeMode.DtAll)
            {
                if (string.IsNullOrEmpty(i_rangeValue))
                {
                    throw new ArgumentException("出力ページ範囲が不正", "i_rangeValue");
                }
            }

            this.OutputPath = i_outputPath;

            this.DetailSettingData = i_detailSettingData;

            this.IsExecutedDetailSetting = i_isExecutedDetailSetting;

            // Builds the range object from the mode and the text together.
            this.OutputRange = new CDtOutputRange(i_range, i_rangeValue);
        }

        /// <summary>
        /// 文字列化
        /// </summary>
        /// <returns>文字列化した内容</returns>
        public override string ToString()
        {
            var result = new System.Text.StringBuilder();

            // The output leaves out CabinetSaveDlg and ThereforeProcessor.
            result.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            result.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "OutputPath", this.OutputPath);
            result.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "DetailSettingData", this.DetailSettingData);
            result.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "IsExecutedDetailSetting", this.IsExecutedDetailSetting);
            result.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "OutputRange", this.OutputRange);
            result.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "IsTempDirectory", this.IsTempDirectory);

            return result.ToString();
        }
    }
}
