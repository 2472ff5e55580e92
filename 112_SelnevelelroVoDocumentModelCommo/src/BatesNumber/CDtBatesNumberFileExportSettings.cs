/*
 * Carries the options for writing a file with Bates numbers added: how the output file name is
 * formed, the prefix and suffix that go with one of those forms, and whether an existing file of
 * the same name is replaced. Beyond holding these values, it only sets defaults and builds a log
 * string.
 */
using System.Globalization;
using System.Text;
namespace Selnevel.elroVo.DocumentModel.Common.BatesNumber
{
    /// <summary>
    /// ベイツ付加ファイル出力 出力設定クラス
    /// </summary>
    public class CDtBatesNumberFileExportSettings
    {
        /// <summary>
        /// ファイル名の書式を示します。
        /// </summary>
        public enum DtBatesNumberFileNameFormat
        {
            /// <summary>
            /// 'None'
            /// </summary>
            None = 0,
            /// <summary>
            /// 'ファイル名を保持'
            /// </summary>
            KeepOriginalFileName,
            /// <summary>
            /// '接頭語・接尾語を付加'
            /// </summary>
            AddPrefixAndSuffix,
            /// <summary>
            /// '埋め込んだベイツ番号を付加'
            /// </summary>
            UseStartNumberAndEndNumber
        }

        /// <summary>
        /// ファイル名書式設定を取得し、設定します。
        /// </summary>
        public DtBatesNumberFileNameFormat FileNameFormat
        {
            get;
            set;
        }

        /// <summary>
        /// ファイル名書式設定で選択した書式が 'DtBatesNumberFileNameFormat.AddPrefixAndSuffix' の場合の
        /// ファイル名 接頭語の設定を取得し、設定します。
        /// </summary>
        public string FileNamePrefix
        {
            get;
            set;
        }

        /// <summary>
        /// ファイル名書式設定で選択した書式が 'DtBatesNumberFileNameFormat.AddPrefixAndSuffix' の場合の
        /// ファイル名 接尾語の設定を取得し、設定します。
        /// </summary>
        public string FileNameSuffix
        {
            get;
            set;
        }

        /// <summary>
        /// 対象ファイル格納先と同じファイル名のファイルがあった場合の入れ替え設定を取得し、設定します。
        /// </summary>
        public bool IsReplaceExistingFile
        {
            get;
            set;
        }

        /// <summary>
        /// 既定のコンストラクタ。
        /// CDtBatesNumberFileExportSettings クラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtBatesNumberFileExportSettings()
        {
            // None is also the enum's zero value, so this states the default explicitly; from
            // outside the class the nested enum is written qualified, e.g.
            // CDtBatesNumberFileExportSettings.DtBatesNumberFileNameFormat.KeepOriginalFileName.
            this.FileNameFormat = DtBatesNumberFileNameFormat.None;
            // Prefix and suffix start empty rather than null, so they can be joined into a name or
            // logged without a null check until a caller assigns null.
            this.FileNamePrefix = string.Empty;
            this.FileNameSuffix = string.Empty;
            // By default an existing file of the same name is not replaced.
            this.IsReplaceExistingFile = false;
        }

        /// <summary>
        /// パラメータを文字列化したオブジェクトを返します。
        /// </summary>
        /// <returns>パラメータが設定された文字列オブジェクト</returns>
        public override string ToString()
        {
            // Fields are appended in a fixed order after the object's type name; a null prefix or
            // suffix prints as nothing, and the flag prints as True or False.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            sb.AppendFormat(CultureInfo.CurrentCulture, ", FileNameFormat: {0}", this.FileNameFormat);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", FileNamePrefix: {0}", this.FileNamePrefix);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", FileNameSuffix: {0}", this.FileNameSuffix);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", IsReplaceExistingFile: {0}", this.IsReplaceExistingFile);

            return sb.ToString();
        }
    }
}
