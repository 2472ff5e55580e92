/*
 * Builds draw-info objects for text and image fields from each field's position and decoration
 * settings, for a later renderer. ConvertTextField and ConvertImageField each start with
 * setFieldDrawInfo, which fills the shared part (clip frame, border, background, rotation,
 * transparency). They then add the type-specific part: glyph and line data from the text box's
 * drawing groups, or an image rectangle computed from the image file's size. Coordinates are whole
 * points with y growing upward, so a field's bottom edge is Top minus Height. Text conversion may
 * set a static flag on CDtTextFieldDrawInfoWorker that affects its later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.DocumentModel.PDFModel.Variable;
using DtFieldDrawInfo = Selnevel.elroVo.DocumentModel.PDFModel.Variable.CDtFieldDrawInfo;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using Selnevel.elroVo.Editor.Variable.VariableLib.Common;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;
using System.IO;
using Selnevel.elroVo.DocumentModel.PDFModel;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.DrawInfo
{
    /// <summary>
    /// フィールド描画情報を作成する機能を提供します。
    /// </summary>
    internal class CDtFieldDrawInfoConverter
    {
        #region [テキストフィールド]

        /// <summary>
        /// <para>引数：textField: CDtTextField 対象フィールド</para>
        /// <para>戻り値：CDtTextFieldDrawInfo テキストフィールド描画情報</para>
        /// <para>機能：テキストフィールド描画情報を作成して返す</para>
        /// </summary>
        internal static CDtTextFieldDrawInfo ConvertTextField( CDtTextField textField)
        {
            // The common frame data is set before the text data; the two methods write different
            // members of the draw info, so neither overwrites the other.
            CDtTextFieldDrawInfo textFieldDrawInfo = new CDtTextFieldDrawInfo();
            // Fills clip frame, border, background, rotation and transparency; the text branch
            // there clips to the whole field rectangle.
            setFieldDrawInfo(textFieldDrawInfo, textField);
            setTextFieldDrawInfo(textFieldDrawInfo, textField);
            return textFieldDrawInfo;
        }

        /// <summary>
        /// <para>引数：i_TextField: CDtTextField 対象フィールド</para>
        /// <para>戻り値：なし</para>
        /// <para>機能：テキスト描画情報を作成し、描画情報に格納する</para>
        /// </summary>
        private static void setTextFieldDrawInfo(CDtTextFieldDrawInfo textFieldDrawInfo, CDtTextField i_TextField)
        {
            // The try/finally makes sure the end-of-function log entry is written even when a step
            // below throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);

                // One combined list in drawing order plus two typed lists; every glyph or line
                // item ends up in the combined list and in exactly one typed list.
                List<CDtDrawData> tmpDrawDataList = new List<CDtDrawData>();
                List<CDtGlyphData> tmpGlyphDataList = new List<CDtGlyphData>();
                List<CDtLineData> tmpLineDataList = new List<CDtLineData>();

                //テキスト描画グループリスト取得
                List<CDtDrawingGroup> drawingGroupList = CDtDrawingGroupMaker.GetDrawingGroupList(i_TextField.AnalyzedRichTextBox);
                // The as-cast yields null for a non-text property; GetDrawDataList then fails when
                // it reads FieldPositionSetting from it.
                CDtTextFieldProperty textFieldProperty = i_TextField.FieldProperty as CDtTextFieldProperty;
                //均等割り付けで描画のため、文字ごとに一つのデータにしなければならない
                bool existTextAlignmentIsJustify = ExistTextAlignmentIsJustify(i_TextField.AnalyzedRichTextBox);
                // Results from each group are appended in group order, so the combined list keeps
                // the text box's visual drawing order.
                foreach (CDtDrawingGroup drawingGroup in drawingGroupList)
                {
                    // The glyph and line lists are passed in and filled by GetDrawDataList as a
                    // side effect, across all groups.
                    tmpDrawDataList.AddRange(GetDrawDataList(textFieldProperty, drawingGroup, existTextAlignmentIsJustify, tmpGlyphDataList, tmpLineDataList));
                }

                //描画情報を格納する
                textFieldDrawInfo.DrawDataList = tmpDrawDataList;
                // Glyph data and line data are stored both inside DrawDataList and in these typed
                // lists, so both views refer to the same objects.
                textFieldDrawInfo.GlyphDataCollection = tmpGlyphDataList;
                textFieldDrawInfo.LineDataList = tmpLineDataList;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// 指定したリッチテキストボックスに紐づけられている RotateTransform の回転角度取得
        /// 存在しない場合、0を返却する
        /// </summary>
        /// <param name="i_RichTextBox">対象のリッチテキストボックス</param>
        /// <returns>回転角度をラジアンにしたもの</returns>
        private static double GetRichTextBoxRadian(RichTextBox i_RichTextBox)
        {
            // Starts at zero so a text box with no TransformGroup, or one without a
            // RotateTransform, reports no rotation.
            double ret = 0;

            // Only a TransformGroup is examined; a RotateTransform set directly as RenderTransform
            // fails this cast and the result stays 0.
            TransformGroup tg = i_RichTextBox.RenderTransform as TransformGroup;
            if (tg != null)
            {
                // The loop does not stop at the first match, so with several RotateTransforms the
                // last one's angle is returned.
                foreach (Transform tf in tg.Children)
                {
                    RotateTransform rt = tf as RotateTransform;
                    if (rt != null)
                    {
                        // Degrees to radians, e.g. an Angle of 90 gives 90 / 180 * π = π/2.
                        ret = rt.Angle / 180 * Math.PI;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// 描画データリストを、フィールド設定情報を元に座標変換して返却
        /// </summary>
        /// <param name="i_TextFieldProperty">テキストフィールドのプロパティ</param>
        /// <param name="i_DrawingGroup">描画情報グループ</param>
        /// <param name="i_ExistTextAlignmentIsJustify">均等割付が使用されている場合はtrue、使用されていない場合はfalse</param>
        /// <param name="m_GlyphDataList">[ out] 描画情報グループから変換したグリフデータリスト</param>
        /// <param name="m_LineDataList">[out] 描画情報グループから変換したラインデータリスト</param>
        /// <returns>描画データのリスト</returns>
        private static List<CDtDrawData> GetDrawDataList(CDtTextFieldProperty i_TextFieldProperty, CDtDrawingGroup i_DrawingGroup, bool i_ExistTextAlignmentIsJustify,
                                                         List<CDtGlyphData> m_GlyphDataList, List<CDtLineData> m_LineDataList)
        {
            // Same logging pattern as setTextFieldDrawInfo: the end entry is written even if a
            // worker call throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);

                // Holds this group's items only; the caller concatenates the groups.
                List<CDtDrawData> ret = new List<CDtDrawData>();

                // Each child of the WPF DrawingGroup is either a glyph run (text) or a geometry
                // (underlines and similar lines); other drawing types are ignored.
                for (int i = 0; i < i_DrawingGroup.DrawingGroup.Children.Count; i++)
                {
                    // Both casts are tried on each child; at most one succeeds because the two
                    // drawing types are distinct classes.
                    GlyphRunDrawing grd;
                    GeometryDrawing gd;

                    // GlyphRunから文字描画格納情報を取得
                    grd = i_DrawingGroup.DrawingGroup.Children[i] as GlyphRunDrawing;
                    // A glyph run is positioned relative to the group's offset; that offset is
                    // copied into a new Point for the worker calls.
                    if (grd != null)
                    {
                        // The group's offset is passed so the worker can turn glyph positions into
                        // positions inside the field.
                        Point pt = new Point(i_DrawingGroup.OffsetPoint.X, i_DrawingGroup.OffsetPoint.Y);

                        //描画をお互いの文字の外枠居合わせに行うモード
                        if (!GetdrawEachCharactorMode())
                        {
                            //均等割付の場合、同じ単語で描画し、バラバラに描画して見栄え良くするため、これ以上での描画はここでは行わない
                            //さらに、分離したGlyphRunからグリフデータを取得するため、均等割付が存在する場合は先にこの処理を行う。
                            if (i_ExistTextAlignmentIsJustify)
                            {
                                //単語ごとに分ける
                                IList<CDtGlyphData> wordUnitGlyphData = CDtTextFieldDrawInfoWorker.GetGlyphDataUnitOfWord(i_TextFieldProperty.FieldPositionSetting, pt, grd);
                                // With justify alignment each word is a separate glyph data entry,
                                // so words can be spaced independently across the line.
                                foreach (CDtGlyphData wordGlyphData in wordUnitGlyphData)
                                {
                                    // Each word goes to both lists so the typed list and the
                                    // combined list stay in step.
                                    m_GlyphDataList.Add(wordGlyphData);
                                    ret.Add(wordGlyphData);
                                }
                            }
                            else
                            {
                                //描画位置を取得し、フィールドからの位置に変換 + 単語に分割した場合配置はずれるため全体を一括で描画
                                CDtGlyphData glyphData = CDtTextFieldDrawInfoWorker.GetGlyphData(i_TextFieldProperty.FieldPositionSetting, pt, grd);
                                // A null result from GetGlyphData is skipped rather than stored,
                                // so neither list ever contains null glyph entries.
                                if (glyphData != null)
                                {
                                    // The whole run is kept as one entry in this branch, so
                                    // character placement within it stays as WPF laid it out.
                                    m_GlyphDataList.Add(glyphData);
                                    ret.Add(glyphData);
                                }
                            }
                        }
                        //通常描画モード
                        else
                        {
                            //何も考えずに通常通り文字を一文字ずつ描画する
                            CDtTextFieldDrawInfoWorker.DrawEachCharactorMode = true;

                            //単語ごとに分ける・・・　CDtTextFieldDrawInfoWorker.GetGlyphDataUnitOfWord のメソッドで文字ごとにフォントの種類、サイズ、色を判定してくれる
                            IList<CDtGlyphData> wordUnitGlyphData = CDtTextFieldDrawInfoWorker.GetGlyphDataUnitOfWord(i_TextFieldProperty.FieldPositionSetting, pt, grd);
                            // In per-character mode the same word-splitting call is used
                            // regardless of justify, after the static worker flag is set.
                            foreach (CDtGlyphData wordGlyphData in wordUnitGlyphData)
                            {
                                // As in the other branches, every entry is added to both the glyph
                                // list and the combined list.
                                m_GlyphDataList.Add(wordGlyphData);
                                ret.Add(wordGlyphData);
                            }

                        }
                    }
                    //コンテントが線の場合
                    if (i_DrawingGroup.DrawingGroup.Children[i] is GeometryDrawing)
                    {
                        // GeometryDrawingから線描画格納情報を取得
                        gd = i_DrawingGroup.DrawingGroup.Children[i] as GeometryDrawing;
                        // The is-check above already guarantees the cast succeeds, so this null
                        // test never fails in practice.
                        if (gd != null)
                        {
                            // Unlike glyphs, the line call receives the group's OffsetPoint
                            // directly rather than a copied Point.
                            CDtLineData ld = CDtTextFieldDrawInfoWorker.GetLineData(i_TextFieldProperty.FieldPositionSetting, i_DrawingGroup.OffsetPoint, gd);
                            // A null line result is dropped, so lines the worker cannot convert
                            // produce no entry.
                            if (ld != null)
                            {
                                // Lines go into the same combined list as glyphs, interleaved in
                                // child order.
                                m_LineDataList.Add(ld);
                                ret.Add(ld);
                            }
                        }
                    }
                }

                // An empty DrawingGroup gives an empty list, which adds nothing to the caller's
                // lists.
                return ret;
            }
            finally
            {
                // Written on both normal return and exception, matching the start entry.
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);
            }

        }

        /// <summary>
        /// <para>文字を個別に描画するモードかの有無を取得する</para>
        /// </summary>
        private static bool GetdrawEachCharactorMode()
        {
            // Per-character drawing is off unless a default property exists and enables it.
            bool ret = false; //個別描画は無効にしておく

            // When DefaultProperty is null the method returns false instead of throwing.
            CDtDefaultProperty defaultProperty = CDtDefaultSetting.DefaultProperty;
            if (defaultProperty != null)
            {
                // The configured value is taken as is; no other source can override it here.
                ret = defaultProperty.DrawEachCharactorMode;
            }
            // Read on every glyph run, so a change to the default setting affects subsequent runs
            // within the same conversion.
            return ret;
        }

        /// <summary>
        /// <para>引数：i_RichTextBox: System.Windows.RichTextBox 対象リッチテキストボックス</para>
        /// <para>戻り値：bool テキスト位置揃えで均等割付が存在する場合はtrue、それ以外は false</para>
        /// <para>機能：テキスト位置揃えで均等割付が存在するかを判定する</para>
        /// </summary>
        private static bool ExistTextAlignmentIsJustify(RichTextBox i_RichTextBox)
        {
            // Stays false for a null document and for a document where nothing is justified.
            bool ret = false;
            // Any exception is logged and the current value returned, so this check never lets an
            // exception propagate.
            try
            {
                // The document-level alignment is checked first, since a justified document makes
                // per-block checks unnecessary.
                FlowDocument fd = i_RichTextBox.Document;
                // A null document falls through and false is returned.
                if (fd != null)
                {
                    //ドキュメント全体のTextAlignment
                    if (fd.TextAlignment == TextAlignment.Justify)
                    {
                        // Set only here or just before the break below, so the return value
                        // reflects the first justified match found.
                        ret = true;
                    }
                    else
                    {
                        //各部分のTextAlignment
                        foreach (Block bl in fd.Blocks)
                        {
                            // Each block is cast to Paragraph; a block of another kind, such as a
                            // list or table, throws InvalidCastException, which the catch handles.
                            if (((Paragraph)bl).TextAlignment == TextAlignment.Justify)
                            {
                                // The first justified paragraph is enough, so the loop stops.
                                ret = true;
                                break;
                            }
                        }
                    }
                }
                // Returned only after the whole scan finishes without an exception.
                return ret;
            }
            catch (Exception ex)
            {
                // Reaching here means ret is still false, because ret only becomes true just
                // before leaving the loop.
                CDtDefines.Logger.LogErrorException(ex);
                // After an exception the caller treats the text as not justified.
                return ret;
            }
        }

        #endregion

        #region [イメージフィールド]

        /// <summary>
        /// <para>引数：imageField: CDtImageField 対象フィールド</para>
        /// <para>戻り値：CDtImageFieldDrawInfo イメージフィールド描画情報</para>
        /// <para>機能：イメージフィールド描画情報を作成して返す</para>
        /// </summary>
        internal static CDtImageFieldDrawInfo ConvertImageField(CDtImageField imageField, CDtVariableDataBase i_DataBase, TellExportImageExceptionHandler i_TellExportImageExceptionHandler)
        {
            // Same order as the text path: common frame data first, then image-specific data.
            CDtImageFieldDrawInfo imageFieldDrawInfo = new CDtImageFieldDrawInfo();
            // For image fields this also builds the clip frame inset by padding and line width.
            setFieldDrawInfo(imageFieldDrawInfo, imageField);
            // The exception handler is passed on and also stored on the draw info.
            setImageFieldDrawInfo(imageFieldDrawInfo, imageField, i_DataBase, i_TellExportImageExceptionHandler);
            // The returned object's ImageData may be null if sizing failed or the handler
            // swallowed an error.
            return imageFieldDrawInfo;
        }

        /// <summary>
        /// <para>引数：i_ImageField: CDtImageField 対象フィールド</para>
        /// <para>戻り値：なし</para>
        /// <para>機能：イメージ描画情報を作成し、描画情報に格納する</para>
        /// </summary>
        private static void setImageFieldDrawInfo(CDtImageFieldDrawInfo imageFieldDrawInfo, CDtImageField i_ImageField, CDtVariableDataBase i_DataBase, TellExportImageExceptionHandler i_TellExportImageExceptionHandler)
        {
            // Created up front because CreateImageFieldDrawInfo fills this instance through its
            // ref parameter rather than creating one.
            CDtImageData tmpImageData = new CDtImageData();
            // The handler decides per exception whether to continue without the image or abort the
            // conversion.
            var callbackImageException = i_TellExportImageExceptionHandler;
            // Any failure in path lookup, file reading or image decoding is caught here.
            try
            {
                // On success the data holds corner points and the file path; the method can also
                // replace it with null when the frame is too small.
                CreateImageFieldDrawInfo(i_ImageField, i_DataBase, ref tmpImageData);
            }
            catch (Exception ex)
            {
                // The exception is logged before the handler is consulted, so it is recorded even
                // when it is rethrown.
                CDtDefines.Logger.LogErrorException(ex);
                // A true return means the error is tolerated: the field is kept but has no image
                // data.
                if (callbackImageException(ex))
                {
                    // Null image data tells later drawing to skip the picture while still drawing
                    // frame and background.
                    tmpImageData = null;
                }
                else
                {
                    // A bare throw rethrows the original exception with its stack trace intact.
                    throw;
                }
            }

            //描画情報として保持しておく
            imageFieldDrawInfo.ImageData = tmpImageData;
            // Kept on the draw info so later stages can report image errors through the same
            // handler.
            imageFieldDrawInfo.CallbackImageException = callbackImageException;
        }

        /// <summary>
        /// Computes where the image is placed inside the field, in points, from the scaling mode
        /// and the X/Y alignment settings.
        /// </summary>
        private static void CreateImageFieldDrawInfo(CDtImageField i_ImageField, CDtVariableDataBase i_DataBase, ref CDtImageData m_ImageData)
        {
            // The path comes from the field via the variable database, so it can differ per data
            // record.
            string imgPath = i_ImageField.GetImagePath(i_DataBase);
            // Throws NullReferenceException if the property is not an image field property; the
            // caller's catch then applies.
            CDtImageSetting tmpImageSetting = (i_ImageField.GetProperty() as CDtImageFieldProperty).ImageSetting;
            CDtFieldPositionSetting tmpFieldPositionSetting = i_ImageField.GetProperty().FieldPositionSetting;
            CDtFieldDecorationSetting tmpFieldDecotarionSetting = i_ImageField.GetProperty().FieldDecorationSetting;

            System.Drawing.Image img = null;
            // The file is opened read-only; the stream is closed once the using block ends, and
            // only the image size is read afterwards.
            using (System.IO.FileStream fs = new FileStream(imgPath, FileMode.Open, FileAccess.Read))
            {
                img = System.Drawing.Image.FromStream(fs);
            }

            //画像の最初のデータ
            int orgWidthPt = CIwUnitConverter.DevPixelToPt(img.Size.Width);
            int orgHeightPt = CIwUnitConverter.DevPixelToPt(img.Size.Height);

            //描画位置
            int posLeft = CIwUnitConverter.DevPixelToPt(0);
            int posTop = CIwUnitConverter.DevPixelToPt(0);
            int srcPosLeft = CIwUnitConverter.DevPixelToPt(0);
            int srcPosTop = CIwUnitConverter.DevPixelToPt(0);

            //画像のサイズ
            int imageWidthPt = CIwUnitConverter.DevPixelToPt(0);
            int imageHeightPt = CIwUnitConverter.DevPixelToPt(0);

            //線幅
            int linePoint = CIwTypeConverter.DoubleToFixed(tmpFieldDecotarionSetting.LinePoint);

            switch (tmpImageSetting.MagniAndReduc)
            {
                // Zoom keeps the aspect ratio and fits the image inside the inner frame.
                case DtMagniAndReduc.Zoom:
                    {
                        //画像の縦横比率
                        double ratio = (CIwUnitConverter.PtToDevPixel(orgHeightPt) / CIwUnitConverter.PtToDevPixel(orgWidthPt));

                        //枠の縦横長さ
                        int frameWidthPt = (int)tmpFieldPositionSetting.Width - (int)tmpFieldPositionSetting.Padding.Left - (int)tmpFieldPositionSetting.Padding.Right - (linePoint * 2);
                        int frameHeightPt = (int)tmpFieldPositionSetting.Height - (int)tmpFieldPositionSetting.Padding.Top - (int)tmpFieldPositionSetting.Padding.Bottom - (linePoint * 2);

                        //枠の縦横長さはマイナスではありえない
                        //これはイメージフィールドが 線フィールド化 してる場合である。
                        double frameWidthDevPixel = CIwUnitConverter.PtToDevPixel(frameWidthPt);
                        double frameHeightDevPixel = CIwUnitConverter.PtToDevPixel(frameHeightPt);
                        // A negative inner size means padding plus border exceed the field; null
                        // image data means no image is drawn and no exception is raised.
                        if (frameWidthDevPixel < 0 || frameHeightDevPixel < 0)
                        {
                            m_ImageData = null;
                            return;
                        }

                        //枠の縦横比率
                        double frameRatio = frameHeightDevPixel / frameWidthDevPixel;

                        //画像が枠より比率が大きい場合
                        if (ratio < frameRatio)
                        {
                            // The width fills the frame exactly; the height is derived through
                            // pixel conversion.
                            imageWidthPt = frameWidthPt;
                            imageHeightPt = CIwUnitConverter.DevPixelToPt((CIwUnitConverter.PtToDevPixel(frameWidthPt) * ratio));
                        }
                        else
                        {
                            // Otherwise the height fills the frame and the width is height ÷
                            // ratio, e.g. ratio 2 in a square frame gives about half the frame
                            // width.
                            imageWidthPt = CIwUnitConverter.DevPixelToPt((CIwUnitConverter.PtToDevPixel(frameHeightPt) / ratio));
                            imageHeightPt = frameHeightPt;
                        }
                    }
                    break;

                // Stretch fills the inner frame exactly, ignoring the image's aspect ratio.
                case DtMagniAndReduc.Stretch:
                    {
                        //枠の縦横長さ
                        imageWidthPt = (int)tmpFieldPositionSetting.Width - (int)tmpFieldPositionSetting.Padding.Left - (int)tmpFieldPositionSetting.Padding.Right - (linePoint * 2);
                        imageHeightPt = (int)tmpFieldPositionSetting.Height - (int)tmpFieldPositionSetting.Padding.Top - (int)tmpFieldPositionSetting.Padding.Bottom - (linePoint * 2);
                        // As with Zoom, a negative inner size drops the image instead of producing
                        // an inverted rectangle.
                        if (imageWidthPt < 0 || imageHeightPt < 0)
                        {
                            m_ImageData = null;
                            return;
                        }
                    }
                    break;

                // Clip keeps the original size; anything outside the field is removed by the clip
                // frame from setFieldDrawInfo.
                case DtMagniAndReduc.Clip:
                    {
                        imageWidthPt = orgWidthPt;
                        imageHeightPt = orgHeightPt;
                    }
                    break;
            }

            //描画位置X
            switch (tmpImageSetting.ImagePositionX)
            {
                // srcPosLeft is the right edge, stored later as RightBottom.X; each case keeps
                // right minus left equal to imageWidthPt.
                case DtImagePositionX.Left:
                    // Left-aligned: the image starts just inside the left padding and border.
                    posLeft = (int)tmpFieldPositionSetting.Left + (int)tmpFieldPositionSetting.Padding.Left + linePoint;
                    srcPosLeft = posLeft + imageWidthPt;
                    break;
                // Centre: half the inner width minus half the image width, added to the left inner
                // edge; this case subtracts the border once and offsets by half of it.
                case DtImagePositionX.Center:
                    {
                        double frameWidthPt = CIwUnitConverter.PtToDevPixel((int)tmpFieldPositionSetting.Width - (int)tmpFieldPositionSetting.Padding.Left - (int)tmpFieldPositionSetting.Padding.Right - linePoint);
                        double imageWidthDevPixel = CIwUnitConverter.PtToDevPixel(imageWidthPt);
                        // Each half is converted separately, so rounding may place the image a
                        // point off from exact centre.
                        posLeft = (int)tmpFieldPositionSetting.Left + (int)tmpFieldPositionSetting.Padding.Left + linePoint / 2 + (CIwUnitConverter.DevPixelToPt(frameWidthPt / 2) - CIwUnitConverter.DevPixelToPt(imageWidthDevPixel / 2));
                        srcPosLeft = posLeft + imageWidthPt;
                    }
                    break;
                // Right-aligned: the right edge is set first from the field's right inner edge,
                // then the left edge is derived.
                case DtImagePositionX.Right:
                    {
                        srcPosLeft = (int)tmpFieldPositionSetting.Left + (int)tmpFieldPositionSetting.Width - (int)tmpFieldPositionSetting.Padding.Right - linePoint;
                        posLeft = srcPosLeft - imageWidthPt;
                    }
                    break;
            }

            //描画位置Y
            switch (tmpImageSetting.ImagePositionY)
            {
                // srcPosTop is the bottom edge; because y grows upward the bottom is posTop minus
                // the image height.
                case DtImagePositionY.Up:
                    {
                        // The top is placed just below the top padding and border, found by
                        // subtracting from Top.
                        posTop = (int)tmpFieldPositionSetting.Top - (int)tmpFieldPositionSetting.Padding.Top - linePoint;
                        srcPosTop = posTop - imageHeightPt;
                    }
                    break;
                // Vertical centre mirrors the horizontal case with signs flipped for the upward y
                // axis.
                case DtImagePositionY.Center:
                    {
                        double frameHeightPt = CIwUnitConverter.PtToDevPixel((int)tmpFieldPositionSetting.Height - (int)tmpFieldPositionSetting.Padding.Top - (int)tmpFieldPositionSetting.Padding.Bottom - linePoint);
                        double imageHeightDevPixel = CIwUnitConverter.PtToDevPixel(imageHeightPt);
                        posTop = (int)tmpFieldPositionSetting.Top - (int)tmpFieldPositionSetting.Padding.Top - linePoint / 2 - CIwUnitConverter.DevPixelToPt(frameHeightPt / 2) + (CIwUnitConverter.DevPixelToPt(imageHeightDevPixel / 2));
                        srcPosTop = posTop - imageHeightPt;
                    }
                    break;
                // Bottom-aligned: the bottom edge sits just above the bottom padding and border,
                // and the top is bottom plus height.
                case DtImagePositionY.Down:
                    {
                        srcPosTop = (int)tmpFieldPositionSetting.Top - (int)tmpFieldPositionSetting.Height + (int)tmpFieldPositionSetting.Padding.Bottom + linePoint;
                        posTop = srcPosTop + imageHeightPt;
                    }
                    break;
            }

            // データ設定
            m_ImageData.LeftTop = new System.Drawing.Point(posLeft, posTop);
            m_ImageData.RightBottom = new System.Drawing.Point(srcPosLeft, srcPosTop);
            // The path is kept so the renderer can load the file again when drawing.
            m_ImageData.ImageFilePath = imgPath;
        }

        #endregion

        #region [フィールド情報 ]  フィールド情報は、テキスト、イメージフィールドことなる情報があるが、ベース描画部分は同じ

        /// <summary>
        /// <para>引数：i_Field: CDtField 対象フィールド</para>
        /// <para>戻り値：なし</para>
        /// <para>機能：フィールドの描画情報を作成し、描画情報に格納する</para>
        /// </summary>
        private static void setFieldDrawInfo(DtFieldDrawInfo fieldDrawInfo, CDtField i_Field)
        {
            // Both settings are read from the field property, so a field without a property throws
            // here.
            CDtFieldPositionSetting tmpFieldPositionSetting = i_Field.FieldProperty.FieldPositionSetting;
            CDtFieldDecorationSetting tmpFieldDecotarionSetting = i_Field.FieldProperty.FieldDecorationSetting;
            CDtRectData tmpClipFrame = null;
            CDtRectData tmpFieldFrame = null;
            CDtRectData tmpBackGround = null;
            double tmpRadian = 0;
            System.Drawing.Point tmpRotateCenter = new System.Drawing.Point();
            // Default of 1 is always replaced below by 1 − Opacity.
            double tmpTransparency = 1;

            //クリッピング設定は、おそらくテキストの場合に必要なので、場合分けして情報を設定する
            tmpClipFrame = new CDtRectData();    //クリッピング枠データ
            //テキストフィールドのクリッピングは、外がわの枠で対応し内側は文字描画時にはみ出しをケアするイメージ
            if (i_Field is CDtTextField)
            {
                // Text clips to the whole outer field rectangle, border included; the bottom edge
                // is Top minus Height.
                tmpClipFrame.LeftTop = new System.Drawing.Point((int)tmpFieldPositionSetting.Left, (int)tmpFieldPositionSetting.Top);
                tmpClipFrame.RightBottom = new System.Drawing.Point((int)tmpFieldPositionSetting.Left + (int)tmpFieldPositionSetting.Width, (int)tmpFieldPositionSetting.Top - (int)tmpFieldPositionSetting.Height);
            }
            //イメージの場合、
            else
            {
                // Image fields clip to the inner area, inset by padding and border width on each
                // side.
                int linePoint = CIwTypeConverter.DoubleToFixed(tmpFieldDecotarionSetting.LinePoint);     //線の太さ
                int width = (int)tmpFieldPositionSetting.Left + (int)tmpFieldPositionSetting.Padding.Left + linePoint;
                int height = (int)tmpFieldPositionSetting.Top - (int)tmpFieldPositionSetting.Padding.Top - linePoint;
                int rightBottomWidth = (int)tmpFieldPositionSetting.Left + (int)tmpFieldPositionSetting.Width - (int)tmpFieldPositionSetting.Padding.Right - linePoint;
                int rightButtomHeight = (int)tmpFieldPositionSetting.Top - (int)tmpFieldPositionSetting.Height + (int)tmpFieldPositionSetting.Padding.Bottom + linePoint;

                // If padding and border exceed the width, the right edge is raised to the left
                // edge, giving a zero-width clip instead of an inverted one.
                if (width > rightBottomWidth)
                {
                    rightBottomWidth = width;
                }
                // Likewise the top is lowered to the bottom when the inset exceeds the height,
                // giving a zero-height clip.
                if (rightButtomHeight > height)
                {
                    height = rightButtomHeight;
                }

                tmpClipFrame.LeftTop = new System.Drawing.Point(width, height);
                tmpClipFrame.RightBottom = new System.Drawing.Point(rightBottomWidth, rightButtomHeight);
            }

            // Border width is zero unless a border is drawn, so the background inset below is zero
            // when there is no border.
            int defLinePoint = CIwUnitConverter.DevPixelToPt(0);

            //フィールド枠情報
            if (String.IsNullOrEmpty(tmpFieldDecotarionSetting.LineColor) || tmpFieldDecotarionSetting.LineStyleCollection.Count() == 0)
            {
                tmpFieldFrame = null;
            }
            else if (tmpFieldDecotarionSetting.LineStyleCollection.Count() == 1 && tmpFieldDecotarionSetting.LineStyleCollection[0] == 0)
            {
                tmpFieldFrame = null;
            }
            else
            {
                tmpFieldFrame = new CDtRectData(); //フィールド枠データ
                // Only when a border exists is its width used, both for the frame and to inset the
                // background.
                defLinePoint = CIwTypeConverter.DoubleToFixed(tmpFieldDecotarionSetting.LinePoint);
                tmpFieldFrame.LeftTop = new System.Drawing.Point((int)tmpFieldPositionSetting.Left, (int)tmpFieldPositionSetting.Top);
                // The border follows the full outer rectangle; the bottom is Top minus Height.
                tmpFieldFrame.RightBottom = new System.Drawing.Point((int)tmpFieldPositionSetting.Left + (int)tmpFieldPositionSetting.Width, (int)tmpFieldPositionSetting.Top - (int)tmpFieldPositionSetting.Height);
                tmpFieldFrame.Width = defLinePoint;
                // Converted to the packed BGR integer form from GetColor.
                tmpFieldFrame.Color = GetColor(tmpFieldDecotarionSetting.LineColor);
                tmpFieldFrame.StyleCollection = tmpFieldDecotarionSetting.LineStyleCollection;
            }

            //背景情報
            //背景色が無い場合、完全透明(#00XXXXXX)の場合、背景ははっきりとは出せないので描画は行わない
            if (String.IsNullOrEmpty(tmpFieldDecotarionSetting.Background) || tmpFieldDecotarionSetting.Background.StartsWith("#00", StringComparison.OrdinalIgnoreCase))
            {
                tmpBackGround = null;
            }
            else
            {
                tmpBackGround = new CDtRectData();   //背景データ
                tmpBackGround.Color = GetColor(tmpFieldDecotarionSetting.Background);              //背景色
                // The alpha value from the same colour string is kept separately, because GetColor
                // drops it.
                tmpBackGround.TransParency = GetTransParency(tmpFieldDecotarionSetting.Background);//背景の透明度
                // The background sits inside the border by defLinePoint on each side, so it does
                // not cover the border.
                tmpBackGround.LeftTop = new System.Drawing.Point((int)tmpFieldPositionSetting.Left + defLinePoint, (int)tmpFieldPositionSetting.Top - defLinePoint);
                tmpBackGround.RightBottom = new System.Drawing.Point((int)tmpFieldPositionSetting.Left + (int)tmpFieldPositionSetting.Width - defLinePoint, (int)tmpFieldPositionSetting.Top - (int)tmpFieldPositionSetting.Height + defLinePoint);
            }

            //回転角度
            tmpRadian = (tmpFieldPositionSetting.Angle / 180 * Math.PI);

            //回転の中心点
            tmpRotateCenter = new System.Drawing.Point(((int)tmpFieldPositionSetting.Left + ((int)tmpFieldPositionSetting.Width / 2)),
                                        ((int)tmpFieldPositionSetting.Top - ((int)tmpFieldPositionSetting.Height / 2)));

            //透明度
            tmpTransparency = 1 - tmpFieldDecotarionSetting.Opacity;

            // データ設定
            fieldDrawInfo.ClipFrame = tmpClipFrame;
            fieldDrawInfo.FieldFrame = tmpFieldFrame;
            fieldDrawInfo.BackGround = tmpBackGround;
            fieldDrawInfo.Radian = tmpRadian;
            fieldDrawInfo.RotateCenter = tmpRotateCenter;
            fieldDrawInfo.Transparency = tmpTransparency;
        }

        /// <summary>
        /// <para>引数：i_htmlColor: string Html色を表すテキスト</para>
        /// <para>戻り値：int 光三原色を表す値</para>
        /// <para>機能：Html色を表すテキストを int 型の光三原色を表す値に変換して返す</para>
        /// </summary>
        private static int GetColor(string i_htmlColor)
        {
            // Parses HTML colour text such as a #RRGGBB value or a named colour; text it cannot
            // parse throws.
            System.Drawing.Color colorData = System.Drawing.ColorTranslator.FromHtml(i_htmlColor);
            // Packs the colour as 0x00BBGGRR with alpha dropped; #FF8000 gives (0 << 16) + (128 <<
            // 8) + 255 = 33023.
            return (colorData.B << 16) + (colorData.G << 8) + (colorData.R);
        }

        /// <summary>
        /// <para>引数：i_htmlColor: string Html色を表すテキスト</para>
        /// <para>戻り値：int 透明度を表す値</para>
        /// <para>機能：Html色を表すテキストから色情報から透明度情報のみを取得して返す</para>
        /// </summary>
        private static int GetTransParency(string i_htmlColor)
        {
            // Parses the same way as GetColor, so both calls accept the same strings.
            System.Drawing.Color colorData = System.Drawing.ColorTranslator.FromHtml(i_htmlColor);
            // The alpha channel from 0 to 255; a six-digit #RRGGBB colour has alpha 255.
            return colorData.A;
        }

        #endregion
    }
}
