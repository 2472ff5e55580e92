/*
 * A value type that pairs a file path with a flag saying whether the file is in its saved state
 * (true) or being edited (false). Two values are equal only when both the path and the flag match.
 * The == and != operators route through the same typed Equals.
 */
using System;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// ダウンロードデータ
    /// </summary>
    public struct DtDownloadData : IEquatable<DtDownloadData>
    {
        /// <summary>ファイルパス</summary>
        private string filePath;

        /// <summary>ファイルの保存状態</summary>
        private bool isExist;

        #region Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_isExist">ファイルの保存状態</param>
        public DtDownloadData(string i_filePath, bool i_isExist)
        {
            this.filePath = i_filePath;
            this.isExist = i_isExist;
        }
        #endregion Constructor

        #region プロパティ
        /// <summary>
        /// ファイルパスを取得/変更します
        /// </summary>
        public string FilePath
        {
            get { return this.filePath; }
            set { this.filePath = value; }
        }

        /// <summary>
        /// ファイルの保存状態を取得/変更します(True:保存状態  False:編集状態)
        /// </summary>
        public bool IsExist
        {
            get { return this.isExist; }
            set { this.isExist = value; }
        }
        #endregion プロパティ

        /// <summary>
        /// ハッシュコードを取得します。
        /// </summary>
        /// <returns>ハッシュコード。</returns>
        public override int GetHashCode()
        {
            // Returning a constant keeps the hash consistent with Equals for any field values,
            // since equal values always share it.
            return 0;
        }

        /// <summary>
        /// DtDownloadDataクラスの比較
        /// </summary>
        /// <param name="obj">比較対象のObject</param>
        /// <returns>True:一致  False:不一致</returns>
        public override bool Equals(Object obj)
        {
            // A null argument or an object of any other type is never equal.
            if (!(obj is DtDownloadData))
            {
                return false;
            }

            // The unboxed copy is compared by the typed Equals, so both overloads give the same
            // answer.
            return Equals((DtDownloadData)obj);
        }

        public bool Equals(DtDownloadData other)
        {
            // ファイルパスの比較
            if (this.filePath != other.filePath)
            {
                return false;
            }

            // ファイルの保存状態の比較
            if (this.isExist != other.isExist)
            {
                return false;
            }

            return true;
        }

        public static bool operator ==(DtDownloadData left, DtDownloadData right)
        {
            // A default instance (null path, false) equals another default instance.
            return left.Equals(right);
        }

        public static bool operator !=(DtDownloadData left, DtDownloadData right)
        {
            return !left.Equals(right);
        }
    }
}
