/*
 * Loads a variable-data file on construction and runs edit sessions over it. The constructor
 * builds CDtVariableDataManager and CDtVariableEditIF; the edit IF calls back into this object for
 * page lookup, lazy edit preparation and the print check. Preparation builds one binder page per
 * page/field pair from the host delegate, keeps a starting snapshot, creates the variable document
 * and switches field positions to WPF coordinates. Saving puts positions in PDF coordinates before
 * writing. SaveVariableData also snapshots the binder pages so GetVariableDataUpdateStatus can
 * compare them with the starting snapshot.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.Editor.Variable.VariableLib.Common;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;
using Selnevel.elroVo.Editor.Variable.VariableLib.Document;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using Selnevel.elroVo.Editor.Variable.VariableLib.Outside;
using Selnevel.elroVo.Editor.Variable.VariableLib.PDF;
using Selnevel.elroVo.Editor.Variable.Common.Exception;

namespace Selnevel.elroVo.Editor.Variable.VariableLib
{
    using Image = System.Windows.Controls.Image;
    /// <summary>
    /// 変数データライブラリの管理クラス
    /// </summary>
    public class CDtVariableLib : IDisposable
    {
        /// <summary>
        /// 変数ドキュメント
        /// </summary>
        private CDtVariableDocument m_VariableDocument;
        /// <summary>
        /// PDFマネージャー
        /// </summary>
        private CDtPDFManager m_PDFManager;
        /// <summary>
        /// 変数データマネージャー
        /// </summary>
        private CDtVariableDataManager m_VariableDataManager;
        /// <summary>
        /// 外部からのアクセス用 変数データライブラリ
        /// </summary>
        private CDtVariableLibForOutside m_VariableLibForOutside;
        /// <summary>
        /// 変数バインダーページコレクション
        /// </summary>
        private Collection<CDtVariableBinderPage> m_VariableBinderPages;
        /// <summary>
        /// 開始時の変数バインダーページコレクション
        /// </summary>
        private Collection<CDtVariableBinderPage> m_VariableBinderPagesAtStarting;
        /// <summary>
        /// 保存時の変数バインダーページコレクション
        /// </summary>
        private Collection<CDtVariableBinderPage> m_VariableBinderPagesCopyAtSaved;
        /// <summary>
        /// Undo Redo管理クラス
        /// </summary>
        private CDtUndoRedoManager m_UndoRedoManager;
        /// <summary>
        /// 変数編集用IF
        /// </summary>
        private CDtVariableEditIF m_VariableEditIF;
        /// <summary>
        /// 座標系　
        /// </summary>
        private DtCoordinate m_DtCoordinate = DtCoordinate.PDF;
        /// <summary>
        /// 変数ライブラリ編集準備フラグ
        /// </summary>
        private bool m_preparedEditVariableLibrary;
        /// <summary>
        /// PDF access passed to the constructor; a new CDtPDFManager is built from it on each
        /// first-time edit preparation and inside each Save(Dictionary) coordinate conversion.
        /// </summary>
        private CDtPdfBasicIF m_PDFBasicIF;
        /// <summary>
        /// Host delegate supplying the page/field pairs; it is called on every
        /// prepareEditVariableLibrary call, and each returned pair becomes one binder page in list
        /// order.
        /// </summary>
        private Func<IList<CDtPageFieldPair>> _GetPageFieldPairListFunc;

        /// <summary>
        /// Wpf描画用の座標系を取得/設定する。
        /// </summary>
        public DtCoordinate DtCoordinate
        {
            get
            {
                // Returns the stored system even before a document exists, so it can differ from
                // the system that positions in the data manager actually use.
                return m_DtCoordinate;
            }
            set
            {
                // Assigning the current value is a no-op, so back-to-back saves or repeated
                // preparation never convert positions twice.
                if (m_DtCoordinate != value)
                {
                    m_DtCoordinate = value;
                    // Before the first preparation creates the document, only the stored value
                    // changes and no positions are converted.
                    if (m_VariableDocument != null)
                    {
                        // The field is updated first, so Convert receives the target system and
                        // rewrites every field position in the document into it.
                        CDtFieldPositionConverter.Convert(m_VariableDocument, m_DtCoordinate);
                    }
                }
            }
        }
        /// <summary>
        /// 外部からのアクセス用 変数データライブラリを取得する。
        /// </summary>
        internal CDtVariableLibForOutside VariableLibForOutside
        {
            get
            {
                return m_VariableLibForOutside;
            }
        }

        /// <summary>
        /// 変数ドキュメントを取得する。
        /// </summary>
        public CDtVariableDocument VariableDocument
        {
            get
            {
                return m_VariableDocument;
            }
        }

        /// <summary>
        /// 変数データベースを取得する。
        /// </summary>
        public CDtVariableDataBase VariableDataBase
        {
            get
            {
                // Reads through the data manager on each access, so it fails if the manager has
                // not been created.
                return m_VariableDataManager.VariableDataBase;
            }
        }

        /// <summary>
        /// 破棄
        /// </summary>
        public void Dispose()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // The managed path releases the data manager and the undo/redo buffers.
                Dispose(true);
                // Stops the finalizer from running Dispose(false) later for an object already
                // released.
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 破棄
        /// </summary>
        /// <param name="disposing">true:マネージコードを破棄 false:アマネージコードを解放</param>
        private void Dispose(bool disposing)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", disposing);

                // Only the managed path releases anything; the finalizer path (false) just logs
                // entry and exit.
                if (disposing)
                {
                    if (m_VariableDataManager != null)
                    {
                        m_VariableDataManager.Dispose();
                    }
                    // Undo buffers are cleared before the manager reference is dropped, so the
                    // manager is unusable after Dispose.
                    m_UndoRedoManager.DeleteAllBuffer();
                    m_UndoRedoManager = null;
                }
            }
            catch (Exception ex)
            {
                // Exceptions during cleanup are logged and swallowed here instead of leaving
                // Dispose.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_settingFilePath">変数データファイルパス</param>
        /// <param name="i_PDFBasicIF">PDF共通IF</param>
        /// <param name="updateVariableDataDelegate">変数データの更新の通知するためのデリゲート</param>
        /// <param name="getPageFieldPairList"></param>
        public CDtVariableLib(string i_settingFilePath, CDtPdfBasicIF i_PDFBasicIF, UpdateVariableDataDelegate updateVariableDataDelegate, Func<IList<CDtPageFieldPair>> getPageFieldPairList)
        {
            try
            {
                CDtDefines.LogCommentPersonalInfo("i_settingFilePath:{0}", i_settingFilePath);
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Nothing document- or PDF-related is built here; that waits until
                // PrepareEditVariableLibrary or the adapter callback runs.
                m_preparedEditVariableLibrary = false;

                m_UndoRedoManager = new CDtUndoRedoManager();
                // The edit IF gets the undo manager and three callbacks into this object:
                // getVariablePage through the adapter, lazy preparation without the print check,
                // and canVariablePrint.
                m_VariableEditIF = new CDtVariableEditIF(m_UndoRedoManager, new CDtVariableDocumentAdapter(getVariablePage), updateVariableDataDelegate, prepareEditVariableLibraryForVariableDocumentAdapter, canVariablePrint);
                // Both snapshot collections start empty so GetVariableDataUpdateStatus can iterate
                // them even before any edit session.
                m_VariableBinderPagesAtStarting = new Collection<CDtVariableBinderPage>();
                m_VariableBinderPagesCopyAtSaved = new Collection<CDtVariableBinderPage>();
                m_PDFBasicIF = i_PDFBasicIF;

                m_VariableDataManager = new CDtVariableDataManager(i_settingFilePath);
                // The file is read immediately; with only try/finally here, a load failure escapes
                // the constructor.
                m_VariableDataManager.LoadVariableDataFile();

                // The outside-access wrapper shares the same data manager instance, so both see
                // the same loaded data.
                m_VariableLibForOutside = new CDtVariableLibForOutside(m_VariableDataManager);

                // Starts in PDF coordinates, the system the save paths switch to before writing.
                m_DtCoordinate = DtCoordinate.PDF;

                _GetPageFieldPairListFunc = getPageFieldPairList;

                // Links the database's first-setting event to the edit IF's print check; this must
                // follow manager creation because VariableDataBase reads through the manager.
                VariableDataBase.OnSetFirstDBSetting = m_VariableEditIF.CheckCanVariablePrint;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CDtVariableLib()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // Dispose(false) only logs, so finalization releases nothing.
                Dispose(false);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Shared preparation: callCanVariablePrint is true from PrepareEditVariableLibrary and
        /// false from the adapter callback.
        /// </summary>
        private void prepareEditVariableLibrary(bool callCanVariablePrint)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Called even when already prepared; in that case the result is not used.
                var pairList = _GetPageFieldPairListFunc();

                // Builds everything on the first call, after EndEditVariableLibrary, or after a
                // failed attempt; otherwise the existing pages and document stay as they are.
                if (m_preparedEditVariableLibrary == false)
                {
                    // Throws CDtArgumentException if the PDF interface given to the constructor
                    // was null.
                    m_PDFManager = new CDtPDFManager(m_PDFBasicIF);
                    m_VariableBinderPages = new Collection<CDtVariableBinderPage>();
                    // The starting snapshot is cleared so it holds only this session's pages,
                    // index-aligned with m_VariableBinderPages.
                    m_VariableBinderPagesAtStarting.Clear();

                    foreach (var pair in pairList)
                    {
                        // Each pair's field IDs are copied into a new collection. A separate
                        // Copy() of the page goes into the starting snapshot for the later
                        // comparison with the saved snapshot.
                        var newVariableBinderPage = new CDtVariableBinderPage(new Collection<string>(pair.VariableFieldList));
                        m_VariableBinderPages.Add(newVariableBinderPage);
                        m_VariableBinderPagesAtStarting.Add(newVariableBinderPage.Copy());
                    }

                    // The document is created in the current system, normally PDF, so the next
                    // line's switch converts its positions.
                    m_VariableDocument = new CDtVariableDocument(m_VariableBinderPages,
                                                                 m_VariableDataManager.FieldDictionary,
                                                                 m_PDFManager,
                                                                 m_DtCoordinate);

                    // Converts PDF to WPF through the setter. If the system was already WPF, the
                    // setter skips conversion.
                    this.DtCoordinate = DtCoordinate.WPF;
                }

                if (callCanVariablePrint)
                {
                    // Only the public entry point triggers the print check; the adapter path skips
                    // it.
                    m_VariableEditIF.CallCanVariablePrint();
                }

                // Set on every successful call, including calls that found the library already
                // prepared.
                m_preparedEditVariableLibrary = true;
            }
            catch(Exception)
            {
                // Any failure clears the flag, so the next call rebuilds pages and document from
                // scratch before the exception is rethrown.
                m_preparedEditVariableLibrary = false;
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 変数ライブラリ編集準備
        /// </summary>
        public void PrepareEditVariableLibrary()
        {
            // Full preparation followed by the print check.
            prepareEditVariableLibrary(true);
        }

        private void prepareEditVariableLibraryForVariableDocumentAdapter()
        {
            // Used by the document adapter to prepare on demand without the print check.
            prepareEditVariableLibrary(false);
        }

        /// <summary>
        /// 変数ライブラリ編集終了
        /// </summary>
        public void EndEditVariableLibrary()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // Does nothing unless prepared, so calling it twice or without preparation is
                // harmless.
                if(m_preparedEditVariableLibrary)
                {
                    // Positions go back to PDF before the data manager's Reflash call.
                    this.DtCoordinate = DtCoordinate.PDF;
                    m_VariableDataManager.Reflash();
                    // The document and binder pages are kept; the reset flag makes the next
                    // preparation replace them.
                    m_PDFManager = null;
                    m_preparedEditVariableLibrary = false;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 変数データライブラリのフィールドプレフィックスを設定する
        /// </summary>
        /// <param name="i_TextFieldPrefix">テキスト変数フィールドプレフィックス</param>
        /// <param name="i_ImageFieldPrefix">IMG変数フィールドプレフィックス</param>
        public void SetFieldPrefix(string i_TextFieldPrefix, string i_ImageFieldPrefix)
        {
            // Written straight into the field dictionary with no null or format check.
            m_VariableDataManager.FieldDictionary.TextFieldPrefix = i_TextFieldPrefix;
            m_VariableDataManager.FieldDictionary.ImageFieldPrefix = i_ImageFieldPrefix;
        }

        /// <summary>
        /// 変数データ情報の取得.
        /// </summary>
        /// <returns>変数データ情報</returns>
        public DtVariableDataVersion GetVersionInfo()
        {
            // Delegates entirely to the data manager.
            return m_VariableDataManager.GetVersionInfo();
        }
        
        /// <summary>
        /// 変数データファイルの保存
        /// </summary>
        public void SaveVariableData()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Positions are switched to PDF before writing and left in PDF afterwards; an
                // active session stays in PDF until WPF is set again.
                this.DtCoordinate = DtCoordinate.PDF;

                // The file is written before the snapshot, so if writing throws, the previous
                // saved snapshot remains.
                m_VariableDataManager.SaveVariableDataFile();
                // The saved snapshot is rebuilt from copies of the live pages;
                // m_VariableBinderPages exists only after a preparation, so this requires one to
                // have run.
                m_VariableBinderPagesCopyAtSaved.Clear();
                foreach (var VariableBinderPage in m_VariableBinderPages)
                {
                    CDtVariableBinderPage tmpVariableBinderPage = VariableBinderPage.Copy();
                    m_VariableBinderPagesCopyAtSaved.Add(tmpVariableBinderPage);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 変数データファイルの復元
        /// </summary>
        public void RestoreVariableData()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                
                // Positions are set to PDF before the file is reloaded; binder pages and snapshots
                // are not touched.
                this.DtCoordinate = DtCoordinate.PDF;
                m_VariableDataManager.LoadVariableDataFile();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 変数ドキュメントが未保存かどうか取得する
        /// </summary>
        /// <returns>未保存の場合はtrue、保存の場合はfalse</returns>
        public bool GetUnSavedVariableData()
        {
            //未変更かどうかを判断する
            bool returnValue = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Unsaved state comes only from the data manager, not from the binder-page
                // snapshots.
                returnValue = m_VariableDataManager.GetUnSaved();

                return (returnValue);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                 "Return = {0} : Result1 = {1}", returnValue);
            }
        }

        /// <summary>
        /// 変数ドキュメントの変更を操作しやすい情報に変換して返す
        /// </summary>
        /// <returns>変数ドキュメントの変更状態</returns>
        public DtVariableDataUpdateStatus GetVariableDataUpdateStatus()
        {
            // Not saved gives NoUpdate; saved with identical bindings gives Update; saved with any
            // differing page gives UpdateAndNeedDocumentStructureUpdate.
            DtVariableDataUpdateStatus returnValue = DtVariableDataUpdateStatus.NoUpdate;//デフォルト値(未変更)

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Bindings are only inspected once the manager reports a save.
                if (m_VariableDataManager.Saved == true)//保存済かどうかを判断する
                {
                    //保存済の場合はUpdateを返す
                    returnValue = DtVariableDataUpdateStatus.Update;

                    // Compares the starting snapshot with the one taken by the last
                    // SaveVariableData.
                    if (IsUpdateVariableBinderPages())//ボタンのバインド変更があるかどうかを判断する
                    {
                        //ボタンのバインド変更がある場合はUpdateAndNeedDocumentStructureUpdateを返す
                        returnValue = DtVariableDataUpdateStatus.UpdateAndNeedDocumentStructureUpdate;
                    }
                }

                return (returnValue);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0} : Result1 = {1}", returnValue);
            }
        }

        /// <summary>
        /// 変数ボタンの割り当てが変更があるかどうかを判定する
        /// </summary>
        /// <returns>true:変更があり false:変更がない</returns>
        private bool IsUpdateVariableBinderPages()
        {
            bool returnValue = false;//デフォルト値(未変更)

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Iterates over the starting count and indexes the saved snapshot at the same
                // positions, so the saved snapshot must have at least as many pages; extra saved
                // pages are not compared.
                int VariableBinderPagesCount = m_VariableBinderPagesAtStarting.Count;
                for (int iIndex = 0; iIndex < VariableBinderPagesCount; iIndex++)
                {
                    // Stops at the first differing page. Example: starting [[A,B],[C]] against
                    // saved [[A,B],[D]] differs at index 1 and returns true.
                    if (false == IsEqualVariableBinderPageAboutField(m_VariableBinderPagesAtStarting[iIndex], m_VariableBinderPagesCopyAtSaved[iIndex]))
                    {
                        returnValue = true;
                        break;
                    }
                }

                return (returnValue);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0} : Result1 = {1}", returnValue);
            }
        }

        /// <summary>
        /// 変数ボタンの割り当てが等しいかどうかを判定する
        /// </summary>
        /// <param name="i_pageA">対象変数ボタンページA</param>
        /// <param name="i_pageB">対象変数ボタンページB</param>
        /// <returns>true:等しい false:等しくない</returns>
        private bool IsEqualVariableBinderPageAboutField(CDtVariableBinderPage i_pageA, CDtVariableBinderPage i_pageB)
        {
            bool returnValue = true;//デフォルト値(変更なし)
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_pageA, i_pageB);
                // Two empty pages count as equal.
                if((i_pageA.FieldIDCollection.Count == 0) && ((i_pageB.FieldIDCollection.Count == 0)))
                {
                    returnValue = true;//変更ありではない
                }
                else if(i_pageA.FieldIDCollection.Count != i_pageB.FieldIDCollection.Count)
                {
                    returnValue = false;//変更あり

                }
                else
                {
                    int count = i_pageA.FieldIDCollection.Count;
                    // IDs are compared at the same index, so [A,B] against [B,A] counts as a
                    // change.
                    for(int i = 0;i < count;i++)
                    {
                        if (i_pageA.FieldIDCollection[i] != i_pageB.FieldIDCollection[i])
                        {
                            returnValue = false;//変更あり
                            break;
                        }
                    }
                }
                return (returnValue);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0} : Result1 = {1}", returnValue);
            }
        }
        /// <summary>
        /// 変数編集IFを取得する
        /// </summary>
        /// <returns></returns>
        public CDtVariableEditIF GetVariableEditIF()
        {
            // Returns the single instance created in the constructor.
            return m_VariableEditIF;
        }

        private bool canVariablePrint()
        {
            // Uses the current document, which is null until the first preparation.
            return CDtCanVariablePrintChecker.CanVariablePrint(VariableDocument, VariableDataBase);
        }

        /// <summary>
        /// フィールド枠画像を取得する
        /// </summary>
        /// <param name="i_VariableBinderPage">変数バインダーページ</param>
        /// <param name="i_Zoom">倍率</param>
        /// <returns>フィールド枠画像</returns>
        public Image GetFieldFrameImage(CDtVariableBinderPage i_VariableBinderPage, double i_Zoom)
        {
            Image returnValue = null;

            // The three checks below throw CDtArgumentException before any drawing starts.
            if (i_VariableBinderPage == null)
            {
                throw new CDtArgumentException("VariableBinderPage null", "VRL", MethodBase.GetCurrentMethod());
            }

            if(m_VariableDataManager == null)
            {
                throw new CDtArgumentException("m_VariableDataManager null", "VRL", MethodBase.GetCurrentMethod());
            }

            if(m_VariableDataManager.FieldDictionary == null)
            {
                throw new CDtArgumentException("FieldDictionary null", "VRL", MethodBase.GetCurrentMethod());
            }
            // The field list is looked up from the dictionary by the binder page's IDs.
            var fieldCollection = m_VariableDataManager.FieldDictionary.GetFieldCollection(i_VariableBinderPage.FieldIDCollection);

            // With no matching fields, an empty Image without a source is returned.
            if (fieldCollection.Count <= 0)
            {
                returnValue = new Image();
            }
            else
            {
                DrawingVisual newDrawingVisual = new System.Windows.Media.DrawingVisual();
                DrawingContext newDrawingContext = newDrawingVisual.RenderOpen();
                // Everything drawn after this is multiplied by i_Zoom, including the 1-wide pen;
                // at zoom 2 each rectangle and its outline double.
                newDrawingContext.PushTransform(new ScaleTransform(i_Zoom, i_Zoom));

                Brush newBrush = Brushes.Black;
                foreach (CDtField field in fieldCollection)
                {
                    var fieldPositionSetting = field.FieldProperty.FieldPositionSetting;

                    // Left, Top, Width and Height are each truncated to int before PtToDevPixel,
                    // so 10.7 becomes 10. Each rectangle runs from (left, top) to (left + width,
                    // top + height), with each term converted separately.
                    newDrawingContext.DrawRectangle(null, new Pen(newBrush, 1), new Rect(new Point(Selnevel.iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel((int)fieldPositionSetting.Left),
                                                                                                  Selnevel.iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel((int)fieldPositionSetting.Top)),
                                                                                         new Point(Selnevel.iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel((int)fieldPositionSetting.Left) + Selnevel.iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel((int)fieldPositionSetting.Width),
                                                                                                   Selnevel.iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel((int)fieldPositionSetting.Top) + Selnevel.iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel((int)fieldPositionSetting.Height))
                                                                                        ));
                }
                // The context must be closed before the visual is used, because its drawing is
                // committed on Close.
                newDrawingContext.Close();
                // The visual is wrapped in a CDtFieldFrameImage.
                returnValue = new CDtFieldFrameImage(newDrawingVisual);
            }
            return returnValue;
        }

        /// <summary>
        /// 変数データ情報の保存.
        /// </summary>
        /// <param name="i_FIDs">保存対象フィールドIDコレクション</param>
        public void Save(Collection<string>  i_FIDs)
        {
            try
            {
                // The null check comes before logging because the log reads i_FIDs.Count.
                if (i_FIDs == null)
                {
                    throw new CDtArgumentException("i_FIDs", "VRL", MethodBase.GetCurrentMethod());
                }

                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_FIDs.Count);

                // The dictionary is updated first. The setter then moves the whole document to PDF
                // and leaves it there after SaveIwb, unlike the dictionary overload.
                m_VariableDataManager.FieldDictionary.Update(i_FIDs);
                this.DtCoordinate = DtCoordinate.PDF;
                m_VariableDataManager.SaveIwb();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// 変数データ情報の保存.
        /// </summary>
        /// <param name="fieldIDsPageList">保存対象フィールドIDページリスト.</param>
        public void Save(Dictionary<int, Collection<string>> fieldIDsPageList)
        {
            try
            {
                if (fieldIDsPageList == null)
                {
                    throw new CDtArgumentException("fieldIDsPageList", "VRL", MethodBase.GetCurrentMethod());
                }

                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", fieldIDsPageList.Count);

                // IDs from all pages are flattened in key order; an ID listed on two pages appears
                // twice.
                var FIDs = new Collection<string>();

                foreach (var page in fieldIDsPageList.Keys)
                {
                    foreach (var FID in fieldIDsPageList[page])
                    {
                        FIDs.Add(FID);
                    }
                }
                m_VariableDataManager.FieldDictionary.Update(FIDs);

                // Records whether positions were converted, so the finally block converts back
                // only in that case.
                bool IsCoordinateConverted = false;

                try
                {
                    // Only the listed fields are converted, and only when the current system is
                    // WPF; m_DtCoordinate itself stays WPF throughout.
                    if (m_DtCoordinate == DtCoordinate.WPF)
                    {
                        convertCoordinate(DtCoordinate.PDF, m_VariableDataManager.FieldDictionary, m_PDFBasicIF, fieldIDsPageList);
                        IsCoordinateConverted = true;
                    }
                    // For example, {0:[F1,F2], 2:[F3]} converts F1 and F2 with page 0 geometry and
                    // F3 with page 2 geometry before saving.
                    m_VariableDataManager.SaveIwb();
                }
                finally
                {
                    if (IsCoordinateConverted == true)
                    {
                        // Runs even if SaveIwb throws, so the in-memory positions return to WPF
                        // and match m_DtCoordinate.
                        convertCoordinate(DtCoordinate.WPF, m_VariableDataManager.FieldDictionary, m_PDFBasicIF, fieldIDsPageList);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        private static void convertCoordinate(DtCoordinate coordinate, CDtFieldDictionary fieldDictionary, CDtPdfBasicIF i_PDFBasicIF, Dictionary<int, Collection<string>> fieldIDsPageList)
        {
            // Uses a fresh manager on the given interface instead of the edit session's one, so it
            // works with or without preparation.
            var cpdfManager = new CDtPDFManager(i_PDFBasicIF);
            foreach (var page in fieldIDsPageList.Keys)
            {
                // Each dictionary key is used as the page number for reading that page's box
                // geometry.
                var coordinateInfo = new CDtPDFPageCoordinateInfo(cpdfManager, page);
                var FIDList = fieldIDsPageList[page];
                var fieldList = fieldDictionary.GetFieldCollection(FIDList);
                foreach (var field in fieldList)
                {
                    // Each field's position setting is replaced with a converted one computed from
                    // that page's coordinate info.
                    field.FieldProperty.FieldPositionSetting = CDtFieldPositionConverter.GetFieldPositionSetting(field.FieldProperty.FieldPositionSetting, coordinate, coordinateInfo);
                }
            }
        }

        /// <summary>
        /// 変数ページを取得する
        /// </summary>
        /// <param name="pageIndex">変数ページのインデックス</param>
        /// <returns>変数ページ</returns>
        private CDtVariablePage getVariablePage(int pageIndex)
        {
            CDtVariablePage returnValue = null;

            // Returns null when there is no document or page collection or the index is past the
            // end; only the upper bound is checked, so callers pass non-negative indexes.
            if (VariableDocument != null && VariableDocument.VariablePageCollection != null && VariableDocument.VariablePageCollection.Count > pageIndex)
            {
                returnValue = VariableDocument.VariablePageCollection[pageIndex];
            }

            return returnValue;
        }

        /// <summary>
        /// アダプト使う時DBAccessをExportに与えるかどうか
        /// </summary>
        /// <param name="connectedAction"></param>
        /// <param name="notCloseDataBase"></param>
        public void SetAdaptDBAccessForExportPage(System.Action connectedAction, bool notCloseDataBase)
        {
            // Passed straight to the outside-access wrapper.
            m_VariableLibForOutside.SetAdaptDBAccessForExportPage(connectedAction, notCloseDataBase);
        }        
    }
}
