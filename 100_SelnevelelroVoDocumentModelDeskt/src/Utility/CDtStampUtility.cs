/*
 * Manages the user's registered print-stamp list, stored as PrintStamps.xml under the per-user
 * local data path, and keeps it in step with the installed stamp list under the common data path.
 * It also builds the WPF drawings used to preview stamps. GetRegisterStampManager loads or
 * rebuilds the registered file under a named mutex and caches the manager. The Add, Delete, Move
 * and name-check methods then read and change that cached manager in memory, and every change is
 * also appended to an operation history. SaveRegisterStampData takes the same mutex and either
 * writes the cached manager straight back or reopens the file from disk and replays the history
 * onto it. The installed-stamp manager is one static object shared by all instances in the process
 * behind a lock, and Invalid entries are purged only when the document-model instance count is
 * one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Managed;
using Selnevel.elroVo.Binder.Preview;
using Selnevel.elroVo.Binder.Prepress;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Utility
{
    /// <summary>
    /// One instance holds one cached registered-stamp manager plus the history of edits made
    /// through it since the last save. Disposing releases that manager and, only for the last
    /// document-model instance, the shared installed manager as well.
    /// </summary>
    internal class CDtStampUtility : IDisposable
    {
        /// <summary>
        /// スタンプ名称の最大長
        /// </summary>
        public const int MAX_STAMP_NAME_LENGTH = 31;

        #region Class:CDtEditOperationInfo

        /// <summary>
        /// スタンプデータの操作履歴情報の管理クラス
        /// </summary>
        private class CDtEditOperationInfo
        {
            /// <summary>
            /// スタンプデータの操作種別の列挙定義
            /// </summary>
            public enum DtOperationKind
            {
                /// <summary>
                /// 追加
                /// </summary>
                Add = 1,

                /// <summary>
                /// 削除
                /// </summary>
                Delete,

                /// <summary>
                /// 並び替え
                /// </summary>
                Sort,
            }

            /// <summary>
            /// スタンプデータのIDを取得および設定します。
            /// </summary>
            public string Id
            {
                get;
                // The internal setter lets addRegisterStampData point an existing history entry at
                // a new stamp ID after a name clash is resolved during a save replay.
                internal set;
            }

            /// <summary>
            /// スタンプデータの操作種別を取得および設定します。
            /// </summary>
            public DtOperationKind Operation
            {
                get;
                internal set;
            }

            /// <summary>
            /// データ操作情報を初期化します。
            /// </summary>
            /// <param name="i_targetStampDataId">操作対象のスタンプデータのID.</param>
            /// <param name="i_operationKind">スタンプデータの操作内容.</param>
            public CDtEditOperationInfo(string i_targetStampDataId, DtOperationKind i_operationKind)
            {
                Id = i_targetStampDataId;
                Operation = i_operationKind;
            }
        }

        #endregion

        #region Field:

        private const String LOG_CLASS_NAME = "CDtStampUtility";

        /// <summary>
        /// ディスポーズしたかを表します。
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// 登録所スタンプデータの管理開始時のファイル状態からの履歴情報の配列を表します。
        /// </summary>
        private List<CDtEditOperationInfo> m_registerStampOperationHistory;

        /// <summary>
        /// 登録スタンプファイルを管理するスタンプマネージャを表します。
        /// </summary>
        private CDtStampManager m_registerStampManager;

        /// <summary>
        /// インストール済みスタンプファイルを管理するスタンプマネージャ格納場所のロック用オブジェクト。
        /// </summary>
        private static object s_installStampLocker = new object();

        /// <summary>
        /// インストール済みスタンプファイル管理のスタンプマネージャを表す。参照用途のみ、編集のために使用してはならない。
        /// </summary>
        private static CDtStampManager s_installStampManager = null;

        /// <summary>
        /// 登録スタンプファイルのアクセス排他用のMutex.
        /// </summary>
        private const string REGISTER_STAMP_FILE_MUTEX = "Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Utility.CDtStampUtility[RegisterStampFile]";

        #endregion

        #region ctor & IDisposable Member

        /// <summary>
        /// スタンプユーティリティのデフォルトコンストラクタ。
        /// </summary>
        public CDtStampUtility()
        {
            // A new instance holds no manager. GetRegisterStampManager must run before any method
            // that reads m_registerStampManager directly, or those calls throw
            // NullReferenceException. The history starts empty and records only changes made
            // through this instance.
            m_disposed = false;
            m_registerStampManager = null;
            m_registerStampOperationHistory = new List<CDtEditOperationInfo>();
        }

        /// <summary>
        /// 登録スタンプマネージャ ハンドラのデストラクタ。
        /// </summary>
        public void Dispose()
        {
            // Repeated calls are harmless because Dispose(bool) checks m_disposed before releasing
            // anything.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Method:

        /// <summary>
        /// スタンプ詳細画面の編集プレビューグリッド表示情報を作成・取得します。
        /// </summary>
        /// <param name="i_defaultPaperWidth">Pt単位での出力用紙の横幅.</param>
        /// <param name="i_defaultPaperHeight">Pt単位での出力用紙の縦幅.</param>
        /// <param name="i_actualHeight">プレビュー用のPDFの表示高さ.</param>
        /// <returns>編集プレビューエリアのグリッド表示情報.</returns>
        internal static CDtStampPreviewGridImage GetStampPreviewGridImage(int i_defaultPaperWidth, int i_defaultPaperHeight, double i_actualHeight)
        {
            CDtStampPreviewGridImage result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtStampUtility.GetStampPreviewGridImage" , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}" , new object[] { i_defaultPaperWidth , i_defaultPaperHeight , i_actualHeight });

                result = new CDtStampPreviewGridImage();

                // The grid is recorded into a DrawingGroup and wrapped in a DrawingImage
                // afterwards. The using block must close the DrawingContext first, because the
                // drawing commands are committed to the group only on close.
                DrawingGroup gridDrawingGroup = new DrawingGroup();
                using (DrawingContext dc = gridDrawingGroup.Open())
                {
                    // Width follows the paper's aspect ratio at the given display height. For
                    // example, paper 595 x 842 pt shown 400 high gives a ratio of about 0.7067 and
                    // a DrawingWidth of about 282.7. This is floating-point division, so a zero
                    // paper height yields Infinity or NaN rather than an exception.
                    double paperAspaectRatio = (double)i_defaultPaperWidth / (double)i_defaultPaperHeight;
                    result.DrawingWidth = i_actualHeight * paperAspaectRatio;
                    result.DrawingHeight = i_actualHeight;
                    // Inflating by -5 shrinks every side by 5. For a 282.7 x 400 drawing, the
                    // limit frame spans 5 to 277.7 horizontally and 5 to 395 vertically.
                    Rect limitLineRect = Rect.Inflate(new Rect(0.0d, 0.0d, result.DrawingWidth, result.DrawingHeight), -5.0d, -5.0d);

                    // 目安線の描画
                    System.Drawing.Color guideLineColor = System.Drawing.Color.WhiteSmoke;
                    double guideLineWidth = 2.0d;

                    Rect gridRect = new Rect(0d, 0d, result.DrawingWidth, result.DrawingHeight);
                    // The clip keeps the 2-unit pens from drawing outside the DrawingWidth x
                    // DrawingHeight area, so the image bounds match the computed size.
                    dc.PushClip(new RectangleGeometry(gridRect));
                    // The transparent rectangle fills the whole grid area, so the drawing's extent
                    // covers the full paper-shaped area rather than only the stroked lines.
                    dc.DrawRectangle(Brushes.Transparent, null, gridRect);

                    // The System.Drawing color is copied channel by channel into a WPF color.
                    // FromRgb ignores alpha and always yields an opaque color.
                    Pen guideLinePen = new Pen(new SolidColorBrush(System.Windows.Media.Color.FromRgb(guideLineColor.R, guideLineColor.G, guideLineColor.B)), guideLineWidth);

                    dc.DrawRectangle(null, guideLinePen, limitLineRect);

                    // 左右ボタンの位置線
                    Point leftStart = new Point(0.0d, result.DrawingHeight / 2.0d - guideLineWidth / 2.0d);
                    // The horizontal guide sits half a pen width above the centre. With height 400
                    // and pen width 2, it is drawn at y = 199 from x = 0 to the full width.
                    Point rightEnd = new Point(result.DrawingWidth, leftStart.Y);
                    dc.DrawLine(guideLinePen, leftStart, rightEnd);

                    // 上下ボタンの位置線
                    Point upStart = new Point(result.DrawingWidth / 2.0d - guideLineWidth / 2.0d, 0.0d);
                    // The vertical guide is offset the same way. With width 282.7, it is drawn at
                    // x = 141.35 - 1 = 140.35 over the full height.
                    Point downEnd = new Point(upStart.X, result.DrawingHeight);
                    dc.DrawLine(guideLinePen, upStart, downEnd);
                    // Pop ends the single PushClip opened above, so the clip does not carry past
                    // this drawing.
                    dc.Pop();
                }

                result.GridImage = new DrawingImage(gridDrawingGroup);
                // A frozen DrawingImage is read-only and can be used from threads other than the
                // one that built it. CanFreeze is checked first because Freeze throws when the
                // object cannot be frozen.
                if (result.GridImage.CanFreeze)
                {
                    result.GridImage.Freeze();
                }
            }
            finally
            {
                // The end log runs even if drawing throws; result is then logged as created so
                // far, and the exception still propagates.
                CDtDefines.LOGGER.LogFunctionEnd( "CDtStampUtility.GetStampPreviewGridImage" , "Return = {0}" , new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// スタンプデータからプレビュー用のイメージを作成・取得します。
        /// </summary>
        /// <param name="i_defaultPaperWidth">Pt単位での出力用紙の横幅.</param>
        /// <param name="i_defaultPaperHeight">Pt単位での出力用紙の縦幅.</param>
        /// <param name="i_actualHeight">プレビュー用のPDFの表示高さ.</param>
        /// <param name="i_stampList">プレビュー表示を作成するスタンプデータの配列.</param>
        /// <param name="i_previewAreaScale">プレビュー画像を生成する際のプレビューエリアに対する大きさ</param>
        /// <returns></returns>
        internal static CDtStampPreviewImage GetStampPreviewImage(int i_defaultPaperWidth, int i_defaultPaperHeight, double i_actualHeight, IList<CDtStampData> i_stampList, double i_previewAreaScale)
        {
            CDtStampPreviewImage result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtStampUtility.GetStampPreviewImage" , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}" , new object[] { i_defaultPaperWidth , i_defaultPaperHeight, i_actualHeight, i_previewAreaScale, i_stampList });

                // Decoration data is built for the paper scaled by i_previewAreaScale, with each
                // side truncated to int. For example, 595 x 842 at scale 0.5 gives 297 x 421.
                IList<CDtDecoration> stampDecoList = CDtPrepressCreator.CreateStampDecorationData( (int)(i_defaultPaperWidth * i_previewAreaScale), (int)(i_defaultPaperHeight * i_previewAreaScale), i_stampList );

                // When no decoration list comes back, result stays null and the caller receives
                // null instead of a preview object.
                if( stampDecoList != null )
                {
                    result = new CDtStampPreviewImage();

                    // ImageScale is the display height divided by the unscaled paper height,
                    // converted by CIwUnitConverter from points to device pixels.
                    // i_previewAreaScale therefore affects only the rendered decoration size, not
                    // this factor.
                    result.PreviewImage = CDtPreviewCreator.GetStampImage(stampDecoList);

                    // Imageの大きさ設定
                    result.ImageScale = ( i_actualHeight / CIwUnitConverter.PtToDevPixel( i_defaultPaperHeight ) );
                 }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtStampUtility.GetStampPreviewImage" , "Return = {0}" , new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// 登録スタンプファイルを管理するスタンプマネージャを取得します。
        /// </summary>
        /// <returns>作成された登録スタンプファイルを管理するスタンプマネージャ.</returns>
        internal CDtStampManager GetRegisterStampManager()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtStampUtility.GetRegisterStampManager" , null);

                // A named Mutex serialises access to the registered file with any thread or
                // process that opens a Mutex of the same name. It is created unowned and acquired
                // only by WaitOne, and the using block disposes the handle after the release in
                // finally.
                using ( Mutex mutex = new Mutex( false, REGISTER_STAMP_FILE_MUTEX ) )
                {
                    try
                    {
                        try
                        {
                            // If a previous owner ended without releasing, WaitOne throws
                            // AbandonedMutexException, but the calling thread still gains
                            // ownership. That is why the exception is swallowed and the finally
                            // below still calls ReleaseMutex.
                            mutex.WaitOne();
                        }
                        catch ( AbandonedMutexException )
                        {
                            // Nop
                            // ReleaseMutex() が正しく実行される限り無視して動作する。
                        }

                        // The manager is built once per instance. Later calls skip the rebuild and
                        // the install sync and return the cached object, although they still take
                        // and release the mutex.
                        if ( m_registerStampManager == null )
                        {
                            // 登録スタンプファイル管理マネージャの作成
                            var managedGetPath = CIwAppEnvironment.GetLocalAppDataPath("BinderLib", LocaleType.Current);
                            // The registered file sits under the per-user local data path, while
                            // getInstallStampManager reads a file of the same name from the common
                            // data path.
                            String registerStampFilePath = Path.Combine( managedGetPath , "PrintStamps.xml" );
                            bool isAvailable = false;

                            // The constructor reports through isAvailable whether the existing
                            // file could be used. False sends control into the rebuild branch,
                            // which discards the file.
                            m_registerStampManager = new CDtStampManager(registerStampFilePath, out isAvailable);

                            if ( isAvailable == false )
                            {
                                if ( m_registerStampManager != null )
                                {
                                    m_registerStampManager.Dispose();
                                    m_registerStampManager = null;
                                }

                                if ( File.Exists( registerStampFilePath ) == true )
                                {
                                    // File.Delete fails on a read-only file, so the read-only flag
                                    // is cleared first. Setting Normal also removes any other
                                    // attributes the file had.
                                    if ( ( File.GetAttributes( registerStampFilePath ) & FileAttributes.ReadOnly ) == FileAttributes.ReadOnly )
                                    {
                                        File.SetAttributes( registerStampFilePath , FileAttributes.Normal);
                                    }
                                    
                                    File.Delete( registerStampFilePath );
                                }

                                // A fresh manager is opened on the now-deleted path and seeded
                                // with every installed stamp, whatever its attribute. The sync
                                // branch below, by contrast, considers only Preset stamps.
                                m_registerStampManager = new CDtStampManager( registerStampFilePath , out isAvailable);

                                // インストールスタンプと同一の状態で作成する
                                CDtStampManager installStampManager = getInstallStampManager();
                                // getInstallStampManager can throw CDtProgramDataException. That
                                // exception passes through the finally blocks here, which release
                                // the mutex and log the end before it reaches the caller.
                                foreach (var installStampData in installStampManager.StampList)
                                {
                                    m_registerStampManager.AddStamp(installStampData);
                                }

                                // One UpdateFile call after all additions writes the seeded list
                                // in a single step.
                                m_registerStampManager.UpdateFile();
                              }
                            else
                            {
                                // 登録スタンプデータの情報をインストールスタンプの情報で更新

                                CDtStampManager installStampManager = getInstallStampManager();

                                // These lists collect NeutralId values, not stamp objects, because
                                // stamps are matched between the two managers by NeutralId rather
                                // than by Id. Example: installed Preset {P1, P2} and registered
                                // Preset {P2, P3}, where P2's settings differ, yields add {P1},
                                // delete {P3} and update {P2}.
                                List<String> addList = new List<String>();
                                List<String> deleteList = new List<String>();
                                List<String> updateList = new List<String>();
                                
                                List<CDtStampData> installStampList = new List<CDtStampData>();
                                // Only stamps with the Preset attribute take part in the sync.
                                // Register stamps with any other attribute are never added,
                                // deleted or updated here.
                                foreach (var installStampData in installStampManager.StampList)
                                {
                                    // スタンプは無視する。
                                    if (installStampData.Attribute == DtStampAttribute.Preset)
                                    {
                                        installStampList.Add(installStampData);
                                    }
                                }

                                List<CDtStampData> registerStampList = new List<CDtStampData>();
                                foreach (var registerStampData in m_registerStampManager.StampList)
                                {
                                    // スタンプは無視する。
                                    if (registerStampData.Attribute == DtStampAttribute.Preset)
                                    {
                                        registerStampList.Add(registerStampData);
                                    }
                                }

                                // 登録スタンプにだけあるスタンプを削除対象、設定が異なるスタンプを更新対象とする。
                                foreach ( var registerStampData in registerStampList )
                                {
                                    bool isExistInstallList = false;
                                    foreach (var installStampData in installStampList)
                                    {
                                        if (registerStampData.NeutralId.Equals(installStampData.NeutralId))
                                        {
                                            // EqualsSettingsData decides whether a matched pair
                                            // needs refreshing. A matched pair that compares equal
                                            // is neither updated nor deleted.
                                            if (!registerStampData.EqualsSettingsData(installStampData))
                                            {
                                                updateList.Add(registerStampData.NeutralId);
                                            }

                                            isExistInstallList = true;
                                            break;
                                        }
                                    }

                                    if (!isExistInstallList)
                                    {
                                        deleteList.Add(registerStampData.NeutralId);
                                    }
                                }

                                // インストールスタンプにだけあるスタンプを追加対象とする。
                                foreach (var installStampData in installStampList)
                                {
                                    bool isExist = false;
                                    foreach (var registerStampData in registerStampList)
                                    {
                                        if (installStampData.NeutralId.Equals(registerStampData.NeutralId))
                                        {
                                            isExist = true;
                                        }
                                    }

                                    if (!isExist)
                                    {
                                        addList.Add(installStampData.NeutralId);
                                    }
                                }

                                // 差分が発生した場合、登録スタンプを更新する。
                                if (addList.Count > 0 || deleteList.Count > 0 || updateList.Count > 0)
                                {
                                    // Changes are applied as adds, then deletes, then updates,
                                    // followed by one UpdateFile. When all three lists are empty,
                                    // this block leaves the file untouched.
                                    foreach (var addStnampId in addList)
                                    {
                                        var installStampData = installStampManager.FindStampDataByNeutralId(addStnampId);
                                        m_registerStampManager.AddStamp(installStampData);
                                    }

                                    foreach (var deleteId in deleteList)
                                    {
                                        var registerStampData = m_registerStampManager.FindStampDataByNeutralId(deleteId);
                                        // This removes the entry through DeleteStamp using the
                                        // registered stamp's own Id, found via its NeutralId.
                                        // DeleteRegisterStampData, by contrast, only marks a stamp
                                        // Invalid.
                                        m_registerStampManager.DeleteStamp( registerStampData.Id );
                                    }

                                    foreach (var updateId in updateList)
                                    {
                                        var registerStampData = m_registerStampManager.FindStampDataByNeutralId(updateId);
                                        var installStampData = installStampManager.FindStampDataByNeutralId(updateId);

                                        // The existing registered object receives the installed
                                        // data through Copy, so no entry is added or removed and
                                        // the list order is unchanged.
                                        registerStampData.Copy(installStampData);
                                    }

                                    m_registerStampManager.UpdateFile();
                                }

                                // 登録スタンプファイルに無効データが残っている場合、無効データを削除してファイルを更新する。
                                bool isExistInvalidStampData = false;
                                // This scan covers every registered stamp regardless of attribute
                                // and stops at the first Invalid one.
                                foreach ( CDtStampData stampData in m_registerStampManager.StampList )
                                {
                                    if ( stampData.State == DtStampState.Invalid )
                                    {
                                        isExistInvalidStampData = true;
                                        break;
                                    }
                                }

                                if ( isExistInvalidStampData == true )
                                {
                                    // 最後以外の自身が起動している場合、更新しない、チラつき防止。
                                    if ( CDtDocumentModelState.GetModelInstanceCount() == 1 )
                                    {
                                        // Invalid entries are purged only when
                                        // GetModelInstanceCount returns 1. With more instances the
                                        // entries stay, yet UpdateFile still runs and rewrites the
                                        // file.
                                        m_registerStampManager.DeleteInvalidStampData();
                                    }
                                    m_registerStampManager.UpdateFile();
                                }
                            }

                            // ニュートラルIDが出力されるように指定
                            m_registerStampManager.OutputNeutralId = true;
                        }
                    }
                    finally
                    {
                        // The release runs whether the body succeeded or threw, including after a
                        // swallowed AbandonedMutexException, so the mutex is never left held by
                        // this call.
                        mutex.ReleaseMutex();
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtStampUtility.GetRegisterStampManager", "Return = {0}", new object[] { m_registerStampManager });
            }

            // The cached field is returned, so every caller of this instance shares one manager
            // object. Both branches above have set OutputNeutralId to true on it.
            return m_registerStampManager;
        }

        /// <summary>
        /// リストに存在しないユニークなスタンプ名称を作成します。
        /// </summary>
        /// <param name="i_baseStampName">ユニークとする元となるスタンプ名称.</param>
        /// <returns>指定の元となるスタンプ名称をユニークとしたものに接尾辞を付加したスタンプ名称</returns>
        internal string CreateUniqueRegisterStampName( string i_baseStampName )
        {
            string result = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtStampUtility.CreateUniqueRegisterStampName" , "Argument1 = {0}" , new object[] { i_baseStampName });

                // Only valid registered stamps count as clashes, and no suffix is forced. Base
                // "Memo" with valid "Memo" and "Memo(1)" returns "Memo(2)"; with no clash, "Memo"
                // is returned unchanged. The result is not trimmed to MAX_STAMP_NAME_LENGTH.
                result = createUniqueStampName(m_registerStampManager.StampList, i_baseStampName, false);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtStampUtility.CreateUniqueRegisterStampName" , "Return = {0}" , new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// 指定のスタンプ識別名と一致するスタンプ名称が登録スタンプリストに存在するかを判定します。
        /// </summary>
        /// <param name="i_stampName">存在判定を行う対象のスタンプ識別名.</param>
        /// <returns>指定のスタンプ名を持つスタンプが登録スタンプに存在する場合true　それ以外はfalseを返します。</returns>
        internal bool IsExistRegisterStampName(string i_stampName)
        {
            bool result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtStampUtility.IsExistRegisterStampName" , "Argument1 = {0}" , new object[] { i_stampName });

                // The comparison is ordinal and case-sensitive, and stamps marked Invalid are
                // ignored, so the name of a stamp deleted in this session counts as free.
                if ( isUniqueStampName(m_registerStampManager.StampList, i_stampName, true) == false )
                {
                    result = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( "CDtStampUtility.IsExistRegisterStampName" , "Return = {0}" , new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// 指定したスタンプIDのスタンプデータの指定のタイプ方法での並び順位置を変更します。
        /// </summary>
        /// <param name="i_targetId">位置を変更するスタンプデータのID.</param>
        /// <param name="i_moveType">スタンプの移動方法.</param>
        internal void MoveRegisterStampData(String i_targetId, DtMoveStampDataType i_moveType)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtStampUtility.MoveRegisterStampData" , "Argument1 = {0} : Argument2 = {1}" , new object[] { i_targetId , i_moveType });

                List<String> validStampIdList = new List<String>();
                List<String> inValidStampIdList = new List<String>();

                // 現在の有効スタンプデータのIDリスト、無効スタンプデータのIDリストを取得
                getStampId(m_registerStampManager, validStampIdList, inValidStampIdList);

                // Only valid IDs can be moved. An Invalid or unknown ID throws before the order or
                // the history changes.
                if (validStampIdList.Contains(i_targetId) == false)
                {
                    throw new ArgumentException("無効なスタンプデータIDが指定されています", "i_targetId");
                }

                // Moving swaps the target with one neighbour. With valid [A, B, C], moving B Front
                // reverses positions 0..1 to give [B, A, C], while Back reverses 1..2 to give [A,
                // C, B]. Front on the first item makes the index -1, and List.Reverse throws
                // ArgumentOutOfRangeException. Back on the last item leaves too few elements, and
                // List.Reverse throws ArgumentException.
                int targetIndex = validStampIdList.IndexOf(i_targetId);

                // 有効スタンプデータ内の順番を変更
                if (i_moveType == DtMoveStampDataType.Front)
                {
                    validStampIdList.Reverse(targetIndex - 1, 2);
                }
                else if (i_moveType == DtMoveStampDataType.Back)
                {
                    validStampIdList.Reverse(targetIndex, 2);
                }
                else
                {
                    throw new ArgumentException("無効なスタンプデータの並び替え方法が指定されています", "i_moveType");
                }

                // 登録スタンプファイルの格納順序を制御
                List<String> sortStampDataIdList = new List<String>(validStampIdList);
                // Invalid IDs are appended after all valid ones, so this reorder also moves every
                // Invalid stamp to the end of the stored list.
                sortStampDataIdList.AddRange(inValidStampIdList);
                // The history records only that the target was sorted, not the direction. At save
                // time, sortRegisterStampData recomputes its place from the final in-memory order.
                m_registerStampManager.SetStampListOrder(sortStampDataIdList);

                // 編集履歴に情報を追加.
                m_registerStampOperationHistory.Add( new CDtEditOperationInfo( i_targetId , CDtEditOperationInfo.DtOperationKind.Sort ) );
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtStampUtility.MoveRegisterStampData", null);
            }
        }

        /// <summary>
        /// 登録スタンプファイルにスタンプデータの追加を行います。
        /// </summary>
        /// <param name="i_addStampData">追加対象となるスタンプデータ.</param>
        internal void AddRegisterStampData(CDtStampData i_addStampData)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtStampUtility.AddRegisterStampData" , "Argument1 = {0}" , new object[] { i_addStampData });

                // The checks run in this order: null, name length (more than 31 characters is
                // rejected, exactly 31 is accepted), then a clash with any valid registered stamp.
                // Failing any of them throws before the manager or history changes. The Add entry
                // is recorded only after addStamp returns, using the stamp's Id as it is at that
                // point.
                if (i_addStampData == null)
                {
                    throw new ArgumentNullException("i_addStampData");
                }
                if (i_addStampData.Name.Length > MAX_STAMP_NAME_LENGTH)
                {
                    throw new ArgumentException("追加するスタンプデータのスタンプ名称が長すぎます", "i_addStampData");
                }
                if (isUniqueStampName(m_registerStampManager.StampList, i_addStampData.Name, true) == false)
                {
                    throw new ArgumentException("追加するスタンプデータのスタンプ名称が重複しています", "i_addStampData");
                }

                // 指定スタンプの追加
                addStamp(m_registerStampManager, i_addStampData);

                // 編集履歴に情報を追加.
                m_registerStampOperationHistory.Add(new CDtEditOperationInfo(i_addStampData.Id, CDtEditOperationInfo.DtOperationKind.Add));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtStampUtility.AddRegisterStampData", null);
            }
        }

        /// <summary>
        /// 指定のIDと一致するスタンプデータを、登録スタンプファイルから削除対象としてマークします。
        /// </summary>
        /// <param name="i_deleteTargetId">削除対象となるスタンプデータのID.</param>
        internal void DeleteRegisterStampData(String i_deleteTargetId)
        {
            try
            {
                // The stamp is only marked Invalid: it stays in StampList, while name checks that
                // count valid stamps treat its name as free. The entry is physically removed by
                // DeleteInvalidStampData at a later load or save when only one document-model
                // instance exists. The ID is passed on without checking here.
                CDtDefines.LOGGER.LogFunctionStart("CDtStampUtility.DeleteRegisterStampData" , "Argument1 = {0}" , new object[] { i_deleteTargetId });

                // 指定の対象スタンプを削除.
                m_registerStampManager.SetStampState(i_deleteTargetId, DtStampState.Invalid );

                // 編集履歴に情報を追加.
                m_registerStampOperationHistory.Add( new CDtEditOperationInfo( i_deleteTargetId , CDtEditOperationInfo.DtOperationKind.Delete ) );
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtStampUtility.DeleteRegisterStampData", null);
            }
        }

        /// <summary>
        /// 登録スタンプファイルのスタンプデータの編集を行います。
        /// </summary>
        /// <param name="i_editStampData">編集を行う内容が入ったスタンプデータ.</param>
        /// <param name="i_editTargetId">編集を行う対象のスタンプデータのID.</param>
        internal void EditRegisterStampData(CDtStampData i_editStampData, String i_editTargetId)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtStampUtility.EditRegisterStampData" , "Argument1 = {0} : Argument2 = {1}" , new object[] { i_editStampData , i_editTargetId });

                // Unlike the other editing methods, this one obtains the manager through
                // GetRegisterStampManager, so it also works on an instance that has not loaded it
                // yet, at the cost of one mutex round trip.
                if (i_editStampData == null)
                {
                    throw new ArgumentNullException("i_editStampData");
                }
                if (i_editStampData.Name.Length > MAX_STAMP_NAME_LENGTH)
                {
                    throw new ArgumentException("編集後のスタンプデータのスタンプ名称が長すぎます", "i_editStampData");
                }
                if (String.IsNullOrEmpty(i_editTargetId) == true)
                {
                    throw new ArgumentException("編集対象のスタンプIDが不正です", "i_editTargetId");
                }

                CDtStampManager registerStampManager = GetRegisterStampManager();

                // 編集対象スタンプを削除
                registerStampManager.SetStampState(i_editTargetId, DtStampState.Invalid );
                // The target is marked Invalid before the name check. Keeping the stamp's own name
                // therefore passes, while matching any other valid stamp's name throws.
                if (isUniqueStampName(registerStampManager.StampList, i_editStampData.Name, true) == false)
                {
                    throw new ArgumentException("編集したスタンプデータのスタンプ名称が重複しています", "i_editStampData");
               }

                // 指定スタンプの追加
                addStamp(registerStampManager, i_editStampData);

                // 編集後のスタンプデータを編集元のスタンプデータと同じ位置に移動します。
                List<String> moveList = new List<string>();
                // The new stamp is placed right after the one it replaces. With stored order [A,
                // X, B], editing X into N builds [A, X, N, B] wherever AddStamp placed N, and X
                // stays in the list as an Invalid entry.
                foreach (CDtStampData stampData in registerStampManager.StampList)
                {
                    if (stampData.Id != i_editStampData.Id)
                    {
                        moveList.Add(stampData.Id);
                        if (stampData.Id == i_editTargetId)
                        {
                            moveList.Add(i_editStampData.Id);
                        }
                    }
                }
                registerStampManager.SetStampListOrder(moveList);

                // 編集履歴に情報を追加.
                m_registerStampOperationHistory.Add( new CDtEditOperationInfo( i_editTargetId , CDtEditOperationInfo.DtOperationKind.Delete ) );
                // Three entries are logged so a save replay marks the old ID Invalid, re-adds the
                // new stamp from memory, and repositions it through sortRegisterStampData.
                m_registerStampOperationHistory.Add( new CDtEditOperationInfo( i_editStampData.Id , CDtEditOperationInfo.DtOperationKind.Add ) );
                m_registerStampOperationHistory.Add( new CDtEditOperationInfo( i_editStampData.Id , CDtEditOperationInfo.DtOperationKind.Sort ) );
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtStampUtility.EditRegisterStampData", null);
            }
        }

        /// <summary>
        /// 登録スタンプファイルへの変更の保存を行います。
        /// </summary>
        internal void SaveRegisterStampData()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtStampUtility.SaveRegisterStampData" , null);

                // The path is built the same way as in GetRegisterStampManager, and the same named
                // mutex guards the whole save, so loads and saves from other instances cannot
                // interleave with it.
                String registerStampFilePath = Path.Combine( CIwAppEnvironment.GetLocalAppDataPath("BinderLib", LocaleType.Current) , "PrintStamps.xml" );

                using ( Mutex mutex = new Mutex( false, REGISTER_STAMP_FILE_MUTEX ) )
                {
                    try
                    {
                        try
                        {
                            mutex.WaitOne();
                        }
                        catch ( AbandonedMutexException )
                        {
                            // Nop
                            // ReleaseMutex() が正しく実行される限り無視して動作する。
                        }

                        // 登録スタンプデータに差分があるかどうかで挙動を切り替え.
                        if ( m_registerStampManager.IsLatestStampFile() == true )
                        {
                            // 差分が存在しない場合の保存動作.

                            // 最後以外の自身が起動している場合、更新しない、チラつき防止。
                            if ( CDtDocumentModelState.GetModelInstanceCount() == 1 )
                            {
                                // When IsLatestStampFile returns true, the in-memory manager is
                                // written straight back, and Invalid entries are purged only when
                                // this is the single document-model instance.
                                m_registerStampManager.DeleteInvalidStampData();
                            }

                            m_registerStampManager.UpdateFile();
                        }
                        else
                        {
                            // 差分が存在する場合の保存動作.

                            // 現在ディスク上にある最新のスタンプ登録ファイルを取得して上書き保存を行う.

                            bool isAvailable = false;

                            // Otherwise the file is reopened from disk, and the history is
                            // replayed onto that manager in recorded order. Add entries copy the
                            // stamp from the in-memory manager via addRegisterStampData, Delete
                            // entries mark the ID Invalid, and Sort entries are left to
                            // sortRegisterStampData after the loop.
                            using ( CDtStampManager originalRegisterStampManager = new CDtStampManager( registerStampFilePath, out isAvailable) )
                            {
                                // 現在のディスク上のデータに対して、変更点だけを適用する処理.

                                foreach ( CDtEditOperationInfo info in m_registerStampOperationHistory )
                                {
                                    // addRegisterStampData may rewrite the Id of later history
                                    // entries while this foreach runs. It changes the entries'
                                    // fields, not the list itself, so the enumeration stays valid.
                                    if ( info.Operation == CDtEditOperationInfo.DtOperationKind.Add )
                                    {
                                        // スタンプデータの追加.
                                        addRegisterStampData( originalRegisterStampManager , info.Id );
                                    }
                                    else if ( info.Operation == CDtEditOperationInfo.DtOperationKind.Delete )
                                    {
                                        // スタンプデータの削除.
                                        originalRegisterStampManager.SetStampState( info.Id, DtStampState.Invalid );
                                    }
                                }

                                // スタンプの並び順の適用.
                                sortRegisterStampData( m_registerStampManager, originalRegisterStampManager );

                                // 最後に起動しているならば、無効データを削除.
                                if (CDtDocumentModelState.GetModelInstanceCount() == 1)
                                {
                                    originalRegisterStampManager.DeleteInvalidStampData();
                                }

                                // 各変更点を適用し終わったので、ファイルを更新して保存する.
                                originalRegisterStampManager.UpdateFile();
                            }
                        }
                        
                        // The history is cleared only after a write completes in either branch. If
                        // anything above throws, the entries remain for the next save.
                        m_registerStampOperationHistory = new List<CDtEditOperationInfo>();
                    }
                    finally
                    {
                        mutex.ReleaseMutex();
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtStampUtility.SaveRegisterStampData", null);
            }
        }

        /// <summary>
        /// リソースの解放を行います。
        /// </summary>
        /// <param name="i_disposing">マネージリソースを破棄するかどうか。</param>
        protected virtual void Dispose(Boolean i_disposing)
        {
            // m_disposed makes repeated calls do nothing. With i_disposing false, only the flag is
            // set and neither manager is touched.
            if (!m_disposed)
            {
                if (i_disposing)
                {
                    if (m_registerStampManager != null)
                    {
                        m_registerStampManager.Dispose();
                        m_registerStampManager = null;
                    }

                    // スタンプ情報ファイルを読み込んで格納しているデータを全廃棄.
                    lock ( s_installStampLocker )
                    {
                        // ドキュメントモデルが、自身起動以外に生存していない場合スタンプ情報ファイルを読み込んで格納しているデータを廃棄.
                        if ( s_installStampManager != null && CDtDocumentModelState.GetModelInstanceCount() == 1 )
                        {
                            // The shared installed manager is released under its lock only when
                            // GetModelInstanceCount returns 1. The field is nulled so a later
                            // getInstallStampManager call reads the file again.
                            s_installStampManager.Dispose();
                            s_installStampManager = null;
                        }
                    }
                }

                m_disposed = true;
            }
        }

        /// <summary>
        /// 参照用途のインストールスタンプマネージャを取得します。
        /// </summary>
        /// <returns></returns>
        private static CDtStampManager getInstallStampManager()
        {
            // The one installed-stamp manager per process is created lazily inside the lock, so
            // concurrent first callers wait and all receive the same object. Callers may only read
            // from it.
            lock ( s_installStampLocker )
            {
                if ( s_installStampManager == null )
                {
                    s_installStampManager = new CDtStampManager();
            
                    string installDirPath = CIwAppEnvironment.GetCommonAppDataPath("BinderLib", LocaleType.Current);

                    try
                    {
                        string installStampFilePath = Path.Combine( installDirPath , "PrintStamps.xml" );
                        // The lock is held while the file is read. On failure, the exception is
                        // logged, the half-built manager is disposed and the field nulled so the
                        // next call retries, and a CDtProgramDataException carrying the directory
                        // path and the original exception is thrown.
                        s_installStampManager.ReadFile( installStampFilePath );
                    }
                    catch( Exception ex)
                    {
                        CDtDefines.LOGGER.LogErrorException(ex);

                        s_installStampManager.Dispose();
                        s_installStampManager = null;

                        CDtProgramDataException exception = new CDtProgramDataException("インストールスタンプファイルの読み込みに失敗しました", installDirPath, ex);
                        CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[] { exception.Message, exception.InnerException });

                        throw exception;
                    }
                }
            }

            return s_installStampManager;
        }

        /// <summary>
        /// 指定のスタンプマネージャから有効スタンプと無効スタンプのIDリストを取得します。
        /// </summary>
        /// <param name="i_targetStampManager">取得対象のスタンプマネージャ.</param>
        /// <param name="io_validStampDataIdList">指定のスタンプマネージャに紐付く有効スタンプのIDの格納先.</param>
        /// <param name="io_invalidStampDataIdList">指定のスタンプマネージャに紐付く無効スタンプのIDの格納先.</param>
        private static void getStampId(CDtStampManager i_targetStampManager, IList<String> io_validStampDataIdList, IList<String> io_invalidStampDataIdList)
        {
            // Either output list may be null to skip collecting that state. Non-null lists are
            // cleared first, so earlier contents never mix into the result. Each list keeps
            // StampList order, and a stamp in any state other than Valid or Invalid goes into
            // neither list.
            if (io_validStampDataIdList != null)
            {
                io_validStampDataIdList.Clear();
            }

            if (io_invalidStampDataIdList != null)
            {
                io_invalidStampDataIdList.Clear();
            }

            // 現在の有効スタンプデータのIDリスト、無効スタンプデータのIDリストを取得
            foreach (CDtStampData stampData in i_targetStampManager.StampList)
            {
                if (stampData.State == DtStampState.Valid)
                {
                    if (io_validStampDataIdList != null)
                    {
                        io_validStampDataIdList.Add(stampData.Id);
                    }
                }
                else if (stampData.State == DtStampState.Invalid)
                {
                    if (io_invalidStampDataIdList != null)
                    {
                        io_invalidStampDataIdList.Add(stampData.Id);
                    }
                }
            }
        }

        /// <summary>
        /// 指定のスタンプの格納リスト内で重複のない名称を生成します。
        /// </summary>
        ///
        /// <param name="i_targetStampList">重複のない名称を取得する対象のスタンプのリスト</param>
        /// <param name="i_baseStampName">重複のない名前の元となる名称</param>
        /// <param name="i_alwaysAddString">必ず( 1 ) または同様の接尾辞を付けるか</param>
        /// <returns>生成された重複のない名称(一致する名称が存在しない場合は生成を試みた指定の名称)</returns>
        private static String createUniqueStampName( IList<CDtStampData> i_targetStampList , String i_baseStampName , bool i_alwaysAddString )
        {
            // With i_alwaysAddString true, the first candidate is base plus "(1)" and counting
            // continues from 2, so base "Memo" with valid "Memo(1)" gives "Memo(2)". With false,
            // the bare base is tried first, then "(1)", "(2)" and so on. The loop stops at the
            // first name free among valid stamps, which a finite list always leaves.
            string resultName = i_baseStampName;
            int index = 1;
            string suffix = string.Empty;

            if ( i_alwaysAddString == true )
            {
                suffix = string.Format( CultureInfo.CurrentCulture, "({0})", index );
                resultName = i_baseStampName + suffix;
                index++;
            }

            while ( isUniqueStampName( i_targetStampList , resultName , true ) == false )
            {
                suffix = string.Format( CultureInfo.CurrentCulture, "({0})", index );
                resultName = i_baseStampName + suffix;
                index++;
            }

            return resultName;
        }

        /// <summary>
        /// スタンプデータリストに存在しないスタンプ名称かを判定します。
        /// </summary>
        /// <param name="i_targetStampList">判定する対象のスタンプ名称を持つスタンプデータリスト.</param>
        /// <param name="i_stampName">存在判定を行うスタンプ名称.</param>
        /// <param name="i_isValidDataOnly">ここがtrueの場合、指定のスタンプデータリストにある有効スタンプのみを対象とする.</param>
        /// <returns>スタンプデータの指定したスタンプ名称が一致するスタンプ名がない場合          true　それ以外はfalseを返します。</returns>
        private static bool isUniqueStampName(IList<CDtStampData> i_targetStampList, string i_stampName, bool i_isValidDataOnly)
        {
            // An empty list returns true. When i_isValidDataOnly is false, a same-named entry in
            // any state counts as taken; when true, only Valid entries do. The == comparison is
            // ordinal and case-sensitive, so "memo" and "Memo" are distinct.
            bool result = true;

            foreach ( CDtStampData stampData in i_targetStampList )
            {
                if ( stampData.Name == i_stampName )
                {
                    if ( i_isValidDataOnly == false || ( i_isValidDataOnly == true && stampData.State == DtStampState.Valid ))
                    {
                        result = false;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 指定のPDFファイルがPNGやTIFFといったイメージ形式のスタンプが利用可能かどうかを調べます。
        /// </summary>
        /// <param name="i_filePath">検証対象のPDFファイルパス.</param>
        /// <returns>指定のPDFファイルのイメージ形式のスタンプが利用可能である場合 true それ以外は falseを返します。</returns>
        private static bool isSupportStampImage(String i_filePath)
        {
            bool result = false;

            CIwDALVINIADocument dalviniaDoc = null;

            try
            {
                // CheckSupportImage reports through the ref argument, which starts false, so the
                // image counts as needing conversion unless the call sets it true. The document
                // wrapper is disposed in finally even when the check throws.
                dalviniaDoc = new CIwDALVINIADocument();

                dalviniaDoc.CheckSupportImage( i_filePath, ref result);
            }
            finally
            {
                if (dalviniaDoc != null)
                {
                    dalviniaDoc.Dispose();
                    dalviniaDoc = null;
                }
            }

            return result;
        }

        /// <summary>
        /// 指定のスタンプマネージャにイメージスタンプの場合は、形式変換後、スタンプ情報を追加します。
        /// </summary>
        /// <param name="i_stampManager">指定のスタンプ情報を追加するスタンプマネージャ.</param>
        /// <param name="i_stampData">変換、追加を行うスタンプ情報.</param>
        private static void addStamp(CDtStampManager i_stampManager, CDtStampData i_stampData)
        {
            string workDir = null;

            try
            {
                // イメージスタンプの場合は形式の変換を施します.

                // スタンプIDを再作成する前に、イメージ変換を行います。
                // 変換の結果失敗した場合、一意なスタンプIDであれば、登録スタンプファイル内に存在するスタンプ情報となることを防止。
                if (i_stampData.StampType == DtStampDataType.Image)
                {
                    CDtStampDataImage imageStamp = i_stampData as CDtStampDataImage;
                    // Only Image stamps whose file fails the support check are converted; other
                    // stamps and supported images go straight to AddStamp.
                    if (isSupportStampImage(imageStamp.ImageFile) == false)
                    {
                        // 変換が必要な場合

                        // 一時フォルダを作成
                        workDir = CIwAppEnvironment.GetLocalTempPath("DocumentModel");
                        workDir = Path.Combine(workDir, "MBL");
                        // Conversion works in a new temporary folder under the DocumentModel temp
                        // path. The finally below deletes it recursively whether conversion
                        // succeeded or threw.
                        workDir = CDtTemporaryFolderCreater.Create(workDir, string.Empty);

                        // 形式の変換を試行
                        if (imageStamp.CorrectImageForTiffFormat(workDir) == false)
                        {
                            // Throwing here skips AddStamp, so a failed conversion leaves the
                            // manager without the stamp.
                            throw new InvalidOperationException("スタンプイメージの変換に失敗しました");
                        }
                    }
                }

                // リストに追加
                i_stampManager.AddStamp(i_stampData);
            }
            finally
            {
                if (workDir != null)
                {
                    if (Directory.Exists(workDir))
                    {
                        Directory.Delete(workDir, true);
                    }
                    workDir = null;
                }
            }
        }

        /// <summary>
        /// 登録スタンプファイルで管理しているスタンプデータを指定のスタンプマネージャに追加します。
        /// </summary>
        /// <param name="io_originalRegisterStampManager">スタンプデータの追加を行う先となるスタンプマネージャ.</param>
        /// <param name="i_addStampDataId">追加対象となるスタンプデータのID</param>
        private void addRegisterStampData(CDtStampManager io_originalRegisterStampManager, string i_addStampDataId)
        {
            // The stamp to add is taken from the in-memory manager by the Id recorded in history.
            // If it is missing, history and manager disagree, and the ArgumentException aborts the
            // save before UpdateFile, leaving the file unwritten and the history kept.
            CDtStampData addTargetStampData = m_registerStampManager.FindStampData(i_addStampDataId);

            if (addTargetStampData == null)
            {
                throw new ArgumentException("スタンプの編集情報が不正な状態のため、正しく登録スタンプファイルを更新できません");
            }

            // スタンプデータが重複していないかどうかを確認
            bool oriNamesIsUnique = isUniqueStampName(io_originalRegisterStampManager.StampList, addTargetStampData.Name, true);

            // スタンプデータを追加した際にIDが存在しているかに関わらず、元のスタンプデータに追加
            io_originalRegisterStampManager.AddStamp(addTargetStampData);

            // 名前が重複している場合、各端末で同時にスタンプを追加した際個々に重複していないか確認を行うが、登録のタイミングで重複することがある。
            // その重複を解決する。
            if (oriNamesIsUnique == false)
            {
                // This runs only when the on-disk list already had a valid stamp with this name
                // before the add, for example one saved meanwhile by another process. The stamp
                // has been added anyway and is renamed here.
                string uniqueName = string.Empty;
                // Each round trims the name to leave room for a suffix as wide as "(i*10)", then
                // asks createUniqueStampName for a forced numbered suffix and keeps the result
                // once it fits in 31 characters. For a 30-character name and i = 0, addString is
                // "(0)" and closeSize is 30 + 3 - 31 = 2, so 28 characters remain and a "(1)"
                // candidate of length 31 is accepted. If "(1)" to "(9)" are taken, "(10)" makes 32
                // characters, and the next round, sized by "(10)", trims one character more.
                for (int i = 0; ; i++)
                {
                    // ソート用に付与する文字列( (i*10) )を作成する
                    string addString = string.Format(CultureInfo.CurrentCulture, "({0})", (i * 10));

                    // 現在のスタンプ名と、付与した文字列を合わせた数が31文字より大きいかを計算し、元の名前の文字列をあまり分短くする。
                    int closeSize = addTargetStampData.Name.Length + addString.Length - CDtStampUtility.MAX_STAMP_NAME_LENGTH;
                    string origStampName = addTargetStampData.Name;
                    if (closeSize > 0)
                    {
                        origStampName = addTargetStampData.Name.Remove(addTargetStampData.Name.Length - closeSize, closeSize);
                    }

                    // 元となる名前の後ろに［その他］スタンプの順序と同様の値を持つ「(連番)」をつける
                    uniqueName = createUniqueStampName(io_originalRegisterStampManager.StampList, origStampName, true);

                    // 文字列長チェック,
                    if (uniqueName.Length <= CDtStampUtility.MAX_STAMP_NAME_LENGTH)
                    {
                        break;
                    }
                }

                // 重複した場合、新しい名前にする。
                if (uniqueName != addTargetStampData.Name)
                {
                    // The entry now stored under originalId in the disk manager receives the new
                    // name. addTargetStampData then takes that entry's Id through ForceChangeId,
                    // so both objects carry the same Id.
                    String originalId = addTargetStampData.Id;

                    // IDを変更する前に元のスタンプを取得する
                    CDtStampData replacedStampData = io_originalRegisterStampManager.FindStampData(originalId);

                    replacedStampData.Name = uniqueName;
                    addTargetStampData.ForceChangeId(replacedStampData.Id);

                    // 編集履歴内で変更前のIDを対象としている操作がある場合、IDを変更する
                    foreach (CDtEditOperationInfo info in m_registerStampOperationHistory)
                    {
                        // Only non-Add entries naming originalId are redirected, so later Delete
                        // and Sort replays act on the renamed stamp. Changing entry fields does
                        // not modify the history list that SaveRegisterStampData is enumerating.
                        if (info.Operation != CDtEditOperationInfo.DtOperationKind.Add)
                        {
                            if (info.Id == originalId)
                            {
                                // 元のスタンプのIDと一致した場合、編集情報内のIDを変更する
                                info.Id = replacedStampData.Id;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 登録スタンプファイル編集用のリストの順番ともとのスタンプマネージャーのスタンプの順番を同様にします。
        /// </summary>
        /// <param name="i_editingRegisterStampManager">順番の保持を行う登録スタンプファイルのスタンプデータの順番</param>
        /// <param name="io_originalRegisterStampManager">順番を適用する適用先のオリジナル登録スタンプファイルのスタンプマネージャー</param>
        private void sortRegisterStampData(CDtStampManager i_editingRegisterStampManager, CDtStampManager io_originalRegisterStampManager)
        {
            // operationLastStampIDs is the valid-ID order after all in-memory edits.
            // originalStampIDs holds the file's valid IDs after the Add and Delete replay and is
            // used only for membership tests, so it is not refreshed as the file order changes
            // below.
            List<string> operationLastStampIDs = new List<string>();
            getStampId(i_editingRegisterStampManager, operationLastStampIDs, null);

            List<string> originalStampIDs = new List<string>();
            getStampId(io_originalRegisterStampManager, originalStampIDs, null);

            // Targets are handled in final in-memory order, and each Sort entry for a target
            // repeats the same placement. Example: in-memory [C, A, B] with a Sort entry for C and
            // file order [A, B, C] puts C at index 0 with no earlier ID, so C goes first, giving
            // [C, A, B].
            foreach (string stampID in operationLastStampIDs)
            {
                foreach (CDtEditOperationInfo info in m_registerStampOperationHistory)
                {
                    int targetIndex = -1;

                    if (info.Operation == CDtEditOperationInfo.DtOperationKind.Sort && stampID == info.Id)
                    {
                        targetIndex = operationLastStampIDs.IndexOf(info.Id);
                    }

                    if (targetIndex >= 0)
                    {
                        string precededStampID = string.Empty;

                        // 変更対象でない直前のスタンプのIDを検索
                        for (int i = targetIndex - 1; i >= 0; i--)
                        {
                            // Walking backwards from the target, the first ID also found among the
                            // file's valid IDs becomes the anchor, and setting i to -1 ends the
                            // outer loop. Example: in-memory [A, X, C], with X absent from file
                            // [A, B, C] and C sorted, skips X and anchors on A, giving [A, C, B].
                            string id = operationLastStampIDs[i];
                            foreach (string orgID in originalStampIDs)
                            {
                                if (orgID == id)
                                {
                                    precededStampID = orgID;
                                    i = -1;
                                    break;
                                }
                            }
                        }

                        // The new order lists every stamp in the file, valid or not, except the
                        // target. The target is inserted right after the anchor, or first when no
                        // anchor was found, and SetStampListOrder applies the result.
                        List<string> moveList = new List<string>();

                        // 変更対象の直前のスタンプが存在しない場合、リストの先頭に移動する
                        if (string.IsNullOrEmpty(precededStampID))
                        {
                            moveList.Add(info.Id);
                        }

                        foreach (CDtStampData stampData in io_originalRegisterStampManager.StampList)
                        {
                            if (stampData.Id != info.Id)
                            {
                                moveList.Add(stampData.Id);
                                if (precededStampID == stampData.Id)
                                {
                                    moveList.Add(info.Id);
                                }
                            }
                        }
                        io_originalRegisterStampManager.SetStampListOrder(moveList);
                    }
                }
            }
        }
        #endregion
    }
}
