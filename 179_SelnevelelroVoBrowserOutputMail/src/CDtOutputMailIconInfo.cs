/*
 * Holds the mail output icon's settings: a conversion type and a file size limit, added to the
 * base icon info and given defaults in the constructor. Cloning uses the base class's two hooks.
 * CloneInstance supplies an empty instance of this type, and CopyTo fills it by running the base
 * copy first and then copying the two mail values. EqualsSetting compares only ConvertType,
 * FileSizeLimit and Color, so a difference in FunctionName or in any other base value besides
 * Color is ignored.
 */
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.Output.Mail
{
    /// <summary>
    /// メール出力アイコン情報クラスです。
    /// </summary>
    public class CDtOutputMailIconInfo : CDtOutputIconInfo
    {
        /// <summary>
        /// ファイル容量制限のデフォルト値を表す定数です。
        /// </summary>
        public const int DEFAULT_FILE_SIZE_LIMIT = 2000;

        /// <summary>
        /// メール出力アイコン情報クラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtOutputMailIconInfo()
        {
            FunctionName = "Mail";
            ConvertType = DtConvertType.Original;
            // Starts at 2000. The view model passes this value unchanged to the mail manager as
            // the size limit; the unit is not set here.
            FileSizeLimit = DEFAULT_FILE_SIZE_LIMIT;
        }

        /// <summary>
        /// 変換タイプを指すことを表すプロパティです。
        /// </summary>
        public DtConvertType ConvertType
        {
            get;
            set;
        }

        /// <summary>
        /// ファイル容量を表すプロパティです。
        /// </summary>
        public int FileSizeLimit
        {
            get;
            set;
        }

        /// <summary>
        /// クラスの各メンバの内容の比較を行います。
        /// </summary>
        /// <param name="i_iconInfo">比較する CDtOutputMailIconInfo オブジェクトです。</param>
        /// <returns>クラスの各メンバの内容が等しい場合には true、それ以外の場合は false を返します。</returns>
        internal bool EqualsSetting(CDtOutputMailIconInfo i_iconInfo)
        {
            // A null argument gives false rather than an exception.
            if (i_iconInfo == null)
            {
                return false;
            }
            else
            {
                return (i_iconInfo.ConvertType == this.ConvertType) &&
                       (i_iconInfo.FileSizeLimit == FileSizeLimit) &&
                       (i_iconInfo.Color == Color);
            }
        }

        /// <summary>
        /// このインスタンスのコピーであり、新しく作成された上位型オブジェクトを取得します。
        /// </summary>
        /// <value>このインスタンスのコピーの上位型オブジェクト。</value>
        protected override CDtOutputIconInfo CloneInstance
        {
            get
            {
                // Returns an instance holding only the constructor defaults; CopyTo is what
                // carries this instance's values over.
                return new CDtOutputMailIconInfo();
            }
        }

        /// <summary>
        /// このインスタンスのデータを、指定された上位型オブジェクトにコピーします。
        /// </summary>
        /// <param name="o_clone">結果の複製先となる上位型オブジェクト。</param>
        protected override void CopyTo(CDtOutputIconInfo o_clone)
        {
            base.CopyTo(o_clone);

            // If the target is not a mail icon info, only the base data is copied and the two mail
            // values are skipped.
            CDtOutputMailIconInfo clone = o_clone as CDtOutputMailIconInfo;

            if (clone != null)
            {
                clone.ConvertType = ConvertType;
                clone.FileSizeLimit = FileSizeLimit;
            }
        }
    }
}
