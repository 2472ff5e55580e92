using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common.BatesNumber
{
    /// <summary>
    /// ベイツ付加 対象ファイルクラス
    /// </summary>
    public class CDtBatesNumberTargetFile
    {
        /// <summary>
        /// ファイル名書式設定で選択 処理対象ファイルのファイル名を取得し、設定します。
        /// </summary>
        public string SourceFilePath
        {
            get;
            set;
        }

        /// <summary>
        /// ファイル名書式設定で選択 処理対象ファイルの拡張子が無いファイル名の取得し、設定します。
        /// </summary>
        public string SourceFileNameWithoutExtension
        {
            get;
            set;
        }

        /// <summary>
        /// ファイル名書式設定で選択 処理対象ファイルの格納先を取得し、設定します。
        /// </summary>
        public string DestinationFolderPath
        {
            get;
            set;
        }

        /// <summary>
        /// 既定のコンストラクタ。
        /// CDtBatesNumberTargetFile クラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtBatesNumberTargetFile()
        {
            // All three start as empty strings, never null; the name without extension is its own
            // value and is not derived from SourceFilePath here.
            this.SourceFilePath = string.Empty;
            this.SourceFileNameWithoutExtension = string.Empty;
            this.DestinationFolderPath = string.Empty;
        }

        /// <summary>
        /// パラメータを文字列化したオブジェクトを返します。
        /// </summary>
        /// <returns>パラメータが設定された文字列オブジェクト</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            sb.AppendFormat(CultureInfo.CurrentCulture, ", SourceFilePath: {0}", this.SourceFilePath);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", SourceFileNameWithoutExtension: {0}",
                this.SourceFileNameWithoutExtension);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", DestinationFolderPath: {0}", this.DestinationFolderPath);

            return sb.ToString();
        }
    }
}
