/*
 * Collects the type and bounds of each editable drawing object on a page, with coordinates
 * converted from PDF points to device pixels. GetObjectInfos runs on the model's task scheduler
 * and fetches the page's object list. For each entry it converts the bounds, and it attaches
 * children to groups and Bates objects. Group members come from GetGroupObjectInfos, which
 * ungroups the group without undo, reads the members, recurses into nested groups and regroups
 * them. Bates edit objects come from getBatesEditObjectInfos. GetEditTextString separately fetches
 * serialized text for a selection on the same scheduler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.DocumentModel.Common.Tasks;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// 編集対象描画オブジェクト座標取得コマンド
    /// </summary>
    internal class LE_GetObjectInfosCommand
    {
        /// <summary>
        /// PDF points per inch, paired with the WPF 96 units per inch below. Together they give the
        /// 96/72 = 4/3 ratio described in ConvertBoundsToPixels.
        /// </summary>
        private const double STANDARD_RESOLUTION = 72d;
        private const double DOTS_PER_PIXEL = 96d;
        private const int CLASS_ID = 42;

        /// <summary>
        /// 編集対象描画オブジェクト座標取得
        /// </summary>
        /// <param name="pdfModel">PDFモデル</param>
        /// <param name="pageIdx">対象ページインデックス</param>
        /// <param name="taskScheduler">タスクスケジューラー</param>
        /// <returns>対象ページ内の編集対象描画オブジェクト座標情報</returns>
        public static Collection<ObjectInfo> GetObjectInfos(CDtPDFModel pdfModel, int pageIdx, CDtModelTaskScheduler taskScheduler)
        {
            try
            {
                // Starts as an empty list, but the action replaces it with the list returned by
                // the model.
                IList<Tuple<PdfElementType, Rect>> objectInfos = new List<Tuple<PdfElementType, Rect>>();
                // Stays null when the page has no objects, so callers receive null instead of an
                // empty collection.
                Collection<ObjectInfo> result = null;
                Action action = () =>
                {
                    objectInfos = pdfModel.GetPdfObjectIF().GetObjectInfos(pageIdx);
                    for (int i = 0; i < objectInfos.Count; i++)
                    {
                        // The collection is created only when the first entry is seen, which is
                        // what keeps the result for an empty page null.
                        if (result == null)
                        {
                            result = new Collection<ObjectInfo>();
                        }
                        ObjectInfo objectInfo = new ObjectInfo();
                        // Item2 holds the bounds in points and Item1 holds the element type.
                        objectInfo.Bounds = ConvertBoundsToPixels(objectInfos[i].Item2);
                        objectInfo.ElementType = objectInfos[i].Item1;
                        if (objectInfo.ElementType == PdfElementType.Group)
                        {
                            // Group members are read by ungrouping and regrouping within this same
                            // scheduled action, so the model changes briefly while the list is
                            // built.
                            objectInfo.SetObject( GetGroupObjectInfos(pdfModel, pageIdx, i));
                        }
                        else if (objectInfo.ElementType == PdfElementType.Bates)
                        {
                            // A Bates template with edit objects is presented as a group holding
                            // them. Without any, its type becomes None.
                            Collection<ObjectInfo> batesEditObjectInfos = getBatesEditObjectInfos(pdfModel, pageIdx, i);
                            // For example, a Bates object with two edit objects becomes a Group
                            // whose two children are those objects. With zero edit objects it
                            // becomes None. In both cases it keeps its own bounds.
                            if (batesEditObjectInfos.Count > 0)
                            {
                                objectInfo.ElementType = PdfElementType.Group;
                                objectInfo.SetObject(batesEditObjectInfos);
                            }
                            else
                            {
                                objectInfo.ElementType = PdfElementType.None;
                            }
                        }
                        // Every entry is added, including those changed to None, so position i in
                        // the result matches position i in the model's list.
                        result.Add(objectInfo);
                    }
                };
                CDtModelTaskFactory.RunNew(taskScheduler, action);
                // The contents were filled in by the action passed to RunNew above.
                return result;
            }
            catch (Exception excp)
            {
                // Wrapped without logging, like the other members of this class.
                throw new LE_Exception(CLASS_ID, (int)Method_ID.GetObjectInfos, excp, true);
            }
        }
        /// <summary>
        /// 指定したページの指定するテキストオブジェクトの編集用テキストを返す
        /// </summary>
        /// <param name="i_pageIndex">ページ番号</param>
        /// <param name="i_objectIndexes">オブジェクト番号</param>
        /// <param name="i_pdfModel">PDFデータモデル</param>
        /// <param name="i_taskScheduler">CDtModelTaskScheduler</param>
        /// <returns>編集用シリアライズされたテキスト</returns>
        public static string GetEditTextString(int i_pageIndex, int[] i_objectIndexes, CDtPDFModel i_pdfModel, CDtModelTaskScheduler i_taskScheduler)
        {
            // Declared outside the action so that the lambda can assign it and the method can
            // return it.
            string result = string.Empty;
            try
            {
                Action action = () =>
                {
                    // The whole index array goes to one call, which returns a single serialized
                    // string for the selection.
                    result = i_pdfModel.GetPdfObjectIF().GetSerializedContentsText(i_pageIndex, i_objectIndexes);
                };
                CDtModelTaskFactory.RunNew(i_taskScheduler, action);
            }
            catch (Exception excp)
            {
                // Failures are wrapped in LE_Exception with this method's id.
                throw new LE_Exception(CLASS_ID, (int)Method_ID.GetEditTextString, excp, true);
            }
            return result;
        }

        /// <summary>
        /// Converts X, Y, Width and Height separately through PointToDevPixel. By the formula
        /// below, a rect at (36, 72) pt with width 72 pt becomes (48, 96) px with width 96 px.
        /// </summary>
        private static Rect ConvertBoundsToPixels(Rect rect)
        {
            try
            {
                /*
                   指定されたBoundsの座標を下記に示す計算式により座標計算を行う

                   算出ポイント座標 ÷ 72ポイント × 96ピクセル
             */
                return new Rect()
                {
                    X = CDtPDFModelCommon.PointToDevPixel(rect.X),
                    Y = CDtPDFModelCommon.PointToDevPixel(rect.Y),
                    Width = CDtPDFModelCommon.PointToDevPixel(rect.Width),
                    Height = CDtPDFModelCommon.PointToDevPixel(rect.Height)
                };
            }
            catch (Exception excp)
            {
                throw new LE_Exception(CLASS_ID, (int)Method_ID.ConvertBoundsToPixels, excp, true);
            }
        }

        /// <summary>
        /// Called only from inside GetObjectInfos' scheduled action and from itself for nested
        /// groups, so it runs within that task.
        /// </summary>
        private static Collection<ObjectInfo> GetGroupObjectInfos(CDtPDFModel pdfModel, int pageIdx, int groupObjectIndex)
        {
            try
            {
                // Null is returned when ungrouping gives back no indexes.
                Collection<ObjectInfo> result = null;
                IList<Tuple<PdfElementType, Rect>> objectInfos = new List<Tuple<PdfElementType, Rect>>();
                int[] objectIndexes = null;
                //
                //編集用グループトラーを表示する際にグループオブジェクトの配下のオブジェクトも表示させる必要があるが、
                //PDFModelからグループオブジェクトの配下のオブジェクトの位置を取得することが出来ないため、
                //グループオブジェクトのグループ化を解除しグループオブジェクトの配下のオブジェクトの情報を取得する
                //グループオブジェクトのグループ化が不可視設定のグループである場合はグループ化は解除しない
                //
                objectInfos = pdfModel.GetPdfObjectIF().GetEditGroupObjectInfos(pageIdx, groupObjectIndex);
                // The false flag keeps the temporary ungroup out of the undo history. The returned
                // indexes are used below both for recursion and for regrouping.
                objectIndexes = pdfModel.GetPdfObjectIF().UngroupObjects(pageIdx, new int[] { groupObjectIndex }, false); //No Undo

                // With an empty array both the loop and the regroup are skipped.
                if (objectIndexes.Length != 0)
                {
                    for (int i = 0; i < objectIndexes.Length; i++)
                    {
                        if (result == null)
                        {
                            result = new Collection<ObjectInfo>();
                        }

                        ObjectInfo objectInfo = new ObjectInfo();
                        // objectInfos[i] and objectIndexes[i] are paired by position, so the info
                        // list must have at least as many entries as there are indexes, in the
                        // same order.
                        objectInfo.Bounds = ConvertBoundsToPixels(objectInfos[i].Item2);
                        objectInfo.ElementType = objectInfos[i].Item1;
                        if (objectInfo.ElementType == PdfElementType.Group)
                        {
                            // Recurses with the member's index after ungrouping. Each nested level
                            // ungroups and regroups itself before returning.
                            objectInfo.SetObject(GetGroupObjectInfos(pdfModel, pageIdx, objectIndexes[i]));
                        }
                        result.Add(objectInfo);
                    }
                    //
                    //一時的に行ったグループオブジェクトのグループ化の解除を解除し、グループ化の状態を元に戻す
                    //
                    pdfModel.GetPdfObjectIF().GroupObjects(pageIdx, objectIndexes, false); //No Undo
                }
                // When members were found, the regroup above has already run before this return.
                return result;
            }
            catch (Exception excp)
            {
                throw new LE_Exception(CLASS_ID, (int)Method_ID.GetGroupObjectInfos, excp, true);
            }
        }

        /// <summary>
        /// Has no try/catch of its own. It never returns null: a null array from the model gives an
        /// empty collection, which GetObjectInfos treats as having no edit objects.
        /// </summary>
        private static Collection<ObjectInfo> getBatesEditObjectInfos(CDtPDFModel i_pdfModel, int i_pageIndex, int i_batesObjectIndex)
        {
            Collection<ObjectInfo> list = null;
            Tuple<PdfElementType, Rect>[] infos = i_pdfModel.GetPdfObjectIF().GetBatesEditObjectInfos(i_pageIndex, i_batesObjectIndex);
            list = new Collection<ObjectInfo>();
            if (null == infos)
            {
                return list;
            }
            foreach (Tuple<PdfElementType, Rect> t in infos)
            {
                ObjectInfo objectInfo = new ObjectInfo();
                objectInfo.Bounds = ConvertBoundsToPixels(t.Item2);
                // The list is flat: an entry of type Group gets no children attached here.
                objectInfo.ElementType = t.Item1;
                list.Add(objectInfo);
            }
            return list;
        }

        /// <summary>
        /// Method ids for LE_Exception, numbered 0 to 3 in declaration order.
        /// </summary>
        private enum Method_ID
        {
            GetObjectInfos,
            ConvertBoundsToPixels,
            GetGroupObjectInfos,
            GetEditTextString
        }
    }
}
