/*
 * Extends the single-document processor to several files in one work directory. Each file name
 * gets an uploader whose Upload calls back into the processor's protected Upload(string), so all
 * files share one category, one set of index data and one comment from a single PreviewUpload. The
 * inherited Upload() is hidden, and Dispose deletes the work folder before base cleanup runs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

using Selnevel.elroVo.Common.Therefore;

namespace Selnevel.elroVo.Editor.Integrate.CommonProcessor
{
    /// <summary>
    /// 複数ファイルU、D管理クラス
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtT4MultiFileProcessor : CDtT4FileProcessor
    {
        /// <summary>
        /// ワークフォルダパスを取得して設定します
        /// </summary>
        public string FolderPath { get; private set; }
        /// <summary>
        /// アップロードファイルを取得して設定します
        /// </summary>
        public IDictionary<string, IDtT4FileUploader> Files { get; private set; }

        /// <summary>
        /// アップロード用にワークフォルダにファイルを作成します。
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="fileNameList"></param>
        public CDtT4MultiFileProcessor(System.Windows.Window owner, IList<string> fileNameList)
            : base(owner)
        {
            // A null list throws before any directory is made. Duplicate file names make
            // Dictionary.Add throw ArgumentException.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                if (fileNameList == null)
                {
                    throw new System.ArgumentException("fileNameList is null");
                }
                FolderPath = CDtThereforeUtility.CreateThereforeDirectory();    // 作業ディレクトリ取得
                this.Files = new Dictionary<string, IDtT4FileUploader>();

                foreach (string fileName in fileNameList)
                {
                    // ファイルを作成したいだけで作業フォルダは親クラスで確保したものを使っている
                    string filePath = System.IO.Path.Combine(this.FolderPath, fileName);
                    // Only the path is computed and bound to the uploader; no file is written
                    // here.
                    this.Files.Add(new KeyValuePair<string, IDtT4FileUploader>(fileName, new CDtT4FileUploader(filePath, Upload)));
                }
                // ※Multi to SingleへFlow変更でフラグ取得テストなのでコンストラクタで取得する
                if (this.Files.Count > 1)
                {
                    // A following PreviewUpload passes this flag to the index dialog; with a
                    // single name it stays false.
                    this.IsMultiDoc = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 自社連携中のファイル管理クラス(単一ファイル処理)を受け取り、排他に使用したりT4Upload/Downloadを行います。
        /// </summary>
        public CDtT4MultiFileProcessor(System.Windows.Window owner, string fileName)
            : base(owner, fileName)
        {
            // The base constructor already made a work directory for the reserved path. FolderPath
            // is that directory, and Files stays null in this mode.
            FolderPath = System.IO.Path.GetDirectoryName(this.FilePath);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // The finally block makes sure base cleanup (category, work directory, mutex) runs
                // even if this deletion throws.
                if (!string.IsNullOrEmpty(FolderPath))
                {
                    // 親クラスで取得した作業ディレクトリに対して作業フォルダ削除
                    CDtThereforeUtility.DeleteThereforeDirectory(FolderPath);   // アップロード後、不要なフォルダを削除
                }
            }
            finally
            {
                base.Dispose(disposing);
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ※この関数は使用しない。
        /// アップロードを行います。
        /// </summary>
        /// <returns>true.アップロード成功</returns>
        [Obsolete("CDtT4MultiFileProcessorでは本メソッドは機能しません.Filesプロパティ配列のもつ各FileのUploadメソッドを呼び出してください.")]
        public new bool Upload()
        {
            return false;
        }
        /// <summary>
        /// Holds one target path and the processor's upload delegate; Upload returns the delegate's
        /// result for that path.
        /// </summary>
        private class CDtT4FileUploader : IDtT4FileUploader
        {
            public string FilePath { get; private set; }

            private Func<string, bool> m_UploadFunc = null;
            internal CDtT4FileUploader(string filePath, Func<string, bool> uploadFunc)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                    this.FilePath = filePath;
                    m_UploadFunc = uploadFunc;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }

            public bool Upload()
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                    return m_UploadFunc(FilePath);
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }
        }
    }
}
