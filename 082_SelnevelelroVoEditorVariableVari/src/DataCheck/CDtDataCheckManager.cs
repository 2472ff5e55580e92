/*
 * Runs the separate checks that validate a variable-data layout. They cover whether the database
 * is open, whether a field lies within its page, and whether a text or image field refers to an
 * existing database field. Per-record checks also cover an empty value, an image file that cannot
 * be loaded, and text that does not fit its box. Each public check returns null when nothing is
 * wrong, and otherwise a CDtCheckResult with the problem type, the field, and either the
 * database's current RecordIndex or -1 for checks not tied to a record. The text-overflow check
 * compares the text held in the field's analyzed RichTextBox with the glyphs actually laid out for
 * it, and the positions of those glyphs with the box edges.
 */
using System.Collections.Generic;

using System.Windows.Media;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;
using Selnevel.elroVo.Editor.Variable.VariableLib.Document;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.DataCheck
{
    public static class CDtDataCheckManager
    {
        /// <summary>
        /// 指定データベースに対するデータベース設定チェック結果を返す。
        /// </summary>
        public static CDtCheckResult
            GetDBSettingCheckResult(CDtVariableDataBase i_DataBase)
        {
            CDtCheckResult checkResult = null;

            // A null database throws an invalid-operation exception; the other checks throw
            // argument exceptions for null input.
            if (i_DataBase == null)
            {
                throw new CDtInvalidOperationException("", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
            }

            // An unopened database is reported as not set, with no field and record -1; an opened
            // one passes and null is returned.
            if (i_DataBase.IsOpened() == false)
            {
                checkResult = new CDtCheckResult(
                    DtCheckType.DB_NotSetting, null, -1);
            }

            return checkResult;
        }

        /// <summary>
        /// 配置面より大きい時の位置チェック結果を返す。
        /// </summary>
        public static CDtCheckResult
            GetFieldOutOfPositionCheckResult(
            CDtVariablePage i_Page,
            CDtField i_Field)
        {
            CDtCheckResult checkResult = null;

            if (i_Page == null)
            {
                throw new CDtArgumentException("i_Page null", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
            }
            if (i_Field == null)
            {
                throw new CDtArgumentException("i_Field null", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
            }

            // The page's IsOutOfRange decides; the database is not involved, so the record number
            // is -1.
            if (i_Page.IsOutOfRange(i_Field))
            {
                checkResult = new CDtCheckResult(
                    DtCheckType.Field_OutOfPosition, i_Field, -1);
            }

            return checkResult;
        }

        /// <summary>
        /// 指定テキスト情報のDBフィールドの有効性に対するテキスト情報チェック結果を返す。
        /// </summary>
        public static CDtCheckResult
            GetTextFieldInvalidDBFieldSettingCheckResult(
            CDtTextField i_TextField, 
            CDtVariableDataBase i_DataBase,
            ref bool i_CorrectExistDBField)
        {
            CDtCheckResult checkResult = null;

            if (i_TextField == null)
            {
                throw new CDtArgumentException("i_TextField null", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
            }
            if (i_DataBase == null)
            {
                throw new CDtArgumentException("i_DataBase null", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
            }

            bool empty = false;
            // ExistDBField's return value goes straight to the caller's flag, while the empty flag
            // it sets through ref decides whether a result is produced.
            i_CorrectExistDBField = i_TextField.ExistDBField(i_DataBase, ref empty);

            // Only the empty flag produces a result; if ExistDBField returns false without setting
            // empty, null is returned and the caller learns of the problem only through the ref
            // flag.
            if (empty == true)
            {
                checkResult = new CDtCheckResult(
                    DtCheckType.Field_InvaridDBField, i_TextField, -1);

                // Forced to false so that a field reported as invalid is never also marked as
                // correctly existing.
                i_CorrectExistDBField = false;
                return checkResult;
            }

            return checkResult;
        }

        /// <summary>
        /// 指定テキスト情報のDBフィールドの空値に対するテキスト情報チェック結果を返す。
        /// </summary>
        public static CDtCheckResult
            GetTextFieldEmptyValueDBFieldSettingCheckResult(
            CDtTextField i_TextField, 
            CDtVariableDataBase i_DataBase)
        {
            CDtCheckResult checkResult = null;

            if (i_TextField == null)
            {
                throw new CDtArgumentException("i_TextField null", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
            }
            if (i_DataBase == null)
            {
                throw new CDtArgumentException("i_DataBase null", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
            }

            // The record number is the database's current RecordIndex, so the database must
            // already be on the record that should be checked.
            if (i_TextField.ExistEmptyValueDBField(i_DataBase))
            {
                checkResult = new CDtCheckResult(
                    DtCheckType.Field_EmptyValue, i_TextField, i_DataBase.RecordIndex);
            }

            return checkResult;
        }


        /// <summary>
        /// 指定テキスト情報の文字切れに対するテキスト情報チェック結果を返す。
        /// </summary>
        public static CDtCheckResult
            GetTextFieldTextOverFlowCheckResult(CDtTextField i_TextField,
            CDtVariableDataBase i_DataBase)
        {
            if (i_TextField == null)
            {
                throw new CDtArgumentException("i_TextField null", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
            }
            if (i_DataBase == null)
            {
                throw new CDtArgumentException("i_DataBase null", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
            }

            // Reuses the per-record check and then resets the record number to -1 through the
            // internal setter, so the overflow is reported without being tied to the current
            // record.
            CDtCheckResult checkResult = GetTextFieldAtRecordTextOverFlowCheckResult(i_TextField, i_DataBase);
            if (checkResult != null)
            {
                checkResult.RecordNumber = -1;
            }

            return checkResult;
        }

        /// <summary>
        /// 指定画像情報のDBフィールドの設定に対する画像情報チェック結果を返す。
        /// </summary>
        public static CDtCheckResult
            GetImageFieldNotSettingDBFieldCheckResult(CDtField i_ImageField)
        {
            CDtCheckResult checkResult = null;

            if (i_ImageField == null)
            {
                throw new CDtArgumentException("i_ImageField null", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
            }

            // The cast requires a field whose property is a CDtImageFieldProperty; any other
            // property type throws InvalidCastException. A null or empty field name counts as not
            // set.
            if (string.IsNullOrEmpty(
                ((CDtImageFieldProperty)i_ImageField.GetProperty()).ImageSetting.ImageDBField.DBFieldName) == true)
            {
                checkResult = new CDtCheckResult(
                    DtCheckType.ImageField_NotSetting, i_ImageField, -1);
            }

            return checkResult;
        }

        /// <summary>
        /// 指定画像情報のDBフィールドの有効性に対する画像情報チェック結果を返す。
        /// </summary>
        public static CDtCheckResult
            GetImageFieldInvalidDBFieldSettingCheckResult(
            CDtField i_Field, 
            CDtVariableDataBase i_DataBase)
        {
            CDtCheckResult checkResult = null;

            if (i_Field == null)
            {
                throw new CDtArgumentException("i_ImageField null", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
            }
            if (i_DataBase == null)
            {
                throw new CDtArgumentException("i_DataBase null", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
            }

            CDtImageSetting imgSetting = ((CDtImageFieldProperty)i_Field.GetProperty()).ImageSetting;

            // A result of -1 from SeekDBFieldName is treated as an unknown field name, and the
            // problem is reported with record -1.
            if (i_DataBase.SeekDBFieldName(imgSetting.ImageDBField.DBFieldName) == -1)
            {
                checkResult = new CDtCheckResult(
                    DtCheckType.Field_InvaridDBField, i_Field, -1);
            }

            return checkResult;
        }

        /// <summary>
        /// 指定テキスト情報の文字切れに対するテクスト情報チェック結果を返す。
        /// </summary>
        public static CDtCheckResult
            GetTextFieldAtRecordTextOverFlowCheckResult(
            CDtTextField i_TextField, 
            CDtVariableDataBase i_DataBase)
        {
            CDtCheckResult checkResult = null;

            if (i_TextField == null)
            {
                throw new CDtArgumentException("i_TextField null", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
            }
            if (i_DataBase == null)
            {
                throw new CDtArgumentException("i_DataBase null", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
            }

            // IsTextOverFlow reads only the field's AnalyzedRichTextBox, and the database supplies
            // only RecordIndex, so the box must already hold that record's text for the number to
            // describe it.
            if (IsTextOverFlow(i_TextField) == true)
            {
                checkResult = new CDtCheckResult(DtCheckType.TextField_TextOverflow,
                    i_TextField, i_DataBase.RecordIndex);
            }

            return checkResult;
        }

        /// <summary>
        /// 指定画像情報の画像設定の設定に対する画像情報チェック結果を返す。
        /// </summary>
        public static CDtCheckResult
            GetImageFieldAtRecordImageFileCheckResult(
            CDtImageField i_ImageField, 
            CDtVariableDataBase i_DataBase)
        {
            CDtCheckResult checkResult = null;

            if (i_ImageField == null)
            {
                throw new CDtArgumentException("i_ImageField null", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
            }
            if (i_DataBase == null)
            {
                throw new CDtArgumentException("i_DataBase null", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
            }

            // With a closed database no lookup is made and null is returned.
            if (i_DataBase.IsOpened())
            {
                try
                {
                    // The returned path is discarded; only the exceptions from GetImagePath
                    // matter, each mapped to its own check type, and exceptions of any other type
                    // are not caught and reach the caller.
                    i_ImageField.GetImagePath(i_DataBase);
                }
                catch (CDtFileNotFoundException)
                {
                    checkResult = new CDtCheckResult(
                        DtCheckType.ImageField_FileNotFound, i_ImageField, i_DataBase.RecordIndex);
                }
                catch (CDtUnauthorizedAccessException)
                {
                    checkResult = new CDtCheckResult(
                        DtCheckType.ImageField_UnauthorizedAccess, i_ImageField, i_DataBase.RecordIndex);
                }
                catch (CDtFolderNotFoundException)
                {
                    checkResult = new CDtCheckResult(
                        DtCheckType.ImageField_FolderNotFound, i_ImageField, i_DataBase.RecordIndex);
                }
                catch (CDtNotSetFolderException)
                {
                    checkResult = new CDtCheckResult(
                        DtCheckType.ImageFIeld_NotSettingFolder, i_ImageField, i_DataBase.RecordIndex);
                }
                catch (CDtArgumentException)
                {
                    checkResult = new CDtCheckResult(
                        DtCheckType.ImageField_InvalidPath, i_ImageField, i_DataBase.RecordIndex);
                }
                catch (CDtNotSupportedImageException)
                {
                    checkResult = new CDtCheckResult(
                        DtCheckType.ImageField_OpenError, i_ImageField, i_DataBase.RecordIndex);
                }
            }

            return checkResult;
        }

        /// <summary>
        /// Concatenates, in order, the characters of every glyph run in one drawing group; a group
        /// without glyph runs gives an empty string.
        /// </summary>
        private static string GetDrawText(
            Selnevel.elroVo.DocumentModel.PDFModel.Variable.CDtDrawingGroup drawingGroup)
        {
            string text = "";

            if (drawingGroup == null)
            {
                throw new CDtArgumentException("drawingGroup null", "VRL", System.Reflection.MethodBase.GetCurrentMethod());
            }

            foreach (GlyphRunDrawing glyphRunDrawing in drawingGroup.GlyphRunDrawings)
            {
                for (int i = 0; i < glyphRunDrawing.GlyphRun.Characters.Count; i++)
                {
                    char c = glyphRunDrawing.GlyphRun.Characters[i];

                    text += c.ToString();
                }
            }

            return text;
        }

        /// <summary>
        /// Collects the Text of each Run inline in each paragraph of the box's document; other
        /// inline kinds add nothing, and a box without a document gives an empty string.
        /// </summary>
        private static string GetRunText(
            System.Windows.Controls.RichTextBox rtb)
        {
            string text = "";
            System.Windows.Documents.FlowDocument document = rtb.Document;

            if (document != null)
            {
                foreach (System.Windows.Documents.Paragraph paragraph in document.Blocks)
                {
                    if (paragraph != null)
                    {
                        foreach (System.Windows.Documents.Inline inline in paragraph.Inlines)
                        {
                            System.Windows.Documents.Run run = inline as System.Windows.Documents.Run;
                            if (run != null)
                            {
                                text += run.Text;
                            }
                        }
                    }
                }
            }

            return text;
        }

        /// <summary>
        /// Does the same concatenation as GetDrawText over a list of groups, in list order; the
        /// length of the result is what IsTextOverFlow compares with the run text.
        /// </summary>
        private static string GetDrawingText(
            List<Selnevel.elroVo.DocumentModel.PDFModel.Variable.CDtDrawingGroup> i_DrawingGroups)
        {
            string text = "";

            foreach (Selnevel.elroVo.DocumentModel.PDFModel.Variable.CDtDrawingGroup drawingGrp in i_DrawingGroups)
            {
                foreach (GlyphRunDrawing glyphRunDrawing in drawingGrp.GlyphRunDrawings)
                {
                    for (int i = 0; i < glyphRunDrawing.GlyphRun.Characters.Count; i++)
                    {
                        char c = glyphRunDrawing.GlyphRun.Characters[i];

                        text += c.ToString();
                    }
                }
            }

            return text;
        }

        private static bool IsTextOverFlow(CDtTextField i_TextField)
        {
            bool IsOverFlow = false;

            // The drawing groups are built from the field's AnalyzedRichTextBox, cast to UIElement
            // for the maker.
            List<Selnevel.elroVo.DocumentModel.PDFModel.Variable.CDtDrawingGroup> drawinggroupsList
                = Selnevel.elroVo.DocumentModel.PDFModel.Variable.CDtDrawingGroupMaker.GetDrawingGroupList(
                (System.Windows.UIElement)i_TextField.AnalyzedRichTextBox);

            List<Selnevel.elroVo.DocumentModel.PDFModel.Variable.CDtDrawingGroup> displayedDrawingGroupsList =
                new List<Selnevel.elroVo.DocumentModel.PDFModel.Variable.CDtDrawingGroup>();

            // Groups with no glyph runs are left out of the character count and the edge tests,
            // but the full list is still passed to the underline test at the end.
            foreach (Selnevel.elroVo.DocumentModel.PDFModel.Variable.CDtDrawingGroup drawingGroup in drawinggroupsList)
            {
                if (drawingGroup.GlyphRunDrawings.Count > 0)
                {
                    displayedDrawingGroupsList.Add(drawingGroup);
                }
            }

            string runText = GetRunText(i_TextField.AnalyzedRichTextBox);
            string drawText = GetDrawingText(displayedDrawingGroupsList);

            // If fewer characters were laid out than the runs hold, some text was not drawn; for
            // example, runs holding "ABCDE" against drawn "ABC" give 5 > 3 and overflow without
            // any edge test.
            if (runText.Length > drawText.Length)
            {
                IsOverFlow = true;
            }
            else
            {
                // Otherwise each displayed group is tested against the sides, the first group also
                // against the top and the last against the bottom; with a single group all three
                // tests apply, and the first hit ends the loop.
                for (int i = 0; i < displayedDrawingGroupsList.Count; ++i)
                {
                    Selnevel.elroVo.DocumentModel.PDFModel.Variable.CDtDrawingGroup drawingGroup = displayedDrawingGroupsList[i];

                    if (IsTextOverFlowAtSide(drawingGroup, i_TextField))
                    {
                        IsOverFlow = true;
                        break;
                    }

                    if (i == 0)
                    { 
                        //i==0の条件で文字切れエラーの判断を行う
                        if (IsTextOverFlowAtTop(drawingGroup, i_TextField))
                        {
                            IsOverFlow = true;
                            break;
                        }
                    }

                    if (i == displayedDrawingGroupsList.Count - 1 &&
                        IsTextOverFlowAtBottom(drawingGroup, i_TextField))
                    {
                        IsOverFlow = true;
                        break;
                    }
                }
            }

            // The underline test runs only when no other overflow was found.
            if (IsOverFlow == false)
            {
                IsOverFlow = Selnevel.elroVo.Editor.Variable.VariableLib.DrawInfo.CDtTextFieldDrawInfoWorker.IsUnderLineOverFlow(
                    drawinggroupsList, i_TextField);
            }

            return IsOverFlow;
        }

        /// <summary>
        /// The left edge is tested on the first glyph run only. The right edge is tested on the last
        /// glyph run.
        /// </summary>
        private static bool IsTextOverFlowAtSide(
            Selnevel.elroVo.DocumentModel.PDFModel.Variable.CDtDrawingGroup i_DrawingGroup,
            CDtTextField i_TextField)
        {
            bool IsOut = false;

            for (int i = 0; i < i_DrawingGroup.GlyphRunDrawings.Count; ++i)
            {
                System.Windows.Media.GlyphRunDrawing GlyphRunDrawing = i_DrawingGroup.GlyphRunDrawings[i];

                if (GlyphRunDrawing != null)
                {
                    // The left test compares the run's drawn bounds, shifted by the left padding,
                    // with its alignment box, both in the run's own coordinates. The padding in
                    // points is truncated to an integer before conversion, so 2.7 pt counts as 2
                    // pt.
                    System.Windows.Rect AlignmentBox = GlyphRunDrawing.GlyphRun.ComputeAlignmentBox();
                    System.Windows.Rect BoundingBox = GlyphRunDrawing.Bounds;
                    double PaddingLeft = iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel(
                        (int)i_TextField.FieldProperty.FieldPositionSetting.Padding.Left);

                    if (i == 0)
                    {
                        if ((BoundingBox.Left + PaddingLeft) < AlignmentBox.Left)
                        {
                            IsOut = true;
                            break;
                        }
                    }

                    if (i == (i_DrawingGroup.GlyphRunDrawings.Count - 1))
                    {
                        // LinePoint is converted to device pixels and taken off the box width,
                        // leaving the width the text may use.
                        double LinePoint = iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel(
                            iW.Common.Library.Data.CIwTypeConverter.DoubleToFixed(
                            i_TextField.FieldProperty.FieldDecorationSetting.LinePoint));

                        // The group offset moves the run's right edge into box coordinates. For
                        // example, offset 10 with bounds X 5 and width 100 gives 115; with
                        // ActualWidth 120 and a converted LinePoint of 8 the limit is 112, so the
                        // text overflows.
                        double X = i_DrawingGroup.OffsetPoint.X + (GlyphRunDrawing.Bounds.X + GlyphRunDrawing.Bounds.Width);
                        double WidthMax = i_TextField.AnalyzedRichTextBox.ActualWidth - LinePoint;

                        if (X > WidthMax)
                        {
                            IsOut = true;
                            break;
                        }
                    }
                }
            }

            return IsOut;
        }

        private static bool IsTextOverFlowAtTop(
            Selnevel.elroVo.DocumentModel.PDFModel.Variable.CDtDrawingGroup i_DrawingGroup,
            CDtTextField i_TextField)
        {
            bool IsOut = false;

            // Every glyph run in the group is tested, and one run above the edge is enough.
            for (int i = 0; i < i_DrawingGroup.GlyphRunDrawings.Count; ++i)
            {
                System.Windows.Media.GlyphRunDrawing GlyphRunDrawing = i_DrawingGroup.GlyphRunDrawings[i];

                if (GlyphRunDrawing != null)
                {
                    double PaddingTop = iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel(
                        (int)i_TextField.FieldProperty.FieldPositionSetting.Padding.Top);

                    // Bounds.Top is used without the group offset; for example, Top -6 with a top
                    // padding of 4 px gives -2, which counts as cut off.
                    if ((GlyphRunDrawing.Bounds.Top + PaddingTop) < 0)
                    {
                        IsOut = true;
                        break;
                    }
                }
            }

            return IsOut;
        }

        private static bool IsTextOverFlowAtBottom(
            Selnevel.elroVo.DocumentModel.PDFModel.Variable.CDtDrawingGroup i_DrawingGroup,
            CDtTextField i_TextField)
        {
            bool IsOut = false;

            for (int i = 0; i < i_DrawingGroup.GlyphRunDrawings.Count; ++i)
            {
                System.Windows.Media.GlyphRunDrawing GlyphRunDrawing = i_DrawingGroup.GlyphRunDrawings[i];

                if (GlyphRunDrawing != null)
                {
                    double LinePoint = iW.Common.Library.Data.CIwUnitConverter.PtToDevPixel(
                        iW.Common.Library.Data.CIwTypeConverter.DoubleToFixed(
                        i_TextField.FieldProperty.FieldDecorationSetting.LinePoint));

                    // The run's bottom is moved into box coordinates and compared with the height
                    // left after LinePoint; for example, offset Y 20, Top 0 and Height 70 give 90,
                    // above a limit of 88 from ActualHeight 96 and LinePoint 8.
                    double Y = i_DrawingGroup.OffsetPoint.Y + (GlyphRunDrawing.Bounds.Top + GlyphRunDrawing.Bounds.Height);
                    double HeightMax = i_TextField.AnalyzedRichTextBox.ActualHeight - LinePoint;

                    if (Y > HeightMax)
                    {
                        IsOut = true;
                        break;
                    }
                }
            }

            return IsOut;
        }
    }
}
