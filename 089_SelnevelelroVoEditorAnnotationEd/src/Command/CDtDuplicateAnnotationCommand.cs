/*
 * Duplicates annotations on one page of the PDF model and reports what to redraw and select for
 * do, undo and redo. The two public constructors choose the path: one carries group infos and a
 * move offset for plain duplicates, and the other carries a single text memo's drawing info,
 * resize data, rich text and callout points and sets m_forTextMemoDuplicate. DoAction calls the
 * matching DuplicateAnnotation overload, which fills m_beforeDuplicateAnnotationIDs through an out
 * parameter. getSelectTargetIDList then uses those IDs to pick the new annotations to select.
 * DoAction releases its input fields when it ends, so undo and redo work only from the group
 * fields and the before-IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Command
{
    /// <summary>
    /// 注釈複製コマンドクラス
    /// </summary>
    [CLSCompliant(false)]
    public class CDtDuplicateAnnotationCommand : CDtAnnotationUndoRedoCommand
    {
        #region private変数定義

        /// <summary>
        /// ログ出力用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtDuplicateAnnotationCommand";

        /// <summary>
        /// グループ複製フラグ
        /// </summary>
        private bool m_isBelongsToGroup;

        /// <summary>
        /// テキストメモ複製かどうか
        /// </summary>
        private bool m_forTextMemoDuplicate;

        /// <summary>
        /// 複製対象の注釈ID配列
        /// </summary>
        private IList<uint> m_movableAnnotationIDs;

        /// <summary>
        /// グループ情報リスト
        /// </summary>
        private IList<CDtGroupInfo> m_groupInfoList;

        /// <summary>
        /// 複製移動量を格納しておくプロパティ
        /// </summary>
        private Point m_movedPosition;

        /// <summary>
        /// 移動対象の注釈情報の注釈描画情報
        /// </summary>
        private CDtAbstractAnnotationDrawingInfo m_movableAnnotationDrawingInfo;

        /// <summary>
        /// リサイズハンドルタイプ情報を格納するプロパティ
        /// </summary>
        private DtResizeHandleType m_resizeHandleType;

        /// <summary>
        /// リサイズ移動後の座標情報を格納するプロパティ
        /// </summary>
        private Point m_resizedPosition;

        /// <summary>
        /// テキストメモRichText用データを格納しておくプロパティ
        /// </summary>
        private CDtRichTextData m_richTextData;

        /// <summary>
        /// テキストメモ引き出し線位置情報を格納しておくプロパティ
        /// </summary>
        private IList<Point> m_ptCalloutPosition;

        /// <summary>
        /// テキストデータ編集に失敗した時に表示する警告のハンドラ
        /// </summary>
        private TellCreateTextExceptionHandler m_editTextExceptionParentHandler;

        /// <summary>
        /// 複製前の注釈ID配列
        /// </summary>
        private IList<uint> m_beforeDuplicateAnnotationIDs;

        #endregion //private変数定義

        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ。
        /// </summary>
        private CDtDuplicateAnnotationCommand() : this(string.Empty, null, null, -1, null, false)
        {
            // 処理なし
        }

        /// <summary>
        /// 複製時に付与される付随情報がない注釈を包括し、共通処理を行う為のコンストラクタ(このコンストラクタはprivateなので外部から生成する際は使わない)
        /// </summary>
        /// <param name="i_modeKey">ツールバーのモードキー文字列</param>
        /// <param name="i_documentViewModel">ドキュメントのビューモデル</param>
        /// <param name="i_pdfModelFacade">PDFのファサード</param>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="i_movableAnnotationIDs">移動する注釈の注釈ID配列</param>
        /// <param name="i_isBelongsToGroup">グループ複製かどうか</param>
        private CDtDuplicateAnnotationCommand(string i_modeKey, CDtDocumentViewModel i_documentViewModel, CDtPDFModelFacade i_pdfModelFacade, int i_pageNumber, IList<uint> i_movableAnnotationIDs, bool i_isBelongsToGroup)
            : base(i_modeKey, i_documentViewModel, i_pdfModelFacade, i_pageNumber)
        {
            // Both public constructors chain here, so this null check on the ID list covers both
            // the plain path and the text memo path.
            if (i_movableAnnotationIDs == null)
            {
                CDtDefines.LOGGER.LogError("i_movableAnnotationIDsにnullは渡せません", i_movableAnnotationIDs);
                throw new ArgumentNullException("i_movableAnnotationIDs");
            }
            // Copying the list means DoAction's Clear in its finally block empties this copy, not
            // the caller's list.
            m_movableAnnotationIDs = new List<uint>(i_movableAnnotationIDs);
            m_isBelongsToGroup = i_isBelongsToGroup;
        }

        /// <summary>
        /// 複製時に付与される付随情報がない注釈用のコンストラクタ
        /// </summary>
        /// <param name="i_modeKey">ツールバーのモードキー文字列</param>
        /// <param name="i_documentViewModel">ドキュメントのビューモデル</param>
        /// <param name="i_pdfModelFacade">PDFのファサード</param>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="i_movableAnnotationIDs">移動する注釈の注釈ID配列</param>
        /// <param name="i_groupInfoList">グループ情報</param>
        /// <param name="i_isBelongsToGroup">グループ化かどうか</param>
        /// <param name="i_movedPosition">複製後に移動する位置</param>
        public CDtDuplicateAnnotationCommand(string i_modeKey, CDtDocumentViewModel i_documentViewModel, CDtPDFModelFacade i_pdfModelFacade, int i_pageNumber, IList<uint> i_movableAnnotationIDs, IList<CDtGroupInfo> i_groupInfoList, bool i_isBelongsToGroup, Point i_movedPosition)
            : this(i_modeKey, i_documentViewModel, i_pdfModelFacade, i_pageNumber, i_movableAnnotationIDs, i_isBelongsToGroup)
        {
            // Plain duplicates leave the text memo fields at their defaults; only the group list
            // and the move offset feed the plain DuplicateAnnotation overload.
            m_forTextMemoDuplicate = false;
            // The group list may be null. DoAction then passes a null PDF group list to the
            // facade, and redo passes null to GetGroupDrawingMode.
            m_groupInfoList = i_groupInfoList;
            m_movedPosition = i_movedPosition;
        }

        /// <summary>
        /// 複製時に付与される付随情報がある注釈用のコンストラクタ
        /// </summary>
        /// <param name="i_modeKey">ツールバーのモードキー文字列</param>
        /// <param name="i_documentViewModel">ドキュメントのビューモデル</param>
        /// <param name="i_pdfModelFacade">PDFのファサード</param>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="i_movableAnnotationDrawingInfo">移動する注釈の注釈描画情報</param>
        /// <param name="i_movableAnnotationIDs">移動する注釈の注釈ID配列</param>
        /// <param name="i_isBelongsToGroup">グループ化かどうか</param>
        /// <param name="i_resizeHandleType">移動なら「None」、移動以外ならハンドルタイプを指定</param>
        /// <param name="i_resizedPosition">移動なら移動量、それ以外なら移動後の座標を指定</param>
        /// <param name="i_richTextData">テキストメモRichText用データ(RichTextDrawData/TextboxActualHeight/TextboxActualWidth)</param>
        /// <param name="i_ptCalloutPosition">テキストメモ引き出し線位置情報</param>
        /// <param name="i_editTextExceptionParentHandler">テキストデータ編集に失敗した時に表示する警告のハンドラ</param>
        public CDtDuplicateAnnotationCommand(string i_modeKey, CDtDocumentViewModel i_documentViewModel, CDtPDFModelFacade i_pdfModelFacade, int i_pageNumber, CDtAbstractAnnotationDrawingInfo i_movableAnnotationDrawingInfo, IList<uint> i_movableAnnotationIDs, bool i_isBelongsToGroup, DtResizeHandleType i_resizeHandleType, Point i_resizedPosition, CDtRichTextData i_richTextData, IList<Point> i_ptCalloutPosition, TellCreateTextExceptionHandler i_editTextExceptionParentHandler)
            : this(i_modeKey, i_documentViewModel, i_pdfModelFacade, i_pageNumber, i_movableAnnotationIDs, i_isBelongsToGroup)
        {
            // This path never sets m_groupInfoList, so it stays null for text memo duplicates,
            // including in redo's GetGroupDrawingMode call.
            m_forTextMemoDuplicate = true;

            if (i_movableAnnotationDrawingInfo == null)
            {
                CDtDefines.LOGGER.LogError("i_movableAnnotationDrawingInfoにnullは渡せません", i_movableAnnotationDrawingInfo);
                throw new ArgumentNullException("i_movableAnnotationDrawingInfo");
            }
            // Any type other than TextMemo is refused with ArgumentException, so the text memo
            // path always starts from TextMemo drawing info.
            if (i_movableAnnotationDrawingInfo.AnnotationType != AnnotationTypes.TextMemo)
            {
                CDtDefines.LOGGER.LogError("テキストメモ情報ではありません", i_movableAnnotationDrawingInfo.AnnotationType);
                throw new ArgumentException("テキストメモ情報ではありません");
            }
            // The callout points and the error handler are required here, while i_richTextData has
            // no null check and is stored as given.
            if (i_ptCalloutPosition == null)
            {
                CDtDefines.LOGGER.LogError("i_ptCalloutPositionにnullは渡せません", i_ptCalloutPosition);
                throw new ArgumentNullException("i_ptCalloutPosition");
            }
            if (i_editTextExceptionParentHandler == null)
            {
                CDtDefines.LOGGER.LogError("i_editTextExceptionParentHandlerにnullは渡せません", i_editTextExceptionParentHandler);
                throw new ArgumentNullException("i_editTextExceptionParentHandler");
            }

            m_movableAnnotationDrawingInfo = i_movableAnnotationDrawingInfo;
            m_resizeHandleType = i_resizeHandleType;
            m_resizedPosition = i_resizedPosition;
            m_richTextData = i_richTextData;
            // The callout list is stored by reference, not copied. The Clear in DoAction's finally
            // block therefore also empties the list the caller passed in.
            m_ptCalloutPosition = i_ptCalloutPosition;
            m_editTextExceptionParentHandler = i_editTextExceptionParentHandler;
        }

        #endregion //コンストラクタ

        #region CDtAnnotationUndoRedoCommand実装処理
        /// <summary>
        /// 実行メソッド。
        /// PDFモデルの該当オブジェクトを複製する。
        /// （複製の場合、対象オブジェクトは複製前に選択済みのオブジェクト）
        /// </summary>
        /// <param name="i_parameter">UIからの受け渡し値(CommandParameter)</param>
        /// <returns>再描写情報</returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            CDtAnnotationUndoRedoCommandResult returnResult = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDuplicateAnnotationCommand.DoAction", "Argument1 = {0}", i_parameter);

                // Whichever DuplicateAnnotation overload runs fills this list and also writes
                // m_beforeDuplicateAnnotationIDs, which the selection step below and redo both
                // read.
                IList<CDtAbstractAnnotationInfo> duplicatedAnnotationInfoList = null;

                // テキストメモ複製の場合
                if (m_forTextMemoDuplicate)
                {
                    // 選択しているアノテーションの位置を移動する
                    CDtAbstractAnnotationInfo annotationInfo = CDtAdjustValueUtility.AdjustResizeDrawingInfo(TargetPageNumber, Rect.Empty, m_movableAnnotationDrawingInfo, Rect.Empty, m_resizeHandleType, m_resizedPosition, m_richTextData, m_ptCalloutPosition);
                    // 複製前のアノテーションが属していたグループ情報が必要
                    if (m_isBelongsToGroup)
                    {
                        // グループ情報の追加
                        annotationInfo.GroupInfo = new CDtPDFGroupInfo();
                    }

                    // The memo is first rebuilt from its drawing info with the resize handle,
                    // resized position, rich text and callout points applied, and with both
                    // rectangle arguments left as Rect.Empty. When the memo belonged to a group,
                    // an empty CDtPDFGroupInfo is attached. The facade then duplicates it using
                    // the text error handler.
                    duplicatedAnnotationInfoList = PdfModelFacade.DuplicateAnnotation(TargetPageNumber, m_movableAnnotationIDs, annotationInfo, m_editTextExceptionParentHandler, out m_beforeDuplicateAnnotationIDs);
                }
                else
                {
                    // Each view-side group info is converted one for one into a CDtPDFGroupInfo
                    // with the same ID and member ID list. When no group list was given, null is
                    // passed on rather than an empty list.
                    IList<CDtPDFGroupInfo> groupInfoList = null;
                    if (m_groupInfoList != null)
                    {
                        groupInfoList = new List<CDtPDFGroupInfo>();
                        foreach (CDtGroupInfo info in m_groupInfoList)
                        {
                            groupInfoList.Add(new CDtPDFGroupInfo(info.ID, info.IDList));
                        }
                    }
                    // The plain overload receives the IDs, the group flag, the converted groups
                    // and the move offset, and writes the before-duplicate IDs into the field
                    // through out.
                    duplicatedAnnotationInfoList = PdfModelFacade.DuplicateAnnotation(TargetPageNumber, m_movableAnnotationIDs, m_isBelongsToGroup, groupInfoList, m_movedPosition, out m_beforeDuplicateAnnotationIDs);
                }

                // 複製対象IDに関する取得(該当する場合はグループ化したもののIDリストを取得)
                IList<uint> selectTargetIDList = getSelectTargetIDList(m_beforeDuplicateAnnotationIDs, duplicatedAnnotationInfoList);

                // アンドゥ・リドゥ情報の作成
                returnResult = new CDtAnnotationUndoRedoCommandResult(ModeKey, TargetPageNumber, duplicatedAnnotationInfoList, selectTargetIDList);
            }
            finally
            {
                // The inputs are dropped whether the duplicate succeeds or throws. After the first
                // DoAction these fields are null, and undo and redo read none of them.
                if (m_movableAnnotationIDs != null)
                {
                    m_movableAnnotationIDs.Clear();
                    m_movableAnnotationIDs = null;
                }
                m_movableAnnotationDrawingInfo = null;
                m_richTextData = null;
                if (m_ptCalloutPosition != null)
                {
                    m_ptCalloutPosition.Clear();
                    m_ptCalloutPosition = null;
                }
                m_editTextExceptionParentHandler = null;

                CDtDefines.LOGGER.LogFunctionEnd("CDtDuplicateAnnotationCommand.DoAction", "Return = {0}", returnResult);
            }

            return returnResult;
        }

        /// <summary>
        /// アンドゥ処理の実装。
        /// </summary>
        /// <returns>アンドゥ操作を利用するクラスに渡す編集結果</returns>
        protected override CDtUndoRedoEditResult undo()
        {
            // Undo needs no stored state. It steps the facade back and reports the page and
            // annotation IDs that the facade says were updated.
            CDtAnnotationUndoRedoCommandResult returnResult = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDuplicateAnnotationCommand.undo");

                // 注釈複製内容を破棄する為にUndoを実行
                CDtPDFModelUndoRedoResult undoResult = PdfModelFacade.Undo();

                // アンドゥ・リドゥ情報の作成
                returnResult = new CDtAnnotationUndoRedoCommandResult(ModeKey, TargetPageNumber, undoResult.UpdatePageAnnotationIDsList);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDuplicateAnnotationCommand.undo", "Return = {0}", returnResult);
            }

            return returnResult;
        }

        /// <summary>
        /// リドゥ処理の実装。
        /// </summary>
        /// <returns>リドゥ操作を利用するクラスに渡す編集結果</returns>
        protected override CDtUndoRedoEditResult redo()
        {
            CDtAnnotationUndoRedoCommandResult returnResult = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDuplicateAnnotationCommand.redo");

                // 注釈複製内容を復活する為にRedoを実行
                IList<CDtAbstractAnnotationInfo> duplicatedAnnotationInfoList = null;
                // The re-created annotations come back through the out parameter, and their IDs
                // are then compared with the before-IDs saved by DoAction.
                PdfModelFacade.Redo(false, out duplicatedAnnotationInfoList);

                // 対象グループ化が何であるかの判断
                DtGroupDrawingMode groupDrawingMode = CDtAnnotationUIUtility.GetGroupDrawingMode(m_isBelongsToGroup, m_groupInfoList);
                // グループ化以外の場合
                if (groupDrawingMode == DtGroupDrawingMode.None)
                {
                    // With no grouping, the selection is worked out the same way as in DoAction,
                    // from the before-IDs kept since that call.
                    IList<uint> selectTargetIDList = getSelectTargetIDList(m_beforeDuplicateAnnotationIDs, duplicatedAnnotationInfoList);
                    returnResult = new CDtAnnotationUndoRedoCommandResult(ModeKey, TargetPageNumber, duplicatedAnnotationInfoList, selectTargetIDList);
                }
                else
                {
                    // For any other grouping mode, the mode itself is passed instead of a
                    // selection list.
                    returnResult = new CDtAnnotationUndoRedoCommandResult(ModeKey, TargetPageNumber, duplicatedAnnotationInfoList, groupDrawingMode);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDuplicateAnnotationCommand.redo", "Return = {0}", returnResult);
            }

            return returnResult;
        }
        #endregion //CDtAnnotationUndoRedoCommand実装処理

        #region Utilityメソッド

        /// <summary>
        /// 複製した注釈(複製前も含む)の内、選択対象となるIDリストを返す
        /// </summary>
        /// <param name="i_beforeDuplicateAnnotationIDs">複製前の対象注釈のIDリスト</param>
        /// <param name="i_duplicatedAnnotationInfoList">複製後の対象となる注釈情報リスト</param>
        /// <returns>選択対象となるIDリスト</returns>
        private static IList<uint> getSelectTargetIDList(IList<uint> i_beforeDuplicateAnnotationIDs, IList<CDtAbstractAnnotationInfo> i_duplicatedAnnotationInfoList)
        {
            // Declared before the try so the finally block can log the list that the try returns;
            // a return inside try still runs finally first.
            IList<uint> selectTargetIDList = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDuplicateAnnotationCommand.getSelectTargetIDList", "Argument1 = {0} : Argument2 = {1}", i_beforeDuplicateAnnotationIDs, i_duplicatedAnnotationInfoList);

                // An empty list, not null, is returned when no annotation qualifies.
                selectTargetIDList = new List<uint>();

                // Example: before-IDs are {1, 2} and the infos are 1, then 7 with group IDs {1,
                // 7}, then 8 with no group info. Info 1 is skipped because it is an original, 7 is
                // chosen because its group holds 1, and 8 is skipped, so the result is {7}.
                foreach (CDtAbstractAnnotationInfo info in i_duplicatedAnnotationInfoList)
                {
                    // 複製前のIDリストに含まれず、グループ情報を持つ注釈の内、
                    // グループに複製前の注釈が含まれるものを選択対象とする
                    if (!i_beforeDuplicateAnnotationIDs.Contains(info.AnnotationID))
                    {
                        if (info.GroupInfo != null)
                        {
                            // The group's member IDs are narrowed to those present before the
                            // duplicate. An annotation whose group holds none of them is not
                            // selected.
                            List<uint> selectTargetList = info.GroupInfo.IDList
                                                                        .Cast<uint>()
                                                                        .ToList()
                                                                        .Where(ID => i_beforeDuplicateAnnotationIDs.Contains(ID))
                                                                        .ToList();

                            if (0 < selectTargetList.Count())
                            {
                                selectTargetIDList.Add(info.AnnotationID);
                            }
                        }
                    }
                }

                return selectTargetIDList;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDuplicateAnnotationCommand.getSelectTargetIDList", "Return = {0}", selectTargetIDList);
            }
        }

        #endregion //Utilityメソッド
    }
}
