/*
 * Holds a reference to either a library file record or a T4 file record and offers static helpers
 * that read from either kind. The factory methods only ever fill one of the two properties. The
 * helpers accept a null wrapper, and a wrapper of the other kind, and return a neutral value in
 * those cases: false, an empty string or 0.
 */
using System;
using System.Security.Permissions;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Editor.Integrate.Common {
    /// <summary>
    /// DMSファイル情報を保持するクラス
    /// </summary>
    [Serializable]
    public class CDtDMSFileData {
        /// <summary>
        /// インスタンス生成
        /// </summary>
        /// <param name="libraryFileData">Libraryファイル情報</param>
        /// <returns>インスタンス</returns>
        public static CDtDMSFileData CreateInstance(
            CDtLibraryFileData libraryFileData) {
            // A null argument yields null rather than an empty wrapper, so a null result tells the
            // caller that no source was supplied.
            return null != libraryFileData ?
                new CDtDMSFileData(libraryFileData) :
                null;
        }
        /// <summary>
        /// インスタンス生成
        /// </summary>
        /// <param name="t4FileData">T4ファイル情報</param>
        /// <returns>インスタンス</returns>
        public static CDtDMSFileData CreateInstance(
            CDtT4FileData t4FileData) {
            return null != t4FileData ?
                new CDtDMSFileData(t4FileData) :
                null;
        }
        /// <summary>
        /// インスタンス生成
        /// </summary>
        /// <param name="libraryFileData">Libraryファイル情報</param>
        /// <param name="t4FileData">T4ファイル情報</param>
        /// <returns>インスタンス</returns>
        public static CDtDMSFileData CreateInstance(
            CDtLibraryFileData libraryFileData,
            CDtT4FileData t4FileData) {
            // Both arguments non-null throws ArgumentException, both null returns null, and
            // exactly one non-null picks the matching private constructor.
            CDtDMSFileData dmsFileData = null;
            if(libraryFileData != null &&
                t4FileData != null) {
                throw new ArgumentException("両FileDataの格納はエラー");
            }
            if(libraryFileData != null) {
                dmsFileData = new CDtDMSFileData(libraryFileData);
            } else if(t4FileData != null) {
                dmsFileData = new CDtDMSFileData(t4FileData);
            }
            return dmsFileData;
        }
        /// <summary>
        /// Library接続時:Libraryファイル情報
        /// T4接続時:null
        /// </summary>
        public CDtLibraryFileData LibraryFileData { get; set; }
        /// <summary>
        /// Library接続時:null
        /// T4接続時:T4ファイル情報
        /// </summary>
        public CDtT4FileData T4FileData { get; set; }
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        private CDtDMSFileData() {
        }
        /// <summary>
        /// Libraryファイル情報でのコンストラクタ
        /// </summary>
        /// <param name="libraryFileData">Libraryファイル情報</param>
        private CDtDMSFileData(
            CDtLibraryFileData libraryFileData) {
            this.LibraryFileData = libraryFileData;
        }
        /// <summary>
        /// T4ファイル情報でのコンストラクタ
        /// </summary>
        /// <param name="t4FileData">T4ファイル情報</param>
        private CDtDMSFileData(
            CDtT4FileData t4FileData) {
            this.T4FileData = t4FileData;
        }

        /// <summary>
        /// 格納しているLibraryガイドファイルパスの存在確認
        /// </summary>
        /// <param name="dmsFileData"></param>
        /// <returns></returns>
        public static bool ExistLibraryFilePath(CDtDMSFileData dmsFileData) {
            // A null wrapper returns false; otherwise the library overload decides, and that
            // overload also returns false for a T4-only instance whose LibraryFileData is null.
            return null != dmsFileData ? ExistLibraryFilePath(dmsFileData.LibraryFileData) : false;
        }
        /// <summary>
        /// 格納しているLibraryガイドファイルパスの存在確認
        /// </summary>
        /// <param name="libraryFileData"></param>
        /// <returns></returns>
        public static bool ExistLibraryFilePath(CDtLibraryFileData libraryFileData) {
            // True only when there is at least one location; Locations itself is read without a
            // null check, so it is expected to be non-null on any non-null record.
            if(null != libraryFileData &&
                libraryFileData.Locations.Count > 0) {
                return true;
            } else {
                return false;
            }
        }
        /// <summary>
        /// 格納しているLibraryガイドファイルパスの取得
        /// </summary>
        /// <param name="dmsFileData"></param>
        /// <returns></returns>
        public static string GetLibraryFilePath(CDtDMSFileData dmsFileData) {
            // The null-conditional passes null both for a null wrapper and for a T4-only instance,
            // and both cases end in an empty string.
            return GetLibraryFilePath(dmsFileData?.LibraryFileData);
        }
        /// <summary>
        /// 格納しているLibraryガイドファイルパスの取得
        /// </summary>
        /// <param name="libraryFileData"></param>
        /// <returns></returns>
        public static string GetLibraryFilePath(CDtLibraryFileData libraryFileData) {
            // The result is an empty string, not null, when no path exists, so callers test for
            // emptiness.
            string filePath = "";
            if(null != libraryFileData &&
                ExistLibraryFilePath(libraryFileData)) {
                // Only the first location is returned; any further entries are ignored.
                filePath = libraryFileData.Locations[0];
            }
            return filePath;
        }
        /// <summary>
        /// T4データベースのドキュメントIDを取得します。
        /// </summary>
        /// <param name="dmsFileData">データのインスタンス</param>
        /// <returns></returns>
        public static int GetT4DocumentID(CDtDMSFileData dmsFileData) {
            // Returns 0 when the wrapper or its T4FileData is null, so 0 is also the result for a
            // library-only instance.
            return dmsFileData?.T4FileData?.DocumentID ?? 0;
        }
    }
}
