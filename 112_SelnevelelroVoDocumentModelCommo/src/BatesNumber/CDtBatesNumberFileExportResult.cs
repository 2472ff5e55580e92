using System;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common.BatesNumber
{
    /// <summary>
    /// ベイツ付加ファイル出力 出力結果クラス
    /// </summary>
    public class CDtBatesNumberFileExportResult
    {
        /// <summary>
        /// ベイツ付加ファイル出力 出力結果種別を取得し、設定します。
        /// </summary>
        public DtBatesNumberFileExportResult Result
        {
            // Stays None until a result is recorded (Success or one of the failures), so None marks a result
            // that was never filled in.
            get;
            set;
        }

        /// <summary>
        /// ベイツ付加 処理対象ファイルのファイルパスを取得し、設定します。
        /// </summary>
        public string SourceFilePath
        {
            get;
            set;
        }

        /// <summary>
        /// ベイツ付加 成功時 出力ファイルのファイルパスを取得し、設定します。
        /// </summary>
        public string ExportFilePath
        {
            get;
            set;
        }

        /// <summary>
        /// ベイツ付加 成功時 埋め込んだベイツ番号の始めの番号を取得し、設定します。
        /// </summary>
        public string StartBatesNumber
        {
            // Set together with EndBatesNumber only on success; both stay empty strings otherwise.
            get;
            set;
        }

        /// <summary>
        /// ベイツ付加 成功時 埋め込んだベイツ番号の終わりの番号を取得し、設定します。
        /// </summary>
        public string EndBatesNumber
        {
            get;
            set;
        }

        /// <summary>
        /// ベイツ付加 失敗時 発生した例外を取得し、設定します。
        /// </summary>
        public Exception Exception
        {
            // Holds the exception only when Result is a failure; it is null on success and by default.
            get;
            set;
        }

        /// <summary>
        /// 既定のコンストラクタ。
        /// CDtBatesNumberFileExportResult クラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtBatesNumberFileExportResult()
        {
            // Every string starts empty, not null; Exception is the only member left null.
            this.Result = DtBatesNumberFileExportResult.None;
            this.SourceFilePath = string.Empty;
            this.ExportFilePath = string.Empty;
            this.StartBatesNumber = string.Empty;
            this.EndBatesNumber = string.Empty;
            this.Exception = null;
        }

        /// <summary>
        /// パラメータを文字列化したオブジェクトを返します。
        /// </summary>
        /// <returns>パラメータが設定された文字列オブジェクト</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            sb.AppendFormat(CultureInfo.CurrentCulture, ", Result: {0}", this.Result);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", SourceFilePath: {0}", this.SourceFilePath);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", ExportFilePath: {0}", this.ExportFilePath);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", StartBatesNumber: {0}", this.StartBatesNumber);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", EndBatesNumber: {0}", this.EndBatesNumber);
            // A null Exception formats as an empty string; a set one writes its full ToString,
            // stack trace included.
            sb.AppendFormat(CultureInfo.CurrentCulture, ", Exception: {0}", this.Exception);

            return sb.ToString();
        }
    }
}
