/*
 * Carries the settings a Bates number run needs: the edition flag, the open file, the input file
 * list, where and under what name output is written, logging options and the number format. The
 * constructor supplies defaults, and ToString turns the whole object into one labelled text
 * through the shared formatter.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Integrate.Editor.Dialog;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor.BatesNumberExecutor
{
    /// <summary>
    /// Batesナンバー付加機能用の設定情報管理クラス
    /// </summary>
    internal class CDtBatesNumberCreationData
    {
        /// <summary>
        /// LITE版かどうか
        /// </summary>
        public bool IsLiteEdition { get; set; }

        /// <summary>
        /// Open中のファイル名
        /// </summary>
        public string OpenFileName { get; set; }

        /// <summary>
        /// 設定エリアにリストアップしているファイル名一覧
        /// </summary>
        public IList<CDtInputFileData> InputFileList { get; set; }

        /// <summary>
        /// Batesナンバー付加機能用の出力先
        /// </summary>
        public DtBatesNumberOutputDestination OutputDestination { get; set; }

        /// <summary>
        /// 現在の出力先形式
        /// </summary>
        public DtBatesNumberOutputDestination CurrentOutputFolderPathFormat { get; set; }

        /// <summary>
        /// 出力先フォルダ
        /// </summary>
        public string OutputFolderPath { get; set; }

        /// <summary>
        /// ファイル名方法
        /// </summary>
        public DtBatesNumberFileNameWay FileNameWay { get; set; }

        /// <summary>
        /// ナンバー付きPDFファイルのファイル名に使用するプレフィックス文字列
        /// </summary>
        public string FileNamePrefix { get; set; }

        /// <summary>
        /// ナンバー付きPDFファイルのファイル名に使用するサフィックス文字列
        /// </summary>
        public string FileNameSuffix { get; set; }

        /// <summary>
        /// 既存のファイルを置き換えるかどうか
        /// </summary>
        public bool IsReplaceExistingFile { get; set; }

        /// <summary>
        /// ログファイルを出力するかどうか
        /// </summary>
        public bool IsCreateLogFile { get; set; }

        /// <summary>
        /// ログファイルのファイル名のフォルダパス
        /// </summary>
        public string LogFileFolderPath { get; set; }

        /// <summary>
        /// 「マイドキュメント/ライブラリ」ファイル情報
        /// </summary>
        public object OutputFolderLibraryFileData { get; set; }

        /// <summary>
        /// 書式設定
        /// </summary>
        public CDtBatesNumberFormatData FormatData { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtBatesNumberCreationData()
        {
            // Every property except InputFileList gets a default here; InputFileList stays null
            // until a caller assigns it.
            IsLiteEdition = false;
            OpenFileName = string.Empty;
            // OutputDestination and CurrentOutputFolderPathFormat use the same enum type but are
            // separate settings with different defaults, Same and Windows.
            OutputDestination = DtBatesNumberOutputDestination.Same;
            CurrentOutputFolderPathFormat = DtBatesNumberOutputDestination.Windows;
            // The default output folder is the current user's Personal special folder, which on
            // Windows is the Documents folder.
            OutputFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            FileNameWay = DtBatesNumberFileNameWay.Keep;
            FileNamePrefix = string.Empty;
            FileNameSuffix = string.Empty;
            // Existing files are replaced by default, and no log file is written unless
            // IsCreateLogFile is switched on.
            IsReplaceExistingFile = true;
            IsCreateLogFile = false;
            // The log folder defaults to the current user's desktop folder as Environment reports
            // it.
            LogFileFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            // This property is typed as object and starts as null.
            OutputFolderLibraryFileData = null;
            // Each settings object gets its own new format instance, so changing the format of one
            // object does not affect another.
            FormatData = new CDtBatesNumberFormatData();
        }

        /// <summary>
        /// ToString()
        /// </summary>
        /// <returns>情報</returns>
        public override string ToString()
        {
            // Label and value pairs are passed in a fixed order and formatted with the current
            // culture; the base ToString comes first, so the type name leads the text.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "IsLiteEdition", IsLiteEdition,
                "OpenFileName", OpenFileName,
                "InputFileList", InputFileList,
                "OutputDestination", OutputDestination,
                "CurrentOutputFolderPathFormat", CurrentOutputFolderPathFormat,
                "OutputFolderPath", OutputFolderPath,
                "FileNameWay", FileNameWay,
                "FileNamePrefix", FileNamePrefix,
                "FileNameSuffix", FileNameSuffix,
                "IsReplaceExistingFile", IsReplaceExistingFile,
                "IsCreateLogFile", IsCreateLogFile,
                "LogFileFolderPath", LogFileFolderPath,
                "OutputFolderLibraryFileData", OutputFolderLibraryFileData,
                "FormatData", FormatData);
        }
    }
}
