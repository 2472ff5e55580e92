using System.Globalization;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;

namespace Selnevel.elroVo.Editor.Integrate.Editor.DMS
{
    /// <summary>
    /// 編集中または保存先の DMS ファイルへのアクセス情報: DMS ファイル情報、T4 ファイル処理、アップロードが必要かどうか
    /// </summary>
    internal class CDtDMSAccessData
    {
        #region コンストラクタ

        /// <summary>
        /// アクセス情報を生成する
        /// </summary>
        /// <param name="i_dmsFileData">DMS ファイル情報</param>
        /// <param name="i_t4FileProcessor">T4 ファイル処理</param>
        private CDtDMSAccessData(CDtDMSFileData i_dmsFileData, CDtT4FileProcessor i_t4FileProcessor)
        {
            this.DMSFileData = i_dmsFileData;
            this.T4FileProcessor = i_t4FileProcessor;
            this.NeedToUpload = false;
        }

        #endregion

        #region プロパティ

        /// <summary>DMS ファイル情報 (T4 へのアップロード後は T4 ファイル情報から作り直す)</summary>
        internal CDtDMSFileData DMSFileData { get; set; }

        /// <summary>T4 ファイル処理 (T4 でない場合は null)</summary>
        internal CDtT4FileProcessor T4FileProcessor { get; private set; }

        /// <summary>保存したファイルをアップロードする必要があるかどうか</summary>
        internal bool NeedToUpload { get; set; }

        #endregion

        #region メソッド

        /// <summary>
        /// DMS ファイル情報からアクセス情報を生成する
        /// </summary>
        /// <param name="i_dmsFileData">DMS ファイル情報</param>
        /// <param name="i_t4FileProcessor">T4 ファイル処理</param>
        /// <returns>アクセス情報 (どちらもない場合は null)</returns>
        internal static CDtDMSAccessData CreateInstance(CDtDMSFileData i_dmsFileData, CDtT4FileProcessor i_t4FileProcessor)
        {
            CDtDMSAccessData result = null;
            if (i_dmsFileData != null || i_t4FileProcessor != null)
            {
                result = new CDtDMSAccessData(i_dmsFileData, i_t4FileProcessor);
            }

            return result;
        }

        /// <summary>
        /// ライブラリファイル情報からアクセス情報を生成する
        /// </summary>
        /// <param name="i_libraryFileData">ライブラリファイル情報</param>
        /// <param name="i_t4FileProcessor">T4 ファイル処理</param>
        /// <returns>アクセス情報 (どちらもない場合は null)</returns>
        internal static CDtDMSAccessData CreateInstance(CDtLibraryFileData i_libraryFileData, CDtT4FileProcessor i_t4FileProcessor)
        {
            return CreateInstance(CDtDMSFileData.CreateInstance(i_libraryFileData), i_t4FileProcessor);
        }

        /// <summary>
        /// 文字列表現を返す
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} NeedToUpload: {1}", base.ToString(), this.NeedToUpload);
        }

        #endregion
    }
}
