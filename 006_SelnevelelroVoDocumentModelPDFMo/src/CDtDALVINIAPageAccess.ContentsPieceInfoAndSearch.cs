/*
 * Builds page drawing objects for stamp, line, polyline and polygon annotations through a contents
 * editor, and wraps a piece-info dictionary and a word search manager. A stamp without rotation
 * gets its frame shape and text objects clipped one by one; a rotated stamp instead has every
 * object it created grouped by edit object number, then moved, rotated, moved back and clipped
 * once as a group. In both wrapper classes, library API exceptions are passed to
 * SupportCPDFLAPIException while any other exception is logged and rethrown. GetSearchCount must
 * succeed before GetSearchQuadInfo, because it stores the word list that GetSearchQuadInfo uses to
 * name the matched word.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;
    /// <summary>
    /// cnPLの以下のリソースをラップするページ層クラス
    /// 使用者は、このクラス経由以外でリソースをコントロールしてはならない
    /// 
    /// アサーションが好ましくないもの
    /// ・CNPLに直接定義されているエラーのチェック
    /// </summary>
    internal partial class CDtDALVINIAPageAccess : CDtPDFError
    {
        /// <summary>
        /// 内部サブルーチンクラス
        /// </summary>
        private static partial class CDtSubroutine
        {
            /// <summary>
            /// ハンコのコンテンツを作成する
            /// </summary>
            /// <param name="i_stampAnnotationInfo">ハンコのアノテーション情報</param>
            /// <param name="i_pageSize">ページサイズ</param>
            /// <param name="i_contentsEditorAccess">編集コンテンツの生成アクセス</param>
            /// <param name="i_clipArea">表示領域</param>
            public static void CreateTextStampContents(
                CDtStampAnnotationInfo i_stampAnnotationInfo, Size i_pageSize, CDtDALVINIAContentsEditorAccess i_contentsEditorAccess, Rect i_clipArea)
            {
                //回転の情報が無い場合                
                int groupingIndex = 0;
                // For a rotated stamp, the current edit object number is saved before any object
                // is created. It becomes the first id of the later group, and its difference from
                // a second GetEditObjectNumber call gives how many objects this method added.
                if (i_stampAnnotationInfo.RotateAngle != 0)
                {
                    //グループ化するために、グループ化対象の最終番号を保持する
                    groupingIndex = i_contentsEditorAccess.GetEditObjectNumber();
                }

                //ボーダーの取得
                CIwDALVINIAFixedRect borderRect = null;
                // When the text stamp's BorderRect is empty, borderRect stays null and is passed
                // as null to whichever shape creator runs below.
                if (!i_stampAnnotationInfo.PDFTextStampInfo.BorderRect.IsEmpty)
                {
                    // The stamp border is converted with the page size into the rectangle type
                    // that the editor's shape creators take.
                    borderRect = CDtDALVINIAAccessCommon.ConvertToCPDFLCircumRect(
                        CDtDALVINIAAnnotationAccess.GetStampBorderRect(i_stampAnnotationInfo), i_pageSize);
                }

                //円・長方形・角丸長方形系の描画
                CDtDALVINIAEditObjectAccess editObjectAccess = null;
                // CircumFigureType selects the frame shape. Any value not listed creates no frame,
                // so editObjectAccess stays null until the text loop assigns it.
                switch (i_stampAnnotationInfo.CircumFigureType)
                {
                    case StampBoxTypes.Oval:
                    // Round is drawn with the same ellipse as Oval.
                    case StampBoxTypes.Round:
                        editObjectAccess = i_contentsEditorAccess.CreateEditEllipse(
                            borderRect,
                            i_stampAnnotationInfo.BorderlineStyle, i_stampAnnotationInfo.BorderlineWidth, i_stampAnnotationInfo.StrokeColor24Bit, i_stampAnnotationInfo.FillColor24Bit,
                            i_stampAnnotationInfo.TransStroke, i_stampAnnotationInfo.TransFill);
                        // Each object is clipped on its own only when there is no rotation. With a
                        // rotation, the clip is set once on the group after it has been moved and
                        // rotated.
                        if (i_stampAnnotationInfo.RotateAngle == 0)
                        {
                            editObjectAccess.SetClipArea(i_clipArea, i_pageSize);
                        }
                        break;
                    case StampBoxTypes.Square:
                        // Square uses the same arguments as the ellipse case and only calls a
                        // different creator.
                        editObjectAccess = i_contentsEditorAccess.CreateEditRect(
                            borderRect,
                            i_stampAnnotationInfo.BorderlineStyle, i_stampAnnotationInfo.BorderlineWidth, i_stampAnnotationInfo.StrokeColor24Bit, i_stampAnnotationInfo.FillColor24Bit,
                            i_stampAnnotationInfo.TransStroke, i_stampAnnotationInfo.TransFill);
                        if (i_stampAnnotationInfo.RotateAngle == 0)
                        {
                            editObjectAccess.SetClipArea(i_clipArea, i_pageSize);
                        }
                        break;
                    case StampBoxTypes.RoundSquare:
                        // RoundSquare also passes the text stamp's SquareRadius, which the other
                        // two shapes do not take.
                        editObjectAccess = i_contentsEditorAccess.CreateEditRoundRect(
                            borderRect,
                            i_stampAnnotationInfo.BorderlineStyle, i_stampAnnotationInfo.BorderlineWidth, i_stampAnnotationInfo.StrokeColor24Bit, i_stampAnnotationInfo.FillColor24Bit,
                            i_stampAnnotationInfo.TransStroke, i_stampAnnotationInfo.TransFill, i_stampAnnotationInfo.PDFTextStampInfo.SquareRadius);
                        if (i_stampAnnotationInfo.RotateAngle == 0)
                        {
                            editObjectAccess.SetClipArea(i_clipArea, i_pageSize);
                        }
                        break;
                    default:
                        break;
                }

                //テキスト部分のみ選択的に引数リストを取得
                foreach (CDtPDFTextInfo inTxt in i_stampAnnotationInfo.PDFTextStampInfo.PDFTextInfoList)
                {
                    // Each text entry becomes a separate edit object, and editObjectAccess is
                    // overwritten on every pass.
                    editObjectAccess = i_contentsEditorAccess.CreateEditText(inTxt, i_pageSize);

                    // A null result ends the loop, so the remaining text entries are skipped.
                    // Objects created before that point still count toward the rotation group.
                    if (editObjectAccess == null)
                    {
                        // break leaves only the foreach, so the rotation block below still runs on
                        // whatever was created.
                        break;
                    }

                    if (i_stampAnnotationInfo.RotateAngle == 0)
                    {
                        editObjectAccess.SetClipArea(i_clipArea, i_pageSize);
                    }
                }

                //回転の情報がある場合
                if (i_stampAnnotationInfo.RotateAngle != 0)
                {
                    //回転させるグループ化のインデックスを取得する
                    var groupingTarget = i_contentsEditorAccess.GetEditObjectNumber() - groupingIndex;
                    // With zero new objects, no group is created, so there is no rotation and no
                    // clip. Otherwise the group is moved by the reference coordinate (X, -Y),
                    // rotated by RotateAngle, moved by getRotateQuantity's result, and then
                    // clipped.
                    if (groupingTarget != 0)
                    {
                        //グループ化する番号を取得
                        var ids = new int[groupingTarget];
                        // Ids are consecutive numbers starting at the saved number. Example: a
                        // saved number of 5 and a current number of 8 give groupingTarget 3 and
                        // ids {5, 6, 7}.
                        var id = groupingIndex;
                        for (var i = 0; i < groupingTarget; ++i)
                        {
                            ids[i] = id;
                            ++id;
                        }

                        //グループ化
                        editObjectAccess = null;
                        // The returned access stands for the whole group, so the move, rotate and
                        // clip calls that follow act on every grouped object together.
                        editObjectAccess = i_contentsEditorAccess.CreateGroup(ids);

                        //回転の中心位置を求める
                        var quad = CDtPDFModelCommon.ConvertPixcelQuad(editObjectAccess.GetEditObjectBBox());
                        // The rotation reference point comes from the stamp's RotatePoint and the
                        // group's bounding box converted to a pixel quad, with the page size. It
                        // is converted from device pixels to points before each move.
                        var referenceCoordinate =
                            CDtDALVINIAAccessCommon.CalculateErrcoordinate(i_stampAnnotationInfo.RotatePoint, quad,
                                                                       i_pageSize);

                        //回転させるグループを移動
                        editObjectAccess.MoveEditObject((IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(referenceCoordinate.X), (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(referenceCoordinate.Y * -1));

                        //回転させるグループを回転
                        editObjectAccess.SetRotate((IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_stampAnnotationInfo.RotateAngle));

                        //回転した分の量を求める
                        var rotateQuantity = getRotateQuantity(i_stampAnnotationInfo.RotateAngle, referenceCoordinate);

                        //回転させるグループを回転した分戻す
                        editObjectAccess.MoveEditObject((IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(rotateQuantity.X), (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(rotateQuantity.Y));

                        //クリッピングエリアの設定
                        if (i_stampAnnotationInfo.ClipRect != Rect.Empty)
                        {
                            // A non-empty ClipRect replaces the clip with its intersection with
                            // ExternalRect. Per WPF, Rect.Intersect gives Rect.Empty when the two
                            // do not overlap. Rect is a struct, so reassigning the parameter
                            // leaves the caller's value unchanged.
                            i_clipArea = Rect.Intersect(i_stampAnnotationInfo.ClipRect, i_stampAnnotationInfo.ExternalRect);
                        }
                        // The clip is applied only after the moves and the rotation have been
                        // applied to the group.
                        editObjectAccess.SetClipArea(i_clipArea, i_pageSize);
                    }
                }
            }

            /// <summary>
            /// 直線のコンテンツを作成する
            /// </summary>
            /// <param name="i_lineAnnotationInfo">直線図形のアノテーション情報</param>
            /// <param name="i_pageSize">ページサイズ</param>
            /// <param name="i_contentsEditorAccess">編集コンテンツの生成アクセス</param>
            /// <param name="i_clipArea">表示領域</param>
            public static void CreateLineContents(
                CDtLineAnnotationInfo i_lineAnnotationInfo, Size i_pageSize, CDtDALVINIAContentsEditorAccess i_contentsEditorAccess, Rect i_clipArea)
            {
                // Copies the annotation's line settings into a line info object that
                // CreateEditLine consumes.
                var lineInfo = new CDtPDFLineInfo();
                lineInfo.LineStyle = i_lineAnnotationInfo.LineStyle;
                // The line width is converted from points to device pixels here, while the
                // polyline and polygon methods pass their widths through unchanged.
                lineInfo.LineWidth = CDtDataConvertCommon.ConvertPointToDevPixel(i_lineAnnotationInfo.LineWidth);
                lineInfo.LineStrokeColor24Bit = i_lineAnnotationInfo.LineStrokeColor24Bit;
                lineInfo.TransLineStroke = i_lineAnnotationInfo.TransLineStroke;
                lineInfo.StartPoint = i_lineAnnotationInfo.StartPoint;
                lineInfo.EndPoint = i_lineAnnotationInfo.EndPoint;

                // The created line is clipped right away. This method has no rotation handling.
                var editObjectAccess = i_contentsEditorAccess.CreateEditLine(lineInfo, i_pageSize);
                editObjectAccess.SetClipArea(i_clipArea, i_pageSize);
            }

            /// <summary>
            /// 結合直線のコンテンツを作成する
            /// </summary>
            /// <param name="i_polylineAnnotationInfo">結合直線図形のアノテーション情報</param>
            /// <param name="i_pageSize">ページサイズ</param>
            /// <param name="i_contentsEditorAccess">編集コンテンツの生成アクセス</param>
            /// <param name="i_clipArea">表示領域</param>
            public static void CreatePolylineContents(
                CDtPolylineAnnotationInfo i_polylineAnnotationInfo, Size i_pageSize, CDtDALVINIAContentsEditorAccess i_contentsEditorAccess, Rect i_clipArea)
            {
                // Polyline data is mapped into the shared poly-shape info, the same type that
                // CreatePolygonContents builds.
                var polyShape = new CDtPDFPolyShapeInfo();
                polyShape.LineStyle = i_polylineAnnotationInfo.LineStyle;
                polyShape.LineWidth = i_polylineAnnotationInfo.LineWidth;
                polyShape.LineStrokeColor24Bit = i_polylineAnnotationInfo.LineStrokeColor24Bit;
                polyShape.TransStroke = i_polylineAnnotationInfo.TransLineStroke;
                // false leaves the shape open and sets no fill, which is the only difference in
                // shape flags from the polygon method.
                polyShape.IsClosedFigure = false;
                // Vertices are copied in their given order into the shape's own list, so the path
                // follows the annotation's vertex order.
                foreach (Point inVertices in i_polylineAnnotationInfo.VerticesPositions)
                {
                    polyShape.VerticesPositions.Add(inVertices);
                }

                var editObjectAccess = i_contentsEditorAccess.CreateEditPolyShape(polyShape, i_pageSize);
                editObjectAccess.SetClipArea(i_clipArea, i_pageSize);
            }

            /// <summary>
            /// 多角形のコンテンツを作成する
            /// </summary>
            /// <param name="i_polygonAnnotationInfo">多角形図形のアノテーション情報</param>
            /// <param name="i_pageSize">ページサイズ</param>
            /// <param name="i_contentsEditorAccess">編集コンテンツの生成アクセス</param>
            /// <param name="i_clipArea">表示領域</param>
            public static void CreatePolygonContents(
                CDtPolygonAnnotationInfo i_polygonAnnotationInfo, Size i_pageSize, CDtDALVINIAContentsEditorAccess i_contentsEditorAccess, Rect i_clipArea)
            {
                // Polygon data uses the border style, width and colours, and unlike the polyline
                // it also sets fill colour and fill transparency.
                var polyShape = new CDtPDFPolyShapeInfo();
                polyShape.LineStyle = i_polygonAnnotationInfo.BorderlineStyle;
                polyShape.LineWidth = i_polygonAnnotationInfo.BorderlineWidth;
                polyShape.LineStrokeColor24Bit = i_polygonAnnotationInfo.StrokeColor24Bit;
                polyShape.FillColor24Bit = i_polygonAnnotationInfo.FillColor24Bit;
                polyShape.TransStroke = i_polygonAnnotationInfo.TransStroke;
                polyShape.TransFill = i_polygonAnnotationInfo.TransFill;
                // true closes the figure, so the last vertex is joined back to the first.
                polyShape.IsClosedFigure = true;
                foreach (Point inVertices in i_polygonAnnotationInfo.VerticesPositions)
                {
                    polyShape.VerticesPositions.Add(inVertices);
                }

                var editObjectAccess = i_contentsEditorAccess.CreateEditPolyShape(polyShape, i_pageSize);
                editObjectAccess.SetClipArea(i_clipArea, i_pageSize);
            }

            /// <summary>
            /// 回転の量を取得する
            /// </summary>
            /// <param name="i_rotateAngle">回転の角度</param>
            /// <param name="i_basePosition">元の座標</param>
            /// <returns>回転の量</returns>
            private static Point getRotateQuantity(double i_rotateAngle, Point i_basePosition)
            {
                // RotateAngle is in degrees and is converted to radians for Math.Cos and Math.Sin.
                var rotateAngle = i_rotateAngle * Math.PI / 180;
                var cosAngle = Math.Cos(rotateAngle);
                var sinAngle = Math.Sin(rotateAngle);

                // For a base point (x, y) this returns (y·sin − x·cos, y·cos + x·sin). At 0° it
                // gives (−x, y), which exactly undoes the caller's first move of (x, −y). At 90°
                // with (10, 20) it gives about (20, 10).
                return new Point((i_basePosition.Y * sinAngle) - (i_basePosition.X * cosAngle),
                                 (i_basePosition.Y * cosAngle) + (i_basePosition.X * sinAngle));
            }
        }
    }

    /// <summary>
    /// cnPLの以下のリソースをラップするページ層クラス
    /// 使用者は、このクラス経由以外でリソースをコントロールしてはならない
    /// 
    /// アサーションが好ましくないもの
    /// ・CNPLに直接定義されているエラーのチェック
    /// </summary>
    internal class CDtDALVINIAPieceInfoAccess : CDtPDFError
    {
        /// <summary>
        /// ピース情報の辞書
        /// </summary>
        private CIwDALVINIAPieceInfo m_dalviniaPieceInfo;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="i_dalviniaPieceInfo">ピース情報の辞書</param>
        /// <param name="i_parent">親エラー</param>
        internal CDtDALVINIAPieceInfoAccess(CIwDALVINIAPieceInfo i_dalviniaPieceInfo, CDtPDFError i_parent)
            : base(i_parent)
        {
            // The dictionary is stored as given, and every member of this class calls into it.
            m_dalviniaPieceInfo = i_dalviniaPieceInfo;
        }

        /// <summary>
        /// 存在チェック
        /// </summary>
        /// <param name="i_pieceInfoKey">ピース情報のキー</param>
        /// <returns>存在の有無</returns>
        internal bool IsKeyExists(string i_pieceInfoKey)
        {
            // false is also the result when an API exception is passed to SupportCPDFLAPIException
            // and that call returns.
            bool ret = false;
            try
            {
                // The key is passed through unchanged to the library's IsKeyExist.
                ret = m_dalviniaPieceInfo.IsKeyExist(i_pieceInfoKey);
            }
            catch (CIwAPIException ex)
            {
                // Library API errors are forwarded for handling instead of being logged here.
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                // Other exceptions are logged, then rethrown with throw; so their original stack
                // trace is kept.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return ret;
        }

        /// <summary>
        /// PieceInfoデータ（文字列）取得
        /// </summary>
        /// <param name="i_pieceInfoKey">ピース情報のキー</param>
        /// <returns>ピース情報のデータ</returns>
        internal string GetPieceInfoData(string i_pieceInfoKey)
        {
            // string.Empty is returned if the API call fails and the forwarded handler returns.
            string ret = string.Empty;
            try
            {
                // A one-byte buffer is passed by ref, and GetData may replace it with the stored
                // bytes.
                byte[] data = { 0x00 };
                m_dalviniaPieceInfo.GetData(i_pieceInfoKey, ref data);

                // The bytes are decoded as UTF-16 little-endian through Encoding.Unicode, so the
                // stored data must use that encoding to read back correctly.
                ret = System.Text.Encoding.Unicode.GetString(data);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return ret;
        }

        /// <summary>
        /// PieceInfoデータ(Bates)取得
        /// </summary>
        /// <returns>Batesのピース情報</returns>
        internal CIwBatesNumberData GetBatesNumberData()
        {
            CIwBatesNumberData retData = null;
            try
            {
                // The object is created before the call and filled through ref. It is set back to
                // null only when the data is missing.
                retData = new CIwBatesNumberData();
                m_dalviniaPieceInfo.GetData(ref retData);
            }
            catch (CIwAPIException exDalvinia)
            {
                // GetCPDFLErrorCode fills err from the exception. Its boolean result decides
                // whether the error still needs to be forwarded.
                IwErrorCode err = 0;
                
                // The result is named assert and is cleared below for the one error code that is
                // not treated as a failure.
                var assert = GetCPDFLErrorCode(exDalvinia, ref err);

                // 存在しなかったらnullでリターンとする
                if (assert && err == IwErrorCode.DalviniaErrorNoValue)
                {
                    // A missing value, DalviniaErrorNoValue, is not an error here. The caller gets
                    // null and nothing is forwarded.
                    retData = null;
                    assert = false;
                }

                // Any other recognised code is forwarded. If GetCPDFLErrorCode returned false,
                // nothing is forwarded and the filled object is returned.
                if (assert)
                {
                    SupportCPDFLAPIException(exDalvinia);
                }
            }
            catch (Exception exSys)
            {
                CDtDefines.LOGGER.LogErrorException(exSys);
                throw;
            }

            return retData;
        }

        /// <summary>
        /// piece infoの削除
        /// </summary>
        /// <param name="i_pieceInfoKey">ピース情報のキー</param>
        internal void RemovePieceInfoData(string i_pieceInfoKey)
        {
            try
            {
                // The key is handed to the library's RemoveData, and any API error from it is
                // forwarded below.
                m_dalviniaPieceInfo.RemoveData(i_pieceInfoKey);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// PieceInfoデータ（バイナリ）取得
        /// </summary>
        /// <param name="i_pieceInfoKey">ピース情報のキー</param>
        /// <returns>ピース情報のデータ</returns>
        internal byte[] GetPieceInfoDataByte(string i_pieceInfoKey)
        {
            // The buffer is declared outside the try, so after a forwarded API error the method
            // returns this one-byte array unless GetData had already replaced it.
            byte[] data = { 0x00 };
            try
            {
                // Unlike GetPieceInfoData, the raw bytes are returned with no text decoding.
                m_dalviniaPieceInfo.GetData(i_pieceInfoKey, ref data);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return data;
        }
    }

    /// <summary>
    /// cnPLの以下のリソースをラップするページ層クラス
    /// 使用者は、このクラス経由以外でリソースをコントロールしてはならない
    /// 
    /// アサーションが好ましくないもの
    /// ・CNPLに直接定義されているエラーのチェック
    /// </summary>
    internal class CDtDALVINIASearchManagerAccess : CDtPDFError
    {
        /// <summary>
        /// dalviNia SearchManagerへのアクセス
        /// </summary>
        private CIwDALVINIASearchManager m_dalviniaSearchManager;

        /// <summary>
        /// 検索ワードのリスト
        /// </summary>
        private IList<string> m_wordList;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="i_dalviniaSearchManager">dalviNia SearchManagerへのアクセス</param>
        /// <param name="i_parent">親エラー</param>
        internal CDtDALVINIASearchManagerAccess(CIwDALVINIASearchManager i_dalviniaSearchManager, CDtPDFError i_parent)
            : base(i_parent)
        {
            // The word list is not set here. It stays null until GetSearchCount completes, and
            // SearchPageNumber starts at 0.
            m_dalviniaSearchManager = i_dalviniaSearchManager;
            SearchPageNumber = 0;
        }

        /// <summary>
        /// 検索確認ページの取得
        /// </summary>
        internal int SearchPageNumber
        {
            get;
            private set;
        }

        /// <summary>
        /// 検索数の取得
        /// </summary>
        /// <param name="i_pageNumber">検索ページ番号</param>
        /// <param name="i_wordList">検索ワードリスト</param>
        /// <param name="i_mode">検索モード</param>
        /// <param name="i_option">検索オプション</param>
        /// <returns>検索数</returns>
        internal int GetSearchCount(int i_pageNumber, IList<string> i_wordList, DtSearchMode i_mode, DtSearchOption i_option)
        {
            // 0 is returned when an API exception is forwarded and the handler returns.
            int retVal = 0;
            try
            {
                //パラメータをCPDFL用へ変換
                var words = new String[i_wordList.Count];
                // The library takes a string array, so the list is copied into one of the same
                // length.
                i_wordList.CopyTo(words, 0);

                // Any DtSearchMode other than Any or Exact keeps the MatchAny default.
                IwSearchMode mode = IwSearchMode.MatchAny;
                switch (i_mode)
                {
                    case DtSearchMode.Any:
                        mode = IwSearchMode.MatchAny;
                        break;
                    case DtSearchMode.Exact:
                        mode = IwSearchMode.MatchExact;
                        break;
                }

                IwSearchOption option = IwSearchOption.None;
                // CaseSensitive maps directly, and Multiscript maps to IgnoreKanaType. The two
                // checks below can add more flags on top of these.
                if (i_option.HasFlag(DtSearchOption.CaseSensitive))
                {
                    option |= IwSearchOption.CaseSensitive;
                }
                if (i_option.HasFlag(DtSearchOption.Multiscript))
                {
                    option |= IwSearchOption.IgnoreKanaType;
                }
                // IgnoreWidth is set unless NotIgnoreWidth is given, and CaseSensitive unless
                // IgnoreCapitalSmallAlphabet is given. With no options, both IgnoreWidth and
                // CaseSensitive are set.
                if (!i_option.HasFlag(DtSearchOption.NotIgnoreWidth))
                {
                    option |= IwSearchOption.IgnoreWidth;
                }
                // Example: CaseSensitive | NotIgnoreWidth gives CaseSensitive only.
                // IgnoreCapitalSmallAlphabet alone gives IgnoreWidth only, so case is ignored.
                if (!i_option.HasFlag(DtSearchOption.IgnoreCapitalSmallAlphabet))
                {
                    option |= IwSearchOption.CaseSensitive;
                }

                // 検索
                m_dalviniaSearchManager.SearchWord((uint)i_pageNumber, words, mode, option);

                // 件数の取得
                retVal = (int)m_dalviniaSearchManager.GetNumWords();
                
                //検索したページを記録
                SearchPageNumber = i_pageNumber;

                //検索ワードを保持
                m_wordList = new List<string>(i_wordList);
            }
            catch (CIwAPIException ex)
            {
                // The page number and the word list are saved only after SearchWord and
                // GetNumWords succeed. After a forwarded error they keep the values from the
                // previous search.
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return retVal;
        }

        /// <summary>
        /// 検索された文字位置情報の取得
        /// </summary>
        /// <param name="i_wordIndex">取得するインデックス情報</param>
        /// <param name="i_pageSize">ページサイズ</param>
        /// <returns>検索された文字位置情報</returns>
        internal CDtManuscriptTextSearchInfo GetSearchQuadInfo(int i_wordIndex, Size i_pageSize)
        {
            CDtManuscriptTextSearchInfo retVal = null;

            try
            {
                //cnPLAPI使用
                uint wordIndex = 0;
                // GetQuad returns the quads of the hit at i_wordIndex and sets wordIndex through
                // ref to the position of the matched word in the searched list.
                var result = m_dalviniaSearchManager.GetQuad((uint)i_wordIndex, ref wordIndex);

                // Quadの変換
                var quads = new List<CDtQuad>();
                // Each returned quad has its four corners converted with the page size into WPF
                // points, and the quads keep their order.
                foreach (var info in result)
                {
                    var quad = new CDtQuad();
                    quad.LeftTop = CDtPDFModelCommon.ConvertToWPFPoint(info.DQuad.TopLeftX, info.DQuad.TopLeftY, i_pageSize);
                    quad.RightTop = CDtPDFModelCommon.ConvertToWPFPoint(info.DQuad.TopRightX, info.DQuad.TopRightY, i_pageSize);
                    quad.LeftBottom = CDtPDFModelCommon.ConvertToWPFPoint(info.DQuad.BottomLeftX, info.DQuad.BottomLeftY, i_pageSize);
                    quad.RightBottom = CDtPDFModelCommon.ConvertToWPFPoint(info.DQuad.BottomRightX, info.DQuad.BottomRightY, i_pageSize);
                    quads.Add(quad);
                }

                // wordIndex is used to index m_wordList, which is set only by a successful
                // GetSearchCount, so that call must come first. The raw quads and the converted
                // ones are both passed on.
                retVal = new CDtManuscriptTextSearchInfo(i_wordIndex, result, quads, m_wordList[(int)wordIndex]);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return retVal;
        }
    }
}
