/*
 * Builds an output PDF from a source PDF (CDtAccessPDF) and forwards document operations to it.
 * CreateDocument opens the output document in m_outputPdf on the source document's thread.
 * InsertLastPage appends a blank page and keeps it as the work page. ImposePage then places source
 * or variable pages onto that work page, shrinking and shifting them when Text or Image
 * annotations reach past the page edge. The other public methods pass saving, PDF/A export,
 * encryption, info entries, printing, page queries, image and page edits, and added drawings to
 * m_outputPdf, and each logs its entry and exit, with the exit logged in a finally block.
 */
using System.Drawing;
using System.Globalization;
using System.Windows;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// CPDFLを利用してpdfを操作するクラスを含む
    /// クラスです
    /// </summary>
    public class CDtPdfOutputIF : IDisposable
    {
        /// <summary>
        /// Prefix joined to method names for the logger's entry, exit and error records.
        /// ExportPDFA, GetColorType and the placement helper build the same prefix from a literal
        /// instead.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPdfOutputIF";    //ログのクラス名

        /// <summary>
        /// Source document given to the constructor. CreateDocument reads its document instance and
        /// thread, ImposePage reads its pages, and PrintDocument uses it for manuscript printing.
        /// Dispose(true) clears the reference but does not dispose the object.
        /// </summary>
        private CDtAccessPDF m_originalPdf;							// 自己スレッドで保有しているCPDFLインスタンス
        /// <summary>
        /// Created lazily by GetPDFVariableIF from m_originalPdf and disposed by this class.
        /// ImposePage takes pages from it when i_isDrawVariable is true, so that path relies on
        /// GetPDFVariableIF having been called first.
        /// </summary>
        private CDtPDFVariableIF m_variableIF;							// PDFの可変IFクラス
        /// <summary>
        /// Output document. It is null until CreateDocument runs and null again after
        /// DeleteDocument or Dispose(true). Every operation on the output goes through this field.
        /// </summary>
        private CDtDALVINIADocumentAccess m_outputPdf;				// 自己スレッドで保有する出力先pdf(DALVINIAClass)
        /// <summary>
        /// Blank page appended by the latest InsertLastPage call. ImposePage draws onto it and
        /// throws InvalidOperationException while it is still null. Each InsertLastPage call
        /// replaces it, so impositions always land on the most recently appended page.
        /// </summary>
        private CIwDALVINIAPage m_outputWorkPage;                   //PDFを生成する時に使用するCIwDALVINIAPageクラスのインスタンス

        /// <summary>
        /// Becomes true only after a StartFontReuse call whose underlying call returned normally.
        /// EndFontReuse skips its underlying call while this is false. Nothing here sets it back to
        /// false.
        /// </summary>
        private bool m_isFontReuse;

        /// <summary>
        /// Lets Dispose run its release steps at most once per object.
        /// </summary>
        private bool m_disposed;                            //Disposeメソッド呼出の有無保存変数
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_originalPdf">
        /// 作成対象になるPDF
        /// </param>

        public CDtPdfOutputIF(CDtAccessPDF i_originalPdf)
        {
            // No null check is made here. A null source only shows up later, for example as the
            // explicit InvalidOperationException in manuscript printing.
            m_originalPdf = i_originalPdf;

            // Font reuse stays off until StartFontReuse succeeds, so EndFontReuse before that does
            // nothing beyond its own checks.
            m_isFontReuse = false;

            m_disposed = false;
        }

        #endregion

        #region Disposeメソッド
        /// <summary>
        /// このクラスの全てのアンマネージド リソースを解放し、
        /// オプションでマネージド リソースを解放します。
        /// </summary>
        public void Dispose()
        {
            // Releases through the shared path with disposing set to true, then tells the garbage
            // collector not to run a finalizer for this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// このクラスの全てのアンマネージド リソースを解放し、
        /// オプションでマネージド リソースを解放します。
        /// </summary>
        /// <param name="i_disposing">true の場合にはマネージド リソースとアンマネージド リソースの双方を解放し、false の場合にはアンマネージド リソースだけを解放します。</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // After the first call m_disposed is true, so later calls to Dispose release nothing
            // and return at once.
            if (!m_disposed)
            {
                // With i_disposing false nothing is released here and only the flag is set,
                // because every field held is a managed object.
                if (i_disposing)
                {
                    //マネージリソースを解放します
                    if (m_variableIF != null)
                    {
                        // The variable interface is disposed before the output document, and each
                        // field is nulled so later null checks treat it as absent.
                        m_variableIF.Dispose();
                        m_variableIF = null;
                    }
                    if (m_outputPdf != null)
                    {
                        m_outputPdf.Dispose();
                        m_outputPdf = null;
                    }

                    // Only the reference is dropped. The source object is not disposed here, so
                    // whoever passed it in can keep using it.
                    m_originalPdf = null;
                }

                // The flag is set on both the true and the false path.
                m_disposed = true;
            }
        }

        #endregion
        #region 可変のIFを取得するメソッド
        /// <summary>
        ///入力PDF可変IFクラスのインスタンスを取得
        /// </summary>
        /// <returns>PDF可変IFクラスのインスタンス。</returns>
        public CDtPDFVariableIF GetPDFVariableIF()
        {
            try
            {
                // Entry is logged here and exit in the finally block, so the exit record and the
                // returned instance are logged even when construction throws.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetPDFVariableIF");

                // The first call creates the instance and later calls return the same one until
                // Dispose(true) clears it. Callers therefore share one variable interface per
                // CDtPdfOutputIF.
                if (m_variableIF == null)
                {
                    m_variableIF = new CDtPDFVariableIF(m_originalPdf);
                }
            }
            catch (Exception e)
            {
                // Every failure is logged, then rethrown with its original stack by the bare
                // throw.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPDFVariableIF", "Return = {0}", m_variableIF);
            }
            return m_variableIF;
        }
        #endregion

        #region PDFを作成するメソッド⇒実装⇒CDtDALVINIADocumentAccess
        /// <summary>
        /// 保有するCNPLで管理されるPDFデータを作成する
        /// </summary>
        public void CreateDocument()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateDocument");

                //m_outputPdf作成済みの判定
                if (m_outputPdf != null)
                {
                    // A second CreateDocument without a DeleteDocument in between throws, so an
                    // existing output document is never silently replaced or leaked.
                    string errorMessage = string.Format(CultureInfo.InvariantCulture, "m_outputPdfが作成済みの状態で{0}が呼び出されました.", LOG_CLASS_NAME + ".CreateDocument");
                    //例外の生成
                    throw new InvalidOperationException(errorMessage);
                }

                // The source document's instance supplies the Thread on which the output
                // document's CPDFL is started below.
                CIwDALVINIADocument workDoc = m_originalPdf.GetPDFDocumentInstance() as CIwDALVINIADocument;

                //m_outputPdf作成
                m_outputPdf = new CDtDALVINIADocumentAccess();

                // CPDFL is started on the source document's thread before the file is created on
                // it.
                m_outputPdf.StartCPDFL(workDoc.Thread);
                m_outputPdf.FileCreate();
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateDocument");
            }
        }

        #endregion

        #region PDFを削除するメソッド⇒実装⇒CDtDALVINIADocumentAccess
        /// <summary>
        /// 保有するCNPLで管理されるPDFデータを削除する
        /// </summary>
        public void DeleteDocument()
        {
            try
            {
                // When no output document exists, nothing is done and no error is raised.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".DeleteDocument");

                //m_outputPdf作成済みの判定
                if (m_outputPdf != null)
                {
                    //モデルに生成したPDFを削除を依頼
                    m_outputPdf.DisposeCPDFL();
                    // The CPDFL side is released first, then the wrapper. Nulling the field lets
                    // CreateDocument run again and makes the other guarded methods throw
                    // InvalidOperationException.
                    m_outputPdf.Dispose();
                    m_outputPdf = null;
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".DeleteDocument");
            }
        }
        #endregion

        #region PDFを閉じる⇒実装⇒CDtDALVINIADocumentAccess
        /// <summary>
        /// 保有するCNPLで管理されるPDFデータを閉じる
        /// </summary>
        public void Close()
        {
            try
            {
                // Close only closes the file. m_outputPdf stays set, so CreateDocument still
                // refuses to run until DeleteDocument releases it. With no output document the
                // call is silent.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Close");

                //m_outputPdf作成済みの判定
                if (m_outputPdf != null)
                {
                    //モデルに生成したPDFを閉じる依頼
                    m_outputPdf.FileClose();
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Close");
            }
        }


        #endregion

        #region PDFを印刷する用の描画イベント⇒実装⇒CDtDALVINIADocumentAccess
        /// <summary>
        /// PDFのページを印刷するモデルに印刷を依頼する
        /// </summary>
        /// <param name="i_printingInfo">印刷情報(nullは不可)</param>
        /// <param name="i_beginPageCallBackHandler">印刷開始通知イベントハンドラー(nullは不可)</param>
        /// <param name="i_endPageCallBackHandler">印刷終了通知イベントハンドラー(nullは不可)</param>
        /// <param name="i_isManuscriptPrint">原稿印刷指定</param>
        public void PrintDocument(CIwPrintingInfo i_printingInfo, BeginPageCallBackHandler i_beginPageCallBackHandler, EndPageCallBackHandler i_endPageCallBackHandler, bool i_isManuscriptPrint)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".PrintDocument"
                    , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}"
                    , i_printingInfo, i_beginPageCallBackHandler, i_endPageCallBackHandler, i_isManuscriptPrint);

                // When i_isManuscriptPrint is false, the generated output document is printed.
                // When it is true, the source document is printed instead. Each branch checks only
                // the document it prints, so manuscript printing works before CreateDocument has
                // run.
                if (i_isManuscriptPrint == false)
                {
                    //m_outputPdf作成済みの判定
                    if (m_outputPdf == null)
                    {
                        // Printing the output before CreateDocument, or after DeleteDocument,
                        // throws here and is then logged and rethrown by the catch below.
                        string errorMessage = string.Format(CultureInfo.InvariantCulture, "m_outputPdfが未作成の状態で{0}が呼び出されました.", LOG_CLASS_NAME + ".PrintDocument");
                        //例外の生成
                        throw new InvalidOperationException(errorMessage);
                    }
                    //モデルに印刷を依頼する
                    m_outputPdf.PrintDocument(i_printingInfo, i_beginPageCallBackHandler, i_endPageCallBackHandler);
                }
                else
                {
                    // Becomes true after Dispose(true) has cleared the source reference, or if
                    // null was passed to the constructor.
                    if (m_originalPdf == null)
                    {
                        string errorMessage = string.Format(CultureInfo.InvariantCulture, "m_originalPdfが未設定の状態で{0}が呼び出されました.", LOG_CLASS_NAME + ".PrintDocument");
                        //例外の生成
                        throw new InvalidOperationException(errorMessage);
                    }
                    //モデルに印刷を依頼する
                    m_originalPdf.PrintDocument(i_printingInfo, i_beginPageCallBackHandler, i_endPageCallBackHandler);
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".PrintDocument");
            }
        }
        #endregion

        #region  PDFを保存する⇒実装⇒CDtDALVINIADocumentAccess
        /// <summary>
        /// 自己スレッドで保有するCIwDALVINIADocumentを
        /// i_outputPathで指定されたパスに保存する
        /// </summary>
        /// <param name="i_outputPath">保存先パス</param>
        /// <param name="i_saveSettings">ファイルの保存方法を示すフラグ列挙値</param>
        /// <param name="i_imageCompressionSettings">イメージ圧縮設定。nullの場合、再圧縮しない</param>
        public void Save(string i_outputPath, IwSaveFlags i_saveSettings, CIwImageCompressionSettings i_imageCompressionSettings)
        {
            try
            {

                // The path, save flags and compression settings are logged on entry. A null
                // i_imageCompressionSettings is passed on unchanged, meaning no recompression
                // according to the parameter description.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Save"
                    , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}"
                    , i_outputPath, i_saveSettings, i_imageCompressionSettings);

                /******************************************************/
                // 初期情報チェック
                /******************************************************/
                // 保存先パス
                if (string.IsNullOrEmpty(i_outputPath))
                {
                    // Only null and empty paths are rejected here, with ArgumentException naming
                    // i_outputPath. Any other path value goes straight to the output document's
                    // FileSave.
                    throw new ArgumentException("保存先パスが設定されていません"
                        , nameof(i_outputPath));
                }
                /******************************************************/
                // 初期情報チェック
                /******************************************************/

                m_outputPdf.FileSave(i_outputPath, i_saveSettings, i_imageCompressionSettings);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Save");
            }
        }

        #endregion

        #region PDFをPDFAに変換する⇒実装⇒CDtDALVINIADocumentAccess
        /// <summary>
        /// 自己スレッドで保有するCIwDALVINIADocumentをPDFAに変換し
        /// i_outputPathで指定されたパスに保存する
        /// </summary>
        /// <param name="i_outputPath">保存先パス</param>
        /// <param name="i_saveSettings">ファイルの保存方法を示すフラグ列挙値</param>
        /// <param name="i_imageCompressionSettings">イメージ圧縮設定。nullの場合、再圧縮しない</param>
        /// <param name="i_pdfAVersion">出力するPDF/Aのバージョン</param>
        public void ExportPDFA(string i_outputPath, IwSaveFlags i_saveSettings, CIwImageCompressionSettings i_imageCompressionSettings, IwPdfAVersion i_pdfAVersion)
        {
            try
            {

                // Same path check as Save. The requested PDF/A version is passed with the other
                // arguments to the output document's ExportPDFA.
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfOutputIF." + CIwLogger.GetMethodName("ExportPDFA")
                    , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}"
                    , i_outputPath, i_saveSettings, i_imageCompressionSettings);

                /******************************************************/
                // 初期情報チェック
                /******************************************************/
                // 保存先パス
                if (string.IsNullOrEmpty(i_outputPath))
                {
                    // A null or empty path is rejected before the output document is touched. The
                    // ArgumentException is then logged and rethrown.
                    throw new ArgumentException("保存先パスが設定されていません"
                        , nameof(i_outputPath));
                }
                /******************************************************/
                // 初期情報チェック
                /******************************************************/

                m_outputPdf.ExportPDFA(i_outputPath, i_saveSettings, i_imageCompressionSettings,i_pdfAVersion);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfOutputIF." + CIwLogger.GetMethodName("ExportPDFA"));
            }
        }

        #endregion

        #region 暗号化を生成するメソッド⇒実装⇒CDtDALVINIADocumentAccess

        /// <summary>
        /// ユーザパスワード、所有者パスワード、アクセス権限を設定し、暗号鍵作成
        /// </summary>
        /// <param name="i_encryptionLevel">暗号レベル</param>
        /// <param name="i_userPassword">ユーザパスワード</param>
        /// <param name="i_ownerPassword">所有者パスワード</param>
        /// <param name="i_permissionValue">アクセス権限</param>
        public void CreateEncryption(IwEncryptionLevel i_encryptionLevel, string i_userPassword, string i_ownerPassword, IwPermissionFlag i_permissionValue)
        {
            try
            {
                // The two passwords are logged as empty strings, so their values are not written
                // to the log. The level and permission flags are logged as given.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateEncryption", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}"
                    , i_encryptionLevel, string.Empty, string.Empty, i_permissionValue);
                //暗号化を生成

                m_outputPdf.CreateEncryption(i_encryptionLevel, i_userPassword, i_ownerPassword, i_permissionValue);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);

                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateEncryption");
            }
        }
        #endregion

        #region PDFのインフォメーション辞書の情報を設定するメソッド⇒実装⇒CDtDALVINIADocumentAccess
        /// <summary>
        /// インフォメーション辞書の情報を設定するメソッド
        /// </summary>
        /// <param name="i_infoKey">インフォメーション辞書のキー</param>
        /// <param name="i_infoValue">インフォメーション辞書の値</param>
        public void SetInfo(string i_infoKey, string i_infoValue)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetInfo", "Argument1 = {0} : Argument2 = {1}", i_infoKey, i_infoValue);

                // The key must be non-empty. The value may be an empty string but not null, so
                // SetInfo("Title", "") is forwarded while a null value throws
                // ArgumentNullException.
                if (string.IsNullOrEmpty(i_infoKey))
                {
                    throw new ArgumentException("i_infoKey is null or empty.", nameof(i_infoKey));
                }

                if (i_infoValue == null)
                {
                    throw new ArgumentNullException(nameof(i_infoValue));
                }
                m_outputPdf.SetInfo(i_infoKey, i_infoValue);
            }

            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetInfo");
            }
        }
        #endregion

        #region 全てのページにアノテーションを持つかどうか を判定するメソッド⇒実装⇒CDtDALVINIADocumentAccess
        /// <summary>
        /// 自己スレッドで保有するページにアノテーションを持つかどうか を判定するメソッド
        /// </summary>
        /// <returns>アノテーションを持つ場合⇒true/持たない場合⇒false</returns>
        public bool Contains()
        {
            // Starts as false. Because exceptions are rethrown, the method returns false only when
            // HasAnnotation reports none.
            bool retValue = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Contains");

                IList<int> workIndexList = new List<int>();
                // Builds the index list of every page in the output document. For 3 pages the list
                // is {0, 1, 2}. For an empty document the list is empty and is still passed to
                // HasAnnotation.
                int numPage = m_outputPdf.GetAllPageNumber();

                for (int cntPage = 0; cntPage < numPage; ++cntPage)
                {
                    workIndexList.Add(cntPage);
                }

                // Ver2.8.0.0 CommonPDFDataと同様の処理へ 修正開始
                retValue = m_outputPdf.HasAnnotation(workIndexList);
                // Ver2.8.0.0 CommonPDFDataと同様の処理へ 修正終了
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Contains", "Return = {0}", retValue);
            }

            return retValue;
        }
        #endregion

        #region アノテーションを持つページのテキストを取得するメソッド⇒QueryDocumentAnnotationList
        /// <summary>
        /// 管理情報のページリスト中のページ番号順に
        /// アノテーションのテキストを取得し、リストとして返却する
        /// </summary>
        /// <returns>アノテーションのテキストリスト</returns>
        public StringCollection GetTextList()
        {
            // Stays null only when an exception prevents assignment, and that exception is
            // rethrown, so callers receive the collection produced by GetTextList.
            StringCollection workStringCollection = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetTextList");

                IList<int> workIndexList = new List<int>();
                // The same all-pages index list as in Contains. Because the indexes are added in
                // ascending order, texts are requested page by page from 0 to count−1.
                int numPage = m_outputPdf.GetAllPageNumber();

                for (int cntPage = 0; cntPage < numPage; ++cntPage)
                {
                    workIndexList.Add(cntPage);
                }

                // Ver2.8.0.0 CommonPDFDataと同様の処理へ 修正開始
                workStringCollection = m_outputPdf.GetTextList(workIndexList);
                // Ver2.8.0.0 CommonPDFDataと同様の処理へ 修正終了
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetTextList", "Return = {0}", workStringCollection);
            }

            return workStringCollection;

        }
        #endregion

        #region ドキュメントのページ数を取得するメソッド⇒実装⇒CDtDALVINIADocumentAccess
        /// <summary>
        /// 保有するCNPLで管理されるpdfのページ数を返却する
        /// </summary>
        /// <returns>保有する自己スレッドで持つCNPLで管理されるPDFのページを返却する</returns>
        public int GetPageCount()
        {
            int retValue = 0;
            try
            {
                // Entry and exit records use the name GetNumPages rather than GetPageCount, which
                // matters when searching the log.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetNumPages");

                // The page count of the output document, not the source. It is 0 when nothing has
                // been inserted yet.
                retValue = m_outputPdf.GetAllPageNumber();
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetNumPages", "Return = {0}", retValue);
            }
            return retValue;
        }
        #endregion

        #region フォントの再利用を開始するメソッド⇒CDtDALVINIADocumentAccess
        /// <summary>
        /// フォント再利用開始を行う
        /// </summary>
        public void StartFontReuse()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".StartFontReuse");

                //m_outputPdf作成済みの判定
                if (m_outputPdf == null)
                {
                    // Starting font reuse before CreateDocument throws here, and this exception is
                    // logged and rethrown by the outer handler.
                    string errorMessage = string.Format(CultureInfo.InvariantCulture, "m_outputPdfが未作成の状態で{0}が呼び出されました.", LOG_CLASS_NAME + ".StartFontReuse");
                    //例外の生成
                    throw new InvalidOperationException(errorMessage);
                }

                // The inner handler absorbs any failure of the underlying StartFontReuse. The
                // method then returns normally without logging an error, and m_isFontReuse keeps
                // its previous value.
                try
                {
                    m_outputPdf.StartFontReuse();
                    // Set only after the underlying call returned, which is what lets EndFontReuse
                    // know a matching end call is needed.
                    m_isFontReuse = true;
                }
                catch
                {
                    // nop
                }

            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".StartFontReuse");
            }
        }
        #endregion

        #region フォントの再利用を終了するメソッド⇒CDtDALVINIADocumentAccess
        /// <summary>
        /// フォント再利用終了を行う
        /// </summary>
        public void EndFontReuse()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".EndFontReuse");

                //m_outputPdf作成済みの判定
                if (m_outputPdf == null)
                {
                    string errorMessage = string.Format(CultureInfo.InvariantCulture, "m_outputPdfが未作成の状態で{0}が呼び出されました.", LOG_CLASS_NAME + ".EndFontReuse");
                    //例外の生成
                    throw new InvalidOperationException(errorMessage);
                }

                // The underlying end call is made only if a start succeeded earlier. A missing
                // output document still throws before this check.
                if (m_isFontReuse)
                {
                    m_outputPdf.EndFontReuse();
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".EndFontReuse");
            }
        }
        #endregion

        #region 最終ページをホワイトページを挿入するメソッド
        /// <summary>
        /// ホワイトページを挿入する
        /// </summary>
        /// <param name="i_width">ページ幅</param>
        /// <param name="i_height">ページ高さ</param>
        /// <returns>ページ統合用のページ番号</returns>
        public int InsertLastPage(int i_width, int i_height)
        {
            int workPageNumber = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".InsertLastPage");


                //m_outputPdf作成済みの判定
                if (m_outputPdf == null)
                {
                    // The blank page is appended to the output document, so CreateDocument must
                    // have run first.
                    string errorMessage = string.Format(CultureInfo.InvariantCulture, "m_outputPdfが未作成の状態で{0}が呼び出されました.", LOG_CLASS_NAME + ".InsertLastPage");
                    //例外の生成
                    throw new InvalidOperationException(errorMessage);
                }

                //CIwDALVINIADocumentクラスのInterface取得
                CIwDALVINIADocument workDALVINIADocument = m_outputPdf.GetDALVINIADocumentInstance() as CIwDALVINIADocument;

                // With n pages, the white page is inserted with n−1, the last existing index, and
                // index n is then acquired as m_outputWorkPage. For 3 pages that is insert at 2
                // and acquire 3. The width and height are cast straight to the fixed type, and n
                // is returned as the page number for later merging.
                workPageNumber = workDALVINIADocument.GetNumPages();

                //ホワイトページを挿入する
                workDALVINIADocument.InsertWhitePage(workPageNumber - 1, (IW_DALVINIA_FIXED)i_width, (IW_DALVINIA_FIXED)i_height);

                //派生クラスが扱うページクラスのインスタンスを取得する
                m_outputWorkPage = workDALVINIADocument.AcquirePage(workPageNumber);
            }
            catch (Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException i_ciwAPIException)
            {
                // Only the thread-managed CIwAPIException is caught here and handed to
                // SupportCPDFLAPIException. Other exceptions pass through without this method
                // logging them. If the handler returns normally, the method returns whatever
                // workPageNumber holds at that moment.
                CDtPDFError.SupportCPDFLAPIException(i_ciwAPIException);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".InsertLastPage", "Return = {0}", workPageNumber);
            }
            // Is 0 only when the failure occurred before GetNumPages returned.
            return workPageNumber;

        }
        #endregion

        #region ページを差し込むメソッド
        /// <summary>
        /// ページを差し込む
        /// </summary>
        /// <param name="i_pageIndex">差し込み対象のページインデックス</param>
        /// <param name="i_isDrawVariable">true⇒データ編集⇒PDF作成⇒可変/false⇒元データのみ差し込み</param>
        /// <param name="i_x">配置ページの左下隅のx座標</param>
        /// <param name="i_y">配置ページの左下隅のy座標</param>
        /// <param name="i_zoom">拡大倍率</param>
        /// <param name="i_rotateAngle">配置ページの回転角度</param>
        /// <param name="i_clipLeft">左側の切り落とし量</param>
        /// <param name="i_clipTop">上側の切り落とし量</param>
        /// <param name="i_clipRight">右側の切り落とし量</param>
        /// <param name="i_clipBottom">下側の切り落とし量</param>
        /// <param name="i_changeToStamp">true:swap false:swapしない<br />
        /// デフォルト:true</param>
        /// <param name="i_divisionArea">領域分割サイズ</param>
        /// <param name="i_isOutputOutsidePageAnnoation">はみ出しアノテーション有無</param>
        /// <param name="i_manuscriptPosition">原稿位置情報</param>
        public void ImposePage(int i_pageIndex, bool i_isDrawVariable, int i_x, int i_y, int i_zoom, int i_rotateAngle,
            int i_clipLeft, int i_clipTop, int i_clipRight, int i_clipBottom,
            bool i_changeToStamp, Rectangle i_divisionArea, bool i_isOutputOutsidePageAnnoation,
            DtManuscriptPosition i_manuscriptPosition)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ImposePage", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_isDrawVariable);

                //m_outputWorkPage作成済みの判定
                if (m_outputWorkPage == null)
                {
                    // ImposePage needs the work page from InsertLastPage, so calling it first
                    // throws InvalidOperationException.
                    string errorMessage = string.Format(CultureInfo.InvariantCulture, "m_outputWorkPageが未作成の状態で{0}が呼び出されました.", LOG_CLASS_NAME + ".ImposePage");
                    //例外の生成
                    throw new InvalidOperationException(errorMessage);
                }

                // With i_isDrawVariable false, the page comes from the source document after
                // i_pageIndex is converted by ConvertToDocumentNumber. With true, it comes from
                // m_variableIF, indexed by i_pageIndex directly.
                CIwDALVINIAPage workDPage = null;

                //データ編集⇒PDF作成⇒可変の場合処理
                if (!i_isDrawVariable)
                {
                    //CIwDALVINIADocumentクラスのInterface取得
                    CIwDALVINIADocument workDALVINIADocument = m_originalPdf.GetPDFDocumentInstance() as CIwDALVINIADocument;

                    //ドキュメント番号を取得
                    int documentNumber = m_originalPdf.ConvertToDocumentNumber(i_pageIndex);
                    //CIwDALVINIAPageクラスのInterface取得
                    workDPage = workDALVINIADocument.AcquirePage(documentNumber);
                }
                else
                {
                    // m_variableIF is set only by GetPDFVariableIF, which must therefore have been
                    // called before this branch is used.
                    workDPage = m_variableIF.GetPage(i_pageIndex);
                }

                // Holds the caller's zoom in fixed form. It changes only when annotations extend
                // past the page, and it is the value finally passed to the work page's ImposePage.
                int workZoom = i_zoom;

                // The fit-and-shift logic runs only when the caller asks for overflowing
                // annotations and the page actually has annotations. Otherwise i_x, i_y and i_zoom
                // go through unchanged.
                if (i_isOutputOutsidePageAnnoation)
                {
                    uint workAnnoNum = workDPage.GetNumAnnotations();
                    if (workAnnoNum > 0)
                    {
                        //アノテーション囲む矩形算出
                        IW_DALVINIA_FIXED pageWidth = 0;
                        IW_DALVINIA_FIXED pageHeight = 0;
                        workDPage.GetSize(ref pageWidth, ref pageHeight);
                        // The bounding rectangle starts as the page itself at the origin. It then
                        // grows to cover every Text and Image annotation, so its width and height
                        // are never smaller than the page's.
                        Rect totalExternalRect = new Rect(0, 0, (int)pageWidth, (int)pageHeight);

                        IW_DALVINIA_FIXED extendLeft = 0;
                        IW_DALVINIA_FIXED extendBottom = 0;
                        // The document number is needed by the page access wrapper that loads
                        // annotations by index below.
                        int documentNumber = m_originalPdf.ConvertToDocumentNumber(i_pageIndex);
                        //CIwDALVINIAPageクラスのInterface取得
                        CDtDALVINIAPageAccess workDALVINIAPage = new CDtDALVINIAPageAccess(workDPage, documentNumber, new CDtPDFError(), null, null);
                        for (uint annoIndex = 0; annoIndex < workAnnoNum; ++annoIndex)
                        {
                            CDtDALVINIAAnnotationAccess annoManagement = workDALVINIAPage.LoadAnnotationIndex(annoIndex);
                            // Only Text and Image annotations count toward the bounds. Other
                            // annotation types cannot cause shrinking or shifting.
                            if (annoManagement.AnalyzeAnnotationTypes() == AnnotationTypes.Text
                                || annoManagement.AnalyzeAnnotationTypes() == AnnotationTypes.Image)
                            {
                                IW_DALVINIA_FIXED left = 0;
                                IW_DALVINIA_FIXED right = 0;
                                IW_DALVINIA_FIXED top = 0;
                                IW_DALVINIA_FIXED bottom = 0;
                                annoManagement.GetDALVINIAAnnotationInstance().GetRect(ref left, ref right, ref top, ref bottom);

                                // Built from left and bottom, with size right−left by top−bottom.
                                // System.Windows.Rect rejects a negative size with
                                // ArgumentException. For example, left −50, bottom −20, right 100
                                // and top 900 give a rectangle at (−50, −20) that is 150 wide and
                                // 920 high.
                                Rect annotationRect = new Rect((int)left, (int)bottom, (int)right - (int)left, (int)top - (int)bottom);
                                // Union changes this local struct in place. For a 600 by 800 page
                                // and the example annotation, the rectangle becomes x from −50 to
                                // 600 and y from −20 to 900, which is 650 wide and 920 high.
                                totalExternalRect.Union(annotationRect);

                                IW_DALVINIA_FIXED leftValue = 0;
                                // extendLeft keeps the largest distance any annotation reaches
                                // left of 0, using values as the int casts give them. In the
                                // example, left −50 makes extendLeft 50.
                                if ((int)left < 0)
                                {
                                    leftValue = (IW_DALVINIA_FIXED)Math.Abs((int)left);
                                    extendLeft = (int)extendLeft < (int)leftValue ? leftValue : extendLeft;
                                }
                                // The same maximum for reach below 0, reusing leftValue as
                                // scratch. In the example, bottom −20 makes extendBottom 20.
                                if ((int)bottom < 0)
                                {
                                    leftValue = (IW_DALVINIA_FIXED)Math.Abs((int)bottom);
                                    extendBottom = (int)extendBottom < (int)leftValue ? leftValue : extendBottom;
                                }
                            }
                        }

                        //作業用ページ算出
                        IW_DALVINIA_FIXED oWidth = 0;
                        IW_DALVINIA_FIXED oHeight = 0;
                        // Only oHeight is used later, as the height of the work page when
                        // converting the division area's top-based Y to a bottom-based Y.
                        m_outputWorkPage.GetSize(ref oWidth, ref oHeight);
                        IW_DALVINIA_FIXED tempPageWidth = (IW_DALVINIA_FIXED)i_divisionArea.Width;
                        IW_DALVINIA_FIXED tempPageHeight = (IW_DALVINIA_FIXED)i_divisionArea.Height;

                        // The zoom arrives in fixed form and is converted to a double so it can
                        // scale the double-valued rectangle sizes.
                        double zoomValue = CIwTypeConverter.FixedToDouble(workZoom);

                        //倍率値設定
                        double widthZoom = zoomValue;
                        double heightZoom = zoomValue;
                        double totalExZoomValue = zoomValue;

                        //範囲外設定で変更
                        //totalExternalRect.Width⇒wholeExtWidth/totalExternalRect.Height⇒wholeExtHeight
                        if (totalExternalRect.Width > (int)pageWidth && totalExternalRect.Width * zoomValue > (int)tempPageWidth)
                        {
                            widthZoom = (int)tempPageWidth / totalExternalRect.Width;
                        }
                        // Same test for height. With a division area 1000 high, 920 is greater
                        // than 800 but 920 is not greater than 1000, so heightZoom stays at 1.0.
                        if (totalExternalRect.Height > (int)pageHeight && totalExternalRect.Height * zoomValue > (int)tempPageHeight)
                        {
                            heightZoom = (int)tempPageHeight / totalExternalRect.Height;
                        }

                        // The smaller factor keeps both dimensions inside the division area, so
                        // min(0.5, 1.0) gives 0.5. The zoom is only replaced when the bounding
                        // rectangle is larger than the page in either direction.
                        totalExZoomValue = Math.Min(widthZoom, heightZoom);

                        //呼び出し元で設定した倍率が各面積より大きくなっている判定
                        //totalExternalRect.Width⇒wholeExtWidth/totalExternalRect.Height⇒wholeExtHeight
                        if (totalExternalRect.Width > (int)pageWidth
                            || totalExternalRect.Height > (int)pageHeight)
                        {
                            //差し込みの倍率をはみ出しアノテーションの合計矩形が
                            //分割サイズ内に収まるようにに倍率調整
                            workZoom = CIwTypeConverter.DoubleToFixed(totalExZoomValue);
                            // If DoubleToFixed yields zero or less, the zoom is raised to 1, so
                            // the work page's ImposePage is never given a zero or negative zoom.
                            workZoom = workZoom > 0 ? workZoom : 1;

                            // The adjustment helpers below must use the reduced factor, not the
                            // caller's, so the shifts match the scaled size.
                            zoomValue = totalExZoomValue;

                            //アノテーションがはみ出した差し込みのための調整量取得
                            IW_DALVINIA_FIXED adjustmentAmountX;
                            IW_DALVINIA_FIXED adjustmentAmountY;
                            // Gets the offset inside the division area for the chosen manuscript
                            // position, including the shift that pulls the left and bottom
                            // overflow back inside.
                            acquirePlacementOriginAdjustmentAmount(i_manuscriptPosition, totalExternalRect, extendLeft, extendBottom,
                                i_divisionArea, zoomValue,
                                out adjustmentAmountX, out adjustmentAmountY);

                            //領域から差し込み開始点に調整量を含めて、差し込み
                            IW_DALVINIA_FIXED divisionAreaOriginPointX = (IW_DALVINIA_FIXED)i_divisionArea.X;
                            IW_DALVINIA_FIXED divisionAreaOriginPointY = (IW_DALVINIA_FIXED)i_divisionArea.Y;
                            // Turns the division area's top-left Y into a bottom-left Y on the
                            // work page. For a work page 1200 high and a division area at (100,
                            // 50), this gives (100, 1150).
                            convertLeftTopOriginPointToLeftBottomOriginPoint(oHeight, ref divisionAreaOriginPointX, ref divisionAreaOriginPointY);
                            // Subtracting the division height moves to the area's bottom edge, so
                            // 1150 − 1000 = 150 in the example.
                            divisionAreaOriginPointY = (IW_DALVINIA_FIXED)((int)divisionAreaOriginPointY - (int)tempPageHeight);
                            // The caller's i_x and i_y are replaced. For Center in the example,
                            // (100 + 25, 150 + 280) gives (125, 430).
                            i_x = (int)divisionAreaOriginPointX + (int)adjustmentAmountX;
                            i_y = (int)divisionAreaOriginPointY + (int)adjustmentAmountY;
                        }
                    }
                }

                int? nullWorkPageNumber = null;
                //差し込みを行う
                m_outputWorkPage.ImposePage(workDPage, ref nullWorkPageNumber,
                        (IW_DALVINIA_FIXED)i_x, (IW_DALVINIA_FIXED)i_y, (IW_DALVINIA_FIXED)workZoom, i_rotateAngle,
                        (IW_DALVINIA_FIXED)i_clipLeft, (IW_DALVINIA_FIXED)i_clipTop, (IW_DALVINIA_FIXED)i_clipRight, (IW_DALVINIA_FIXED)i_clipBottom,
                        i_changeToStamp);

                workDPage = null;
            }
            catch (Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException i_ciwAPIException)
            {
                // As in InsertLastPage, only the thread-managed CIwAPIException goes to
                // SupportCPDFLAPIException. Anything else propagates without this method logging
                // it.
                CDtPDFError.SupportCPDFLAPIException(i_ciwAPIException);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ImposePage");
            }
        }
        #endregion

        #region 画像を挿入⇒実装⇒CDtDALVINIADocumentAccess
        /// <summary>
        /// 画像を挿入する
        /// </summary>
        /// <param name="i_insertPageAfter">挿入されたページの後に新しいページが挿入される</param>
        /// <param name="i_imageFilePath">画像ファイルのパス</param>
        /// <param name="i_compress">画像が格納されるフィルタのType</param>
        /// <param name="i_dctQFactor">DCTの品質設定</param>
        public void InsertImagePage(int i_insertPageAfter, string i_imageFilePath, IwFilterType i_compress, int i_dctQFactor)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".InsertImagePage", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}"
                    , i_insertPageAfter, i_imageFilePath, i_compress, i_dctQFactor);

                // The path is checked before the output document, so an empty path is reported
                // even when CreateDocument has not run.
                if (string.IsNullOrEmpty(i_imageFilePath))
                {
                    //例外の生成
                    throw new ArgumentException("i_imageFilePathがnullまたはString.Emptyです.", nameof(i_imageFilePath));
                }

                //m_outputPdf作成済みの判定
                if (this.m_outputPdf == null)
                {
                    string errorMessage = string.Format(CultureInfo.InvariantCulture, "m_outputPdfが未作成の状態で{0}が呼び出されました.", LOG_CLASS_NAME + ".InsertImagePage");
                    //例外の生成
                    throw new InvalidOperationException(errorMessage);
                }

                // The page position, file path, filter type and DCT quality are passed unchanged
                // to the output document's InsertImage.
                m_outputPdf.InsertImage(i_insertPageAfter, i_imageFilePath, i_compress, i_dctQFactor);

            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".InsertImagePage");
            }
        }
        #endregion

        #region ページの削除を行うメソッド⇒実装⇒CDtDALVINIADocumentAccess
        /// <summary>
        /// 自己スレッドで保有するPDFデータのページを削除する
        /// </summary>
        /// <param name="i_startIndex">開始ページインデックス</param>
        /// <param name="i_endIndex">終端ページインデックス</param>
        public void DeletePages(int i_startIndex, int i_endIndex)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".DeletePages", "Argument1 = {0} : Argument2 = {1}", i_startIndex, i_endIndex);

                //m_outputPdf作成済みの判定
                if (m_outputPdf == null)
                {
                    string errorMessage = string.Format(CultureInfo.InvariantCulture, "m_outputPdfが未作成の状態で{0}が呼び出されました.", LOG_CLASS_NAME + ".DeletePages");
                    //例外の生成
                    throw new InvalidOperationException(errorMessage);
                }

                // Both indexes are passed unchanged to the output document. Their inclusive or
                // exclusive meaning and their validation are left to it.
                m_outputPdf.DeletePages(i_startIndex, i_endIndex);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".DeletePages");
            }
        }
        #endregion

        #region 描画対象のページの画像を取得するメソッド⇒CDtDALVINIAPage
        /// <summary>
        /// 描画対象のページの画像を取得する
        /// </summary>
        /// <param name="i_pageIndex">取得対象ページのインデックス</param>
        /// <param name="i_pageDrawingInfo">任意の描画対象ページに対するCPDFLの描画情報クラス</param>
        /// <returns>描画対象のページの画像データが格納された
        /// メモリーストリームのインスタンス</returns>
        public MemoryStream GetPageImage(int i_pageIndex, CIwDrawingInfo i_pageDrawingInfo)
        {
            MemoryStream workMemoryStream = null;

            // The warning filled in by GetOriginalPDFData is only written to the exit log. Callers
            // receive the stream alone.
            DtPdfPageImageWarning workPdfPageImageWarning = DtPdfPageImageWarning.None;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetPageImage", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_pageDrawingInfo);

                //m_outputPdf作成済みの判定
                if (this.m_outputPdf == null)
                {
                    string errorMessage = string.Format(CultureInfo.InvariantCulture, "m_outputPdfが未作成の状態で{0}が呼び出されました.", LOG_CLASS_NAME + ".GetPageImage");
                    //例外の生成
                    throw new InvalidOperationException(errorMessage);
                }

                // The image is taken from the output document's page at i_pageIndex, not from the
                // source document.
                workMemoryStream = m_outputPdf.GetPage(i_pageIndex).GetOriginalPDFData(i_pageDrawingInfo, ref workPdfPageImageWarning);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPageImage", "Return = {0} : Result1 = {1}", workMemoryStream, workPdfPageImageWarning);
            }
            return workMemoryStream;
        }
        #endregion

        #region ページ上に差し込み対象のオブジェクトを描画する
        /// <summary>
        /// ページ上に差し込み対象のオブジェクトを描画する
        /// </summary>
        /// <param name="i_additionDataList">ページ番号別追加テキストリスト</param>
        /// <param name="i_authorName">作成者名</param>
        /// <param name="i_cbRenderingTextError">追加描画のユーザ処理が描画失敗報告イベント処理</param>
        /// <returns>処理可否を返す。true：成功、false：失敗</returns>
        public bool DrawObject(IList<CDtAdditionData> i_additionDataList, string i_authorName, TellCreateTextExceptionHandler i_cbRenderingTextError)
        {
            bool retValue = true;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".DrawObject", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_additionDataList, i_authorName, i_cbRenderingTextError);

                // A null list returns false without throwing. An empty list draws nothing and
                // returns true.
                if (i_additionDataList == null)
                {
                    retValue = false;
                }
                else
                {
                    foreach (CDtAdditionData additionData in i_additionDataList)
                    {
                        // Null entries are skipped without affecting the result.
                        if (additionData != null)
                        {
                            CDtAdditionData workCDtAdditionData = additionData;

                            CDtAbstractAnnotationInfo workCDtAbstractAnnotationInfo = null;
                            // An entry with no make method or no object type throws
                            // ArgumentException, which the outer catch logs and rethrows. Entries
                            // before it have already been drawn.
                            if (workCDtAdditionData.MakeMethod == DtMakeMethod.None || workCDtAdditionData.ObjectType == DtObjectType.None)
                            {
                                throw new ArgumentException("DtMakeMethod is invalid.");
                            }

                            if (additionData.ObjectType == DtObjectType.Text)
                            {
                                // Text and image entries are each converted into one annotation
                                // info and drawn once.
                                workCDtAbstractAnnotationInfo = CDtConvertDrawData.ConvertDtTextStampAnnotationInfo(workCDtAdditionData);
                                retValue = drawObject(additionData, i_authorName, i_cbRenderingTextError, workCDtAbstractAnnotationInfo);
                            }
                            if (additionData.ObjectType == DtObjectType.Image)
                            {
                                workCDtAbstractAnnotationInfo = CDtConvertDrawData.ConvertDtImageStampAnnotationInfo(workCDtAdditionData);
                                retValue = drawObject(additionData, i_authorName, i_cbRenderingTextError, workCDtAbstractAnnotationInfo);
                            }
                            if (additionData.ObjectType == DtObjectType.Line)
                            {
                                // A line entry can convert to several annotation infos, or to
                                // null, in which case nothing is drawn. Every segment is drawn
                                // before the check below, so retValue ends up as the result of the
                                // last segment.
                                IList<CDtAbstractAnnotationInfo> workCDtAbstractAnnotationInfoList = null;
                                workCDtAbstractAnnotationInfoList = CDtConvertDrawData.ConvertDtLineAnnotationInfo(workCDtAdditionData);
                                if (workCDtAbstractAnnotationInfoList != null)
                                {
                                    foreach (CDtAbstractAnnotationInfo workAbstractAnnotationInfo in workCDtAbstractAnnotationInfoList)
                                    {
                                        retValue = drawObject(additionData, i_authorName, i_cbRenderingTextError, workAbstractAnnotationInfo);
                                    }
                                }
                            }
                            // Drawing stops at the first entry whose result is false. Earlier
                            // entries stay drawn, and the remaining entries are not processed.
                            if (retValue == false)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".DrawObject", "Return = {0}", retValue);
            }


            return retValue;
        }
        #endregion


        #region ページサイズを取得するメソッド⇒実装⇒CDtDALVINIADocumentAccess
        /// <summary>
        /// ページサイズを幅、高さのサイズとして返却する
        /// </summary>
        /// <param name="i_pageIndex">取得対象ページのインデックス</param>
        /// <returns>幅、高さのサイズ</returns>
        public System.Windows.Size GetPageSizePt(int i_pageIndex)
        {
            System.Windows.Size retValue = System.Windows.Size.Empty;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetPageSizePt", "Argument1 = {0}", i_pageIndex);
                // The size comes from the output document's page at i_pageIndex. The result is
                // only Size.Empty if assignment never happened, and in that case the exception is
                // rethrown.
                retValue = m_outputPdf.GetPage(i_pageIndex).GetPageSizePt();
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPageSizePt", "Return = {0}", retValue);
            }
            return retValue;
        }
        #endregion
        #region ページの文字情報の種類を取得する⇒CDtDALVINIAPage
        /// <summary>
        /// ページの文字情報の種類を取得する
        /// </summary>
        /// <param name="i_pageIndex">取得対象ページのインデックス</param>
        /// <param name="i_controlValue">色校正印刷で使用するオブジェクトエンハンスコントロール情報</param>
        /// <returns>IW_COLOR_TYPE</returns>
        public IwColorType GetColorType(int i_pageIndex, IwControlFlags i_controlValue)
        {
            IwColorType retValue = default(IwColorType);
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfOutputIF." + CIwLogger.GetMethodName("GetColorType"), "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_controlValue);

                //m_outputPdf作成済みの判定
                if (m_outputPdf == null)
                {
                    string errorMessage = string.Format(CultureInfo.InvariantCulture, "m_outputPdfが未作成の状態でが呼び出されました.");
                    //例外の生成
                    throw new InvalidOperationException(errorMessage);
                }

                // The color type is read from the output document's page, with i_controlValue
                // passed through as the enhance control flags.
                retValue = m_outputPdf.GetPage(i_pageIndex).GetColorType(i_controlValue);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfOutputIF." + CIwLogger.GetMethodName("GetColorType"), "Return = {0}", retValue);
            }
            return retValue;
        }
        #endregion

        #region 追加オブジェクトを作成して、ページに差し込むメソッド
        /// <summary>
        /// 追加オブジェクトを作成して、ページに差し込む
        /// </summary>
        /// <param name="additionData">ページ番号別追加テキストリスト</param>
        /// <param name="i_authorName">作成者名</param>        
        /// <param name="i_cbRenderingTextError">追加描画のユーザ処理が描画失敗報告イベント処理</param>        
        /// <param name="i_abstractAnnotationInfo">アノテーション情報</param>
        /// <returns>処理可否を返す。true：成功、false：失敗</returns>
        private bool drawObject(CDtAdditionData additionData, string i_authorName, TellCreateTextExceptionHandler i_cbRenderingTextError, CDtAbstractAnnotationInfo i_abstractAnnotationInfo)
        {
            bool retValue = true;

            // The author is written onto the info object passed in, so the caller's object is
            // changed. A null info skips this step but is still passed on below.
            if (i_abstractAnnotationInfo != null)
            {
                i_abstractAnnotationInfo.Author = i_authorName;

            }
            try
            {
                // Annotation and Contents choose between the two creation calls on the output
                // document. Any other make method draws nothing and returns true.
                if (additionData.MakeMethod == DtMakeMethod.Annotation)
                {
                    CDtAccessPDF.CreatePDFGenuineAnnotation((m_outputPdf.GetDALVINIADocumentInstance() as CIwDALVINIADocument), i_abstractAnnotationInfo, i_cbRenderingTextError, null);
                }
                if (additionData.MakeMethod == DtMakeMethod.Contents)
                {
                    CDtAccessPDF.CreateContents((m_outputPdf.GetDALVINIADocumentInstance() as CIwDALVINIADocument), i_abstractAnnotationInfo, i_cbRenderingTextError, null);
                }
            }

            catch (Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException e)
            {
                // Invalid or missing fonts turn into a false result, which makes DrawObject stop.
                // Any other CPDFL error is logged and rethrown.
                if (e.ErrorCode == IwErrorCode.DalviniaErrorContainsInvalidFont || e.ErrorCode == IwErrorCode.DalviniaErrorFontNotFound)
                {
                    retValue = false;
                }
                else
                {
                    //例外を発行...上位でキャッチしログを出力する
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
            }
            catch (CDtErrorUnknownTextException)
            {
                // A CDtErrorUnknownTextException also becomes false instead of propagating.
                retValue = false;
            }

            return retValue;
        }
        #endregion

        #region 差し込みページの開始点のX,Y座標を取得する⇒acquirePlacementOriginValue
        /// <summary>
        /// 割り付け領域の外枠を算出する。
        /// </summary>
        /// <param name="i_manuscriptPosition">原稿位置情報</param>
        /// <param name="i_totalExternalRect">ページ内のアノテーションを囲む領域</param>
        /// <param name="i_moveX">倍率拡大算出用X</param>
        /// <param name="i_moveY">倍率拡大算出用Y</param>
        /// <param name="i_divisionArea">領域分割情報</param>
        /// <param name="i_zoomValue">倍率</param>
        /// <param name="o_adjustmentAmountX">出力用X</param>
        /// <param name="o_adjustmentAmountY">出力用Y</param>
        private static void acquirePlacementOriginAdjustmentAmount(DtManuscriptPosition i_manuscriptPosition
            , Rect i_totalExternalRect, IW_DALVINIA_FIXED i_moveX, IW_DALVINIA_FIXED i_moveY
            , Rectangle i_divisionArea, double i_zoomValue
            , out IW_DALVINIA_FIXED o_adjustmentAmountX, out IW_DALVINIA_FIXED o_adjustmentAmountY)
        {
            // Both outputs start at zero, so LeftTop, and any position value not listed in the
            // switch, returns a zero adjustment.
            o_adjustmentAmountX = 0;
            o_adjustmentAmountY = 0;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPdfOutputIF." + CIwLogger.GetMethodName("acquirePlacementOriginAdjustmentAmount")
                    , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}"
                    , i_manuscriptPosition, i_totalExternalRect, i_moveX, i_moveY, i_divisionArea, i_zoomValue);


                //拡大倍率算出用
                IW_DALVINIA_FIXED defaultMoveX = (IW_DALVINIA_FIXED)(int)((int)i_moveX * i_zoomValue);
                IW_DALVINIA_FIXED defaultMoveY = (IW_DALVINIA_FIXED)(int)((int)i_moveY * i_zoomValue);

                //原稿位置設定に応じた開始点座標を算出
                switch (i_manuscriptPosition)
                {
                    //ページ左上
                    case DtManuscriptPosition.LeftTop:
                        {
                            break;
                        }
                    //ページ左中上
                    case DtManuscriptPosition.LeftCenterTop:
                        {
                            //X軸初期値 
                            o_adjustmentAmountX = defaultMoveX;
                            // X gets only the overflow shift, and Y aligns the scaled bounding
                            // box's top with the area's top.
                            o_adjustmentAmountY = getYCoordinateForUpperPosition(i_totalExternalRect, i_divisionArea, i_zoomValue, defaultMoveY);
                            break;
                        }
                    //ページ左中
                    case DtManuscriptPosition.LeftCenter:
                        {
                            //X軸初期値 
                            o_adjustmentAmountX = defaultMoveX;
                            // X gets only the overflow shift, and Y centers the scaled bounding
                            // box vertically.
                            o_adjustmentAmountY = getYCoordinateForCenterPosition(i_totalExternalRect, i_divisionArea, i_zoomValue, defaultMoveY);
                            break;
                        }
                    //ページ左下
                    case DtManuscriptPosition.LeftBottom:
                        {
                            //X軸初期値 
                            o_adjustmentAmountX = defaultMoveX;
                            //y軸初期値
                            o_adjustmentAmountY = defaultMoveY;
                            break;
                        }
                    //中上
                    case DtManuscriptPosition.CenterTop:
                        {
                            //X軸初期値 
                            o_adjustmentAmountX = getXCoordinateForCenterPosition(i_totalExternalRect, i_divisionArea, i_zoomValue, defaultMoveX);
                            // X centers the box horizontally, and Y aligns its top with the area's
                            // top.
                            o_adjustmentAmountY = getYCoordinateForUpperPosition(i_totalExternalRect, i_divisionArea, i_zoomValue, defaultMoveY);
                            break;
                        }
                    //中央
                    case DtManuscriptPosition.Center:
                        {
                            //X軸初期値 
                            o_adjustmentAmountX = getXCoordinateForCenterPosition(i_totalExternalRect, i_divisionArea, i_zoomValue, defaultMoveX);
                            // Centers the box on both axes. In the example this gives (25, 280).
                            o_adjustmentAmountY = getYCoordinateForCenterPosition(i_totalExternalRect, i_divisionArea, i_zoomValue, defaultMoveY);
                            break;
                        }
                    //中下
                    case DtManuscriptPosition.CenterBottom:
                        {
                            //X軸初期値 
                            o_adjustmentAmountX = getXCoordinateForCenterPosition(i_totalExternalRect, i_divisionArea, i_zoomValue, defaultMoveX);
                            //y軸初期値
                            o_adjustmentAmountY = defaultMoveY;
                            break;
                        }
                    //右上
                    case DtManuscriptPosition.RightTop:
                        {
                            //X軸初期値 
                            o_adjustmentAmountX = getXCoordinateForRightPosition(i_totalExternalRect, i_divisionArea, i_zoomValue, defaultMoveX);
                            // X aligns the box's right edge with the area's right edge, and Y
                            // aligns its top with the area's top.
                            o_adjustmentAmountY = getYCoordinateForUpperPosition(i_totalExternalRect, i_divisionArea, i_zoomValue, defaultMoveY);
                            break;
                        }
                    //右中
                    case DtManuscriptPosition.RightCenter:
                        {
                            //X軸初期値 
                            o_adjustmentAmountX = getXCoordinateForRightPosition(i_totalExternalRect, i_divisionArea, i_zoomValue, defaultMoveX);
                            // X is right-aligned, and Y is centered.
                            o_adjustmentAmountY = getYCoordinateForCenterPosition(i_totalExternalRect, i_divisionArea, i_zoomValue, defaultMoveY);
                            break;
                        }
                    //右下
                    case DtManuscriptPosition.RightBottom:
                        {
                            //X軸初期値 
                            o_adjustmentAmountX = getXCoordinateForRightPosition(i_totalExternalRect, i_divisionArea, i_zoomValue, defaultMoveX);
                            //y軸初期値
                            o_adjustmentAmountY = defaultMoveY;
                            break;
                        }
                }
            }
            finally
            {
                // Logged in finally, so the outputs are recorded even if something above throws.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPdfOutputIF." + CIwLogger.GetMethodName("acquirePlacementOriginAdjustmentAmount")
                    , "Result1 = {0} : Result2 = {1}"
                    , o_adjustmentAmountX, o_adjustmentAmountY);
            }
        }
        /// <summary>
        /// Y軸の開始点を算出（上リーブ等の開始点）
        /// </summary>
        /// <param name="i_totalExternalRect">描画領域矩形情報</param>
        /// <param name="i_divisionArea">領域分割サイズ</param>
        /// <param name="i_zoomValue">倍率設定値</param>
        /// <param name="i_moveY">倍率対象座標値y</param>
        /// <returns>Y軸の開始点</returns>
        private static IW_DALVINIA_FIXED getYCoordinateForUpperPosition(Rect i_totalExternalRect, Rectangle i_divisionArea, double i_zoomValue, IW_DALVINIA_FIXED i_moveY)
        {
            // Area height minus the truncated scaled box height, plus the bottom shift. In the
            // example, 1000 − 460 + 10 = 550. The box's bottom sits 10 below the origin, so it
            // spans 540 to 1000 and its top meets the area's top.
            return (IW_DALVINIA_FIXED)(i_divisionArea.Height - (int)(IW_DALVINIA_FIXED)(int)(i_totalExternalRect.Height * i_zoomValue) + (int)i_moveY);
        }
        /// <summary>
        /// Y軸の開始点を算出（中央の開始点）
        /// </summary>
        /// <param name="i_totalExternalRect">描画領域矩形情報</param>
        /// <param name="i_divisionArea">領域分割サイズ</param>
        /// <param name="i_zoomValue">倍率設定値</param>
        /// <param name="i_moveY">倍率対象座標値y</param>
        /// <returns>Y軸の開始点</returns>
        private static IW_DALVINIA_FIXED getYCoordinateForCenterPosition(Rect i_totalExternalRect, Rectangle i_divisionArea, double i_zoomValue, IW_DALVINIA_FIXED i_moveY)
        {
            // Integer halving of the area height, so an odd height loses its half unit. For
            // example, 325 / 2 = 162.
            IW_DALVINIA_FIXED divisionAreaHeight = (IW_DALVINIA_FIXED)(i_divisionArea.Height / 2);
            // Half the bounding height times the zoom, truncated. In the example, 920 / 2 × 0.5 =
            // 230.
            IW_DALVINIA_FIXED rectHeight = (IW_DALVINIA_FIXED)(int)(i_totalExternalRect.Height / 2.0 * i_zoomValue);
            // 500 − 230 + 10 = 280 in the example, which puts the box's center at the area's
            // center, since 420 to 880 is centered on 650 within 150 to 1150.
            return (IW_DALVINIA_FIXED)((int)divisionAreaHeight - (int)rectHeight + (int)i_moveY);
        }
        /// <summary>
        /// X軸の開始点を算出（中央の開始点）
        /// </summary>
        /// <param name="i_totalExternalRect">描画領域矩形情報</param>
        /// <param name="i_divisionArea">領域分割サイズ</param>
        /// <param name="i_zoomValue">倍率設定値</param>
        /// <param name="i_moveX">倍率対象座標値x</param>
        /// <returns>X軸の開始点</returns>
        private static IW_DALVINIA_FIXED getXCoordinateForCenterPosition(Rect i_totalExternalRect, Rectangle i_divisionArea, double i_zoomValue, IW_DALVINIA_FIXED i_moveX)
        {
            // Integer half of the area width. For a width of 325 this is 162.
            IW_DALVINIA_FIXED divisionAreaWidth = (IW_DALVINIA_FIXED)(i_divisionArea.Width / 2);
            // Half the bounding width times the zoom, truncated, so 650 / 2 × 0.5 = 162.5 gives
            // 162.
            IW_DALVINIA_FIXED rectWidth = (IW_DALVINIA_FIXED)(int)(i_totalExternalRect.Width / 2.0 * i_zoomValue);
            // 162 − 162 + 25 = 25 in the example. That matches the right-aligned value only
            // because the scaled box exactly fills the area width.
            return (IW_DALVINIA_FIXED)((int)divisionAreaWidth - (int)rectWidth + (int)i_moveX);
        }
        /// <summary>
        /// X軸の開始点を算出（上リーブ等の開始点）
        /// </summary>
        /// <param name="i_totalExternalRect">描画領域矩形情報</param>
        /// <param name="i_divisionArea">領域分割サイズ</param>
        /// <param name="i_zoomValue">倍率設定値</param>
        /// <param name="i_moveX">倍率対象座標値x</param>
        /// <returns>X軸の開始点</returns>
        private static IW_DALVINIA_FIXED getXCoordinateForRightPosition(Rect i_totalExternalRect, Rectangle i_divisionArea, double i_zoomValue, IW_DALVINIA_FIXED i_moveX)
        {
            // Area width minus the truncated scaled box width, plus the left shift. In the
            // example, 325 − 325 + 25 = 25. The box starts 25 left of the origin, so it covers 0
            // to 325 and its right edge meets the area's right edge.
            return (IW_DALVINIA_FIXED)(i_divisionArea.Width - (int)(IW_DALVINIA_FIXED)(int)(i_totalExternalRect.Width * i_zoomValue) + (int)i_moveX);
        }
        /// <summary>
        /// 左上を原点とした、座標値と差分一致の左下を原点とした座標値を算出
        /// </summary>
        /// <param name="i_areaHeight">領域高さ</param>
        /// <param name="io_x">左下を原点とした座標値X</param>
        /// <param name="io_y">左下を原点とした座標値Y</param>
        private static void convertLeftTopOriginPointToLeftBottomOriginPoint(IW_DALVINIA_FIXED i_areaHeight, ref IW_DALVINIA_FIXED io_x, ref IW_DALVINIA_FIXED io_y)
        {
            // X is kept unchanged, since the left edge is shared by both coordinate systems.
            IW_DALVINIA_FIXED leftTopPointBaseX = 0;           //左上座標値X
            IW_DALVINIA_FIXED leftBottomPointBaseY = i_areaHeight;           //左下座標値Y

            io_x = (IW_DALVINIA_FIXED)((int)leftTopPointBaseX + (int)io_x);
            // Y is measured down from the top in the input and up from the bottom in the output.
            // For a height of 1200 and an input Y of 50, the result is 1150.
            io_y = (IW_DALVINIA_FIXED)((int)leftBottomPointBaseY - (int)io_y);
        }
        #endregion
    }
}
