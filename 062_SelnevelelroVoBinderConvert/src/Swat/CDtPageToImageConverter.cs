/*
 * Renders selected PDF pages to temporary BMP files, one page at a time. The constructor records
 * 0-based page indexes, either from a 1-based list or for every page. Initialize creates a work
 * folder and gives each index a path named after it. CreateFile starts a lazy iterator that
 * renders only the first page. Each CreateNextFile deletes the current page's bitmap and renders
 * the next one, and Terminate removes the folder. ColorMode, Resolution and IsDrawAnnotation are
 * read when the iterator first runs inside CreateFile, so they must be set before it is called.
 * Initialize must also come before CreateFile; otherwise every path is empty and no page is
 * rendered.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Data;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;

namespace Selnevel.elroVo.Binder.Convert.Swat
{
    /// <summary>
    /// PDFページをImageへ変換するクラス
    /// </summary>
    internal class CDtPageToImageConverter
    {
        /// <summary>
        /// The trailing dot separates the class name from the method name in the log entries.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPageToImageConverter.";

        /// <summary>
        /// PDF
        /// </summary>
        private IDtPdfAccessor m_pdfAccessor = null;

        /// <summary>
        /// 出力するイメージファイルの保存場所
        /// </summary>
        public String WorkFolder { get; private set; }

        /// <summary>
        /// カラーモード
        /// </summary>
        public DtImageColorMode ColorMode { get; set; }

        /// <summary>
        /// 解像度
        /// </summary>
        public Double Resolution { get; set; }

        /// <summary>
        /// アノテーション描画処理を行う場合はTrue、行わない場合はFalse。
        /// </summary>
        public Boolean IsDrawAnnotation { get; set; }

        /// <summary>
        /// PageNoと画像ファイルパスのMap
        /// </summary>
        private Dictionary<Int32, String> m_imageFilePathList;

        /// <summary>
        /// 画像ファイル作成用Enumerator
        /// </summary>
        private IEnumerator<String> m_imageEnumerator = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtPageToImageConverter()
        {
            // An empty WorkFolder is what makes createWorkFolder create a new folder in
            // Initialize.
            this.WorkFolder = string.Empty;
            this.ColorMode = DtImageColorMode.Color;
            // The default resolution is 300 dpi, used unless a caller changes it before
            // CreateFile.
            this.Resolution = 300;
            this.IsDrawAnnotation = false;
            m_imageFilePathList = new Dictionary<int, String>();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_pdfAccessor">入力対象のPDFにアクセスするためのオブジェクト</param>
        public CDtPageToImageConverter(IDtPdfAccessor i_pdfAccessor)
            : this(i_pdfAccessor, null)
        {
            // Passing null to the other constructor selects every page; this body only writes log
            // entries.
            String classMethodName = LOG_CLASS_NAME + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(classMethodName, "Argument1 = {0}", i_pdfAccessor);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(classMethodName);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_pdfAccessor">入力対象のPDFにアクセスするためのオブジェクト</param>
        /// <param name="i_pageNumberList">入力対象のPDFのページ番号リスト。nullの場合はすべてのページを対象とする。指定する場合には1から始まる番号で指定して下さい。</param>
        public CDtPageToImageConverter(IDtPdfAccessor i_pdfAccessor, IList<int> i_pageNumberList)
            : this()
        {
            String classMethodName = LOG_CLASS_NAME + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(classMethodName, "Argument1 = {0}", i_pdfAccessor, i_pageNumberList);

                m_pdfAccessor = i_pdfAccessor;
                if (i_pageNumberList != null)
                {
                    foreach (int pageNumber in i_pageNumberList)
                    {
                        // For example, page 3 becomes key 2. Because Dictionary.Add throws
                        // ArgumentException on a key it already holds, a page number listed twice
                        // fails construction.
                        int index = pageNumber - 1; //PageNoは1から始まるのでIndexは0から始まるように-1する
                        m_imageFilePathList.Add(index, string.Empty);
                    }
                }
                else
                {
                    // With no list, every index from 0 to pageCount - 1 is added. A document with
                    // 0 pages leaves the map empty, so nothing is rendered later.
                    int pageCount = m_pdfAccessor.GetPageCount();
                    for (int index = 0; index < pageCount; index++)
                    {
                        m_imageFilePathList.Add(index, string.Empty);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(classMethodName);
            }
        }

        /// <summary>
        /// クラスを文字列形式で出力する。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // base.ToString() here is object's version, which gives the type name.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture
                , "Base", base.ToString()
                , "WorkFolder", WorkFolder
                , "ColorMode", ColorMode
                , "Resolution", Resolution
                , "IsDrawAnnotation", IsDrawAnnotation
                );
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        public void Initialize()
        {
            String classMethodName = LOG_CLASS_NAME + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(classMethodName);
                // A folder is created only while WorkFolder is empty, so a second Initialize
                // reuses the existing folder.
                this.createWorkFolder();   //変換時に用いる作業フォルダを作成

                //Indexと画像ファイルパスを対応させておく。
                IList<int> keys = new List<int>(m_imageFilePathList.Keys);
                // The keys are copied first so that the loop does not change the dictionary while
                // enumerating it.
                foreach (int pageNo in keys)
                {
                    // Files are named by the 0-based index, not the page number. For example, page
                    // 1 becomes image_0.bmp in the work folder.
                    m_imageFilePathList[pageNo] = Path.Combine(this.WorkFolder, "image_" + pageNo + ".bmp");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(classMethodName);
            }
        }

        /// <summary>
        /// 終了時処理
        /// </summary>
        public void Terminate()
        {
            String classMethodName = LOG_CLASS_NAME + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(classMethodName);

                // Nothing is deleted if the folder does not exist, which includes the case where
                // Initialize was never called and WorkFolder is still empty.
                this.deleteWorkFolder();   //一時フォルダ・ファイルを削除
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(classMethodName);
            }
        }

        /// <summary>
        /// 変換対象の画像ファイルパスを列挙する。
        /// </summary>
        /// <returns>画像ファイルパスリスト</returns>
        public IList<String> GetImageFilePathList()
        {
            // Returns a copy of the paths. Before Initialize, every entry is an empty string.
            return new List<string>(m_imageFilePathList.Values);
        }

        /// <summary>
        /// 対象ページに画像ページでないページが含まれるかどうか。
        /// </summary>
        /// <returns>
        /// ある場合はTrue、無い場合はFalse。
        /// </returns>
        public Boolean ContainsNonImagePage()
        {
            String classMethodName = LOG_CLASS_NAME + CIwLogger.GetMethodName();
            Boolean hasNonImagePage = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(classMethodName);
                // Receives the 0-based indexes. The method returns the opposite of what
                // IsImagePage reports for the whole set.
                Boolean result = this.m_pdfAccessor.IsImagePage(new List<int>(m_imageFilePathList.Keys));
                if (result == false)
                {
                    hasNonImagePage = true;
                }
                return hasNonImagePage;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(classMethodName, "Return = {0}", hasNonImagePage);
            }
        }

        /// <summary>
        /// PDFを画像ファイルの列に変換する。
        /// </summary>
        public void CreateFile()
        {
            String classMethodName = LOG_CLASS_NAME + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(classMethodName);

                // GetEnumerator does not run the iterator body. The first MoveNext renders the
                // first page and pauses at its yield. Calling CreateFile again starts a new
                // enumerator from the first page.
                m_imageEnumerator = this.imageEnumerator().GetEnumerator();
                m_imageEnumerator.MoveNext();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(classMethodName);
            }
        }

        /// <summary>
        /// 次のページを処理する
        /// </summary>
        public void CreateNextFile()
        {
            String classMethodName = LOG_CLASS_NAME + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(classMethodName);

                if (m_imageEnumerator == null)
                {
                    throw new InvalidOperationException("最初にCreateFileをcallしてください。");
                }

                // Current is the path of the bitmap rendered by the latest MoveNext.
                String createdFilePath = m_imageEnumerator.Current;

                // The file is removed before the next page is rendered, so at most one bitmap from
                // this run remains in the work folder at a time.
                if (File.Exists(createdFilePath) == true)
                {
                    CDtTemporaryFolderCreater.DeleteFile(createdFilePath);
                }

                // This renders the next page. The return value is ignored, so callers cannot learn
                // from this method that the last page has been passed.
                m_imageEnumerator.MoveNext();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(classMethodName);
            }
        }


        /// <summary>
        /// 作業フォルダ作成
        /// </summary>
        private void createWorkFolder()
        {
            // A new folder is created only when none has been assigned yet.
            if (string.IsNullOrEmpty(this.WorkFolder) == true)
            {
                //一時ファイルの出力先
                String workfilePath = Path.Combine(CIwAppEnvironment.GetLocalTempPath("BinderLib"), "BCN");

                //一時作業場所　SWATでは固定フォルダだったが、同一PCで複数ファイルの印刷ができない等の不都合があるので毎回のワークフォルダ作成とする。
                this.WorkFolder = CDtTemporaryFolderCreater.Create(workfilePath, string.Empty);
            }
        }

        /// <summary>
        /// 作業フォルダ削除
        /// </summary>
        private void deleteWorkFolder()
        {
            // The work folder is removed only if it is still present.
            if (Directory.Exists(this.WorkFolder) == true)
            {
                CDtTemporaryFolderCreater.DeleteFolder(WorkFolder);
            }
        }


        /// <summary>
        /// 変換後ファイルを繰り返し出力するIEnumerator
        /// </summary>
        private IEnumerable<String> imageEnumerator()
        {
            // One bitmap creator is configured once, when the iterator first runs, and reused for
            // every page.
            CDtBitmapCreator bitmapCreator = new CDtBitmapCreator();
            bitmapCreator.ColorFormat = CDtBitmapCreator.ConvertToBitmapCreatorColorMode(this.ColorMode);
            bitmapCreator.DpiX = this.Resolution;
            bitmapCreator.DpiY = this.Resolution;
            bitmapCreator.IsAnnotationDrawing = this.IsDrawAnnotation;

            foreach (int pageNo in m_imageFilePathList.Keys)
            {
                String imageFilePath = m_imageFilePathList[pageNo];

                // Entries still holding an empty path, as happens when Initialize was not called,
                // are skipped without rendering.
                if (String.IsNullOrEmpty(imageFilePath) == false)
                {
                    // pageNo is the 0-based index that was stored by the constructor.
                    bitmapCreator.CreateFile(imageFilePath, m_pdfAccessor, pageNo);
                    // Execution pauses here, so each MoveNext renders exactly one page.
                    yield return imageFilePath;
                }
            }
        }
    }
}
