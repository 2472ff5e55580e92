/*
 * Carries the outcome of an annotation edit as one read-only bundle: the selected group list, the
 * group drawing mode, the ordered list of new annotation IDs, the edited annotation information
 * and the drawing data for annotations that cannot be edited. All five values are set once by the
 * public constructor. Their setters are private, so callers only read them afterwards. ToString
 * flattens the bundle into a single line for logging.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    /// <summary>
    /// アノテーション編集結果クラス
    /// </summary>
    public class CDtAnnotationEditResult
    {
        #region プロパティ
        /// <summary>
        /// 選択済みグループ情報一覧を取得する。
        /// </summary>
        public IList<CDtGroupInfo> SelectedGroupInfoList { get; private set; }

        /// <summary>
        /// グループ描画モードを取得する。
        /// </summary>
        public DtGroupDrawingMode GroupDrawingMode { get; private set; }

        /// <summary>
        /// アノテーションIDの配列を取得する(編集後の新規ID、並び順)
        /// </summary>
        [CLSCompliant(false)]
        public IList<UInt32> DesignateAnnotationIDList { get; private set; }

        /// <summary>
        /// 編集後のアノテーション情報を一時退避する。
        /// </summary>
        public IList<CDtAbstractAnnotationInfo> EditedAnnotationInfoList { get; private set; }

        /// <summary>
        /// 編集不可アノテーションの描画情報。
        /// </summary>
        public IList<CDtAbstractAnnotationDrawingInfo> UnEditableDrawingInfoList { get; private set; }
        #endregion (プロパティ)

        #region コンストラクタ
        /// <summary>
        /// Kept private so outside code cannot build a result without the five values. An instance
        /// made this way would leave every list property null and the drawing mode at its default.
        /// </summary>
        private CDtAnnotationEditResult()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_selectedGroupList">選択済みグループ情報一覧</param>
        /// <param name="i_groupDrawingMode">グループ描画モード</param>
        /// <param name="i_designateIDList">新規アノテーションのIDリスト</param>
        /// <param name="i_editedInfoList">編集後のアノテーション情報</param>
        /// <param name="i_unEditableDrawingList">編集不可アノテーションの描画データ群</param>
        [CLSCompliant(false)]
        public CDtAnnotationEditResult(IList<CDtGroupInfo> i_selectedGroupList, DtGroupDrawingMode i_groupDrawingMode, IList<UInt32> i_designateIDList, IList<CDtAbstractAnnotationInfo> i_editedInfoList, IList<CDtAbstractAnnotationDrawingInfo> i_unEditableDrawingList)
        {
            // The try/finally pairs the entry log with the exit log, so the end entry is written
            // even if logging the arguments or an assignment throws.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationEditResult.CDtAnnotationEditResult", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_selectedGroupList, i_groupDrawingMode, i_designateIDList, i_editedInfoList, i_unEditableDrawingList);

                // Each list reference is stored as passed, so later changes the caller makes to
                // those lists show through these properties. Null arguments are accepted and
                // stored as they are.
                this.SelectedGroupInfoList = i_selectedGroupList;
                this.GroupDrawingMode = i_groupDrawingMode;
                this.DesignateAnnotationIDList = i_designateIDList;
                this.EditedAnnotationInfoList = i_editedInfoList;
                this.UnEditableDrawingInfoList = i_unEditableDrawingList;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationEditResult.CDtAnnotationEditResult");
            }
        }
        #endregion (コンストラクタ)

        #region public メソッド

        public override string ToString()
        {
            StringBuilder logString = new StringBuilder();
            // Every segment starts with a comma, this first one included, so the text begins with
            // ", ". Each value is appended through its own ToString, and a null property leaves
            // only its label.
            logString.Append(", SelectedGroupInfoList : ").Append(this.SelectedGroupInfoList);
            logString.Append(", GroupDrawingMode : ").Append(this.GroupDrawingMode);
            logString.Append(", DesignateAnnotationIDList : ").Append(this.DesignateAnnotationIDList);
            logString.Append(", EditedAnnotationInfoList : ").Append(this.EditedAnnotationInfoList);
            logString.Append(", UnEditableDrawingInfoList : ").Append(this.UnEditableDrawingInfoList);

            return logString.ToString();
        }

        #endregion (public メソッド)
    }
}
