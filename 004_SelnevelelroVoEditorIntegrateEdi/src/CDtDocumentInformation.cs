using System;
using System.Globalization;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;

namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// エディタで開くドキュメントの情報: ドキュメントモデル、保存先、DMS ファイル情報、参照専用かどうか、
    /// 起動時に引き継ぐ T4 ファイル処理
    /// </summary>
    [CLSCompliant(false)]
    public class CDtDocumentInformation
    {
        #region コンストラクタ

        /// <summary>
        /// ドキュメントの情報を生成する
        /// </summary>
        /// <param name="i_documentModel">ドキュメントモデル</param>
        /// <param name="i_saveFilePath">保存先ファイルパス (新規の場合は null)</param>
        /// <param name="i_dmsFileData">DMS ファイル情報 (DMS のファイルでない場合は null)</param>
        /// <param name="i_readOnly">参照専用かどうか</param>
        /// <param name="i_t4FileProcessor">起動時に引き継ぐ T4 ファイル処理 (ない場合は null)</param>
        public CDtDocumentInformation(CDtDesktopDocumentModel i_documentModel, string i_saveFilePath, CDtDMSFileData i_dmsFileData, bool i_readOnly, CDtT4FileProcessor i_t4FileProcessor)
        {
            this.DocumentModel = i_documentModel;
            this.SaveFilePath = i_saveFilePath;
            this.DMSFileData = i_dmsFileData;
            this.ReadOnly = i_readOnly;
            this.T4FileProcessor = i_t4FileProcessor;
        }

        #endregion

        #region プロパティ

        /// <summary>ドキュメントモデル</summary>
        public CDtDesktopDocumentModel DocumentModel { get; private set; }

        /// <summary>保存先ファイルパス</summary>
        public string SaveFilePath { get; private set; }

        /// <summary>DMS ファイル情報</summary>
        public CDtDMSFileData DMSFileData { get; private set; }

        /// <summary>参照専用かどうか</summary>
        public bool ReadOnly { get; private set; }

        /// <summary>起動時に引き継ぐ T4 ファイル処理</summary>
        public CDtT4FileProcessor T4FileProcessor { get; private set; }

        #endregion

        #region メソッド

        /// <summary>
        /// 文字列表現を返す
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} SaveFilePath: {1} ReadOnly: {2}", base.ToString(), this.SaveFilePath, this.ReadOnly);
        }

        #endregion
    }
}
