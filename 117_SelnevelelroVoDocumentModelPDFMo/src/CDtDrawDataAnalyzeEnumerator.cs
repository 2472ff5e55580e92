/*
 * Turns one page's annotation markup, a XAML string whose root is a Grid, into annotation info
 * objects, one per call. The constructor only stores the page number, the media and crop boxes,
 * the zoom and the offset. Start parses the markup into live WPF elements inside a hidden window
 * and takes an enumerator over the root grid's children. Each MoveNextPieceInfoAnnotationsData
 * call then advances that enumerator and sends the next annotation grid to a per-type analyzer,
 * leaving the result in CurrentPieceInfoData; End closes the window. Every step that touches WPF
 * elements runs directly on an STA caller and otherwise through the application dispatcher.
 */
namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.IO;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using System.Windows.Threading;
    using System.Xml;
    using iW.Wrapper.CPDFL;
    using iW.Wrapper.CPDFL.Common;

    /// <summary>
    /// Calls must come in the order Start, then MoveNextPieceInfoAnnotationsData until it returns
    /// false, then End. Before Start the enumerator is null, so MoveNextPieceInfoAnnotationsData
    /// returns false at once.
    /// </summary>
    public class CDtDrawDataAnalyzeEnumerator {
        /// <summary>
        /// Hidden host window for m_rootGrid, so the parsed elements get a layout pass and text
        /// boxes have a real ActualHeight when the analyzers read it. It is replaced on every Start
        /// and closed by End.
        /// </summary>
        private Window        m_backgroundWin  = null;
        /// <summary>
        /// Grid parsed from m_drawData; its direct children are the annotations that are
        /// enumerated.
        /// </summary>
        private Grid          m_rootGrid       = null;

        /// <summary>
        /// Enumerator over m_rootGrid.Children, created at the end of delelopXaml and null until
        /// Start has run.
        /// </summary>
        IEnumerator m_annotationEnumerator  = null;
        String m_drawData      = null;
        Rect   m_mediaBox      = Rect.Empty;
        Rect   m_cropBox       = Rect.Empty;
        double m_zoomRate      = System.Double.MinValue;
        Point  m_drawOffset    = new System.Windows.Point(0, 0);
        Int32  m_pageID        = System.Int32.MinValue;
        /// <summary>
        /// Set only when the enumerator has no more children. It lets the loop in
        /// MoveNextPieceInfoAnnotationsData tell a child that produced nothing apart from the end
        /// of the collection.
        /// </summary>
        private bool m_NomoreAnnotation = false;

        /// <summary>
        /// Info built by the last move, or null after a move that reached the end without finding
        /// an annotation.
        /// </summary>
        public CDtAbstractAnnotationInfo CurrentPieceInfoData {get; private set;}

        /// <summary>
        /// Only stores its arguments; nothing is parsed until Start. The page number, i_offset and
        /// i_expandRatio are copied onto every info produced, and the two boxes shift grid
        /// coordinates according to page rotation in getAnnotationPosition.
        /// </summary>
        public CDtDrawDataAnalyzeEnumerator(int i_pageID
                                          , string i_drawData
                                          , Rect i_mediaBox
                                          , Rect i_cropBox
                                          , double i_expandRatio
                                          , Point i_offset) {
            this.m_annotationEnumerator = null;

            this.m_pageID = i_pageID;
            this.m_drawData = i_drawData;
            this.m_mediaBox = i_mediaBox;
            this.m_cropBox = i_cropBox;
            this.m_zoomRate = i_expandRatio;
            this.m_drawOffset = i_offset;
        }

        public bool MoveNextPieceInfoAnnotationsData() {
            if(null == this.m_annotationEnumerator) {
                return false;
            }

            // Dispatcher.CurrentDispatcher belongs to the calling thread, so this is the caller's
            // own apartment state.
            ApartmentState state = System.Windows.Threading.Dispatcher.CurrentDispatcher.Thread.GetApartmentState();
            // Cleared before each search so that the flag describes only this call.
            this.m_NomoreAnnotation = false;
            // Repeats while a child yields no info, which covers non-annotation grids, electronic
            // seals, collapsed grids and unhandled types, and stops when one yields data or the
            // children run out. Example: with children [seal, rectangle], the first pass leaves
            // the result null and the flag false, so a second pass analyses the rectangle and the
            // loop ends.
            do {
                if(ApartmentState.STA == state) {
                    this.nextPieceInfoAnnotationsData();
                } else {
                    AnalyzeOneAnnotationHandler moveNextAnnotation = new AnalyzeOneAnnotationHandler(this.nextPieceInfoAnnotationsData);
                    System.Windows.Application.Current.Dispatcher.Invoke(moveNextAnnotation);
                }
            } while (null == this.CurrentPieceInfoData && !this.m_NomoreAnnotation);

            // The loop can only end with a null result when the enumerator is exhausted, so false
            // here means no annotations are left.
            if(null == this.CurrentPieceInfoData) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the element tree and a new enumerator, so a second Start restarts enumeration
        /// from the first annotation.
        /// </summary>
        public void Start() {
            ApartmentState state = System.Windows.Threading.Dispatcher.CurrentDispatcher.Thread.GetApartmentState();
            if(ApartmentState.STA == state) {
                this.delelopXaml();
            } else {
                StartDataAnalyzeHandler load = new StartDataAnalyzeHandler(this.delelopXaml);
                // Dispatcher.Invoke blocks until delelopXaml has finished on the UI thread, so the
                // enumerator is ready when Start returns.
                System.Windows.Application.Current.Dispatcher.Invoke(load);
            }
        }
        
        /// <summary>
        /// Only closes the host window. m_rootGrid and the enumerator stay assigned, so further
        /// moves still read from the same tree.
        /// </summary>
        public void End() {
            ApartmentState state = System.Windows.Threading.Dispatcher.CurrentDispatcher.Thread.GetApartmentState();
            if(ApartmentState.STA == state) {
                this.releaseXaml();
            } else {
                EndDataAnalyzeHandler old = new EndDataAnalyzeHandler(this.releaseXaml);
                System.Windows.Application.Current.Dispatcher.Invoke(old);
            }
        }

        /// <summary>
        /// (変更)画像のSourceがダウンロードされないバグ対応
        /// </summary>
        private void delelopXaml() {
            // Closes the window left by an earlier Start, so each instance keeps at most one
            // hidden window open.
            if(null != this.m_backgroundWin) {
                this.m_backgroundWin.Close();
                this.m_backgroundWin = null;
            }

            // Image sources are rewritten before parsing, so each existing local image file is
            // loaded as a BitmapImage with CacheOption OnLoad.
            string xaml = changeImageData(this.m_drawData);

            this.m_rootGrid = new Grid();

            // The markup is read through an XmlReader over the rewritten string. The cast needs
            // the root element to be a Grid.
            XmlReader xaml_xmlReader = XmlReader.Create(new StringReader(xaml));
            this.m_rootGrid = (Grid)XamlReader.Load(xaml_xmlReader);
            xaml_xmlReader.Close();
        
            this.m_backgroundWin = new Window();

            // 背景だが、透明で表示しない。
            this.m_backgroundWin.WindowStyle = WindowStyle.None;
            // WPF allows a transparent window only with WindowStyle None, and both properties are
            // set before Show.
            this.m_backgroundWin.AllowsTransparency = true;
            this.m_backgroundWin.Background = Brushes.Transparent;
            this.m_backgroundWin.Opacity = 0.0;
            this.m_backgroundWin.WindowState = WindowState.Minimized;
            this.m_backgroundWin.ShowInTaskbar = false;
            this.m_backgroundWin.Content = this.m_rootGrid;
            // Showing the window and calling UpdateLayout runs measure and arrange, so the later
            // analyzers read laid-out sizes such as a TextBox ActualHeight.
            this.m_backgroundWin.Show();
            this.m_backgroundWin.UpdateLayout();
        
            // Only the direct children of the root grid are enumerated; each annotation grid is
            // one child.
            this.m_annotationEnumerator = this.m_rootGrid.Children.GetEnumerator();
        }

        /// <summary>
        /// XMLを加工して、画像を表示可能にする
        /// </summary>
        /// <param name="xaml">変更前のXaml文字列</param>
        /// <returns>変更後のXaml文字列</returns>
        private static string changeImageData(string xaml) {
            // LoadXml throws on malformed markup, and the exception leaves Start with no
            // enumerator built.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xaml);

            //画像ありなら、画像のSource情報を、Xamlの形式に変換して、
            //ImageのSourceプロパティに代入する
            XmlNodeList listImage = doc.GetElementsByTagName(AnnotationElementNames.Image.ToString());
            // Each Image whose Source names an existing file gets that attribute replaced by a
            // property element. Example: Source "a.png" becomes an Image.Source child holding a
            // BitmapImage with UriSource "a.png" and CacheOption "OnLoad".
            foreach (XmlNode imageNode in listImage) {
                XmlAttributeCollection collection = imageNode.Attributes;
                string uriStr = collection.GetNamedItem(AnnotationAttributeNames.Source.ToString()).InnerText;
                // Sources that are not existing files keep their plain attribute and are parsed
                // unchanged.
                if (true == File.Exists(uriStr)) {
                    collection.RemoveNamedItem(AnnotationAttributeNames.Source.ToString());
                    // The new elements take the root element's namespace URI, so XamlReader
                    // resolves Image.Source and BitmapImage as WPF names.
                    XmlElement sourceElement = doc.CreateElement("Image.Source", doc.DocumentElement.NamespaceURI);
                    XmlNode sourceNode = imageNode.AppendChild(sourceElement);
                    XmlElement bitmapElement = doc.CreateElement("BitmapImage", doc.DocumentElement.NamespaceURI);
                    bitmapElement.SetAttribute("UriSource", uriStr);
                    // OnLoad makes the bitmap read the whole file while the image is loading.
                    bitmapElement.SetAttribute("CacheOption", "OnLoad");
                    sourceNode.AppendChild(bitmapElement);
                }
            }

            // OuterXml returns the whole modified document as the string that XamlReader then
            // parses.
            return doc.OuterXml;
        }

        /// <summary>
        /// Does nothing when no window is open, so End may be called more than once or before
        /// Start.
        /// </summary>
        private void releaseXaml() {
            if(null != this.m_backgroundWin) {
                this.m_backgroundWin.Close();
                this.m_backgroundWin = null;
            }
        }
        
        /// <summary>
        /// 保持されている注釈のグラフィック要素を１個を解析して、取得する
        /// </summary>
        private void nextPieceInfoAnnotationsData() {
            //戻り値を初期化
            CurrentPieceInfoData = null;

            // The result has just been cleared, so every early return below reports a child with
            // no data to the loop in MoveNextPieceInfoAnnotationsData.
            if(this.m_annotationEnumerator.MoveNext()) {
                //次の注釈を取得
                Grid annotation = this.m_annotationEnumerator.Current as Grid;
                // Only children whose Name contains the Rotate_Grid name are analysed; any other
                // child leaves the result null and is skipped.
                if(annotation.Name.Contains(AnnotationGridNames.Rotate_Grid.ToString())) {
                    // 電子印は処理しない
                    if(AnnotationTypes.ESeal == (AnnotationTypes)(CDtXamlExtend.ReadAttribute(annotation, ExtendAttributes.Type))) {
                        // Electronic seals return without data and count as skipped children.
                        return;
                    }

                    // Collapsed annotations are skipped the same way.
                    if(Visibility.Collapsed == annotation.Visibility) {
                        return;
                    }
                    
                    // カレントの注釈から情報を取得
                    this.MakeCurrentPieceInfoAnnotationsData(annotation);
                }
            } else {
                // Only here does the enumeration end; the flag stops the caller's loop.
                this.m_NomoreAnnotation = true;
            }
        }

        /// <summary>
        /// Public, so one annotation grid can also be analysed directly. It reads the type
        /// attribute and the angle of the grid's RotateTransform, finds the body grid or grids,
        /// turns their row and column sizes into page rectangles, then calls the analyzer for the
        /// type. Page, offset and zoom are set on the result. When the body is missing or the type
        /// is None, CurrentPieceInfoData is left as it was, which is null when reached from the
        /// enumerator.
        /// </summary>
        public void MakeCurrentPieceInfoAnnotationsData(Object annotation) {
            // 解析対象の注釈
            Grid editAnnotation = annotation as Grid;

            // 注釈種別
            AnnotationTypes annoType = (AnnotationTypes)(CDtXamlExtend.ReadAttribute(editAnnotation, ExtendAttributes.Type));

            // 描き角度
            Int32 annoRotate = (Int32)((editAnnotation.RenderTransform as RotateTransform).Angle);

            // オブジェクト本体Grid取得
            Grid[] annoObj = searchAnnotationObject(editAnnotation.Children);

            // 座標計算
            IList<Rect> annoRect = (null == annoObj) ? null : getAnnotationPosition(annoObj, this.m_mediaBox, this.m_cropBox, annoRotate);

            // 注釈のオブジェクトを保持していない場合は、処理しない
            if(null == annoObj) {
                // A grid without a body object is treated as type None, so the next check returns
                // before any analyzer runs.
                annoType = AnnotationTypes.None;
            }

            // 特定の注釈で処理しない
            if(AnnotationTypes.None == annoType) {
                return;
            }

            CDtAbstractAnnotationInfo retInfo = null;

            // Rectangles, markers and masked rectangles share one analyzer. Ellipses, lines, free
            // text, callouts, images and stamps each have their own, and each builds its own info
            // class.
            switch(annoType) {
                case AnnotationTypes.Marker:
                case AnnotationTypes.RectAngle:
                case AnnotationTypes.MaskRectAngle:{
                    // 四角
                    retInfo = analyzeRectShapeAnnotation(annoObj, annoType, annoRotate, annoRect);
                    break;
                }
                case AnnotationTypes.MaskEllipse:
                case AnnotationTypes.Ellipse: {
                    // 円
                    retInfo = analyzeEllipseShapeAnnotation(annoObj, annoType, annoRotate, annoRect);
                    break;
                }
                case AnnotationTypes.Line: {
                    retInfo = analyzeLineShapeAnnotation(annoObj, annoType, annoRotate, annoRect);
                    break;
                }
                case AnnotationTypes.Text:
                case AnnotationTypes.TextBox: {
                    // テキスト（スクロール）
                    retInfo = analyzeFreeTextAnnotation(annoObj, annoType, annoRotate, annoRect);
                    break;
                }
                case AnnotationTypes.TextMemo: {
                    // テキスト
                    retInfo = analyzeCalloutAnnotation(annoObj, annoType, annoRotate, annoRect);

                    // [for アノテーション作成者]
                    string logonName = CDtXamlExtend.ReadAttribute(annotation as Grid, ExtendAttributes.LogonName) as string;
                    // Only callouts carry an author, read from the LogonName attribute of the
                    // outer annotation grid and not from the body grid.
                    retInfo.Author = logonName;
                    break;
                }
                case AnnotationTypes.ImageStamp:
                case AnnotationTypes.Image: {
                    //画像
                    retInfo = analyzeImageAnnotation(annoObj, annoType, annoRotate, annoRect);
                    break;
                }
                case AnnotationTypes.TextStamp:
                case AnnotationTypes.DateStamp: {
                    if(AnnotationTypes.TextStamp == annoType) {
                        // Text stamps are analysed and stored as HorizontalTextStampV410, while
                        // date stamps keep their type. analyzeTextStampAnnotation gives the Date
                        // style only to DateStamp.
                        annoType = AnnotationTypes.HorizontalTextStampV410;
                    }
                
                    //テキストスタンプ
                    retInfo = analyzeTextStampAnnotation(annoObj, annoType, annoRotate, annoRect);
                    break;
                }
            }

            // Page number, rendering offset and zoom come from the constructor and are the same
            // for every annotation of this instance.
            retInfo.PageNumber = this.m_pageID;
            retInfo.RenderingOffset = this.m_drawOffset;
            retInfo.ZoomRate = this.m_zoomRate;

            this.CurrentPieceInfoData = retInfo;
        }
    
        /// <summary>
        /// 四角を処理
        /// </summary>
        /// <returns></returns>
        private static CDtAbstractAnnotationInfo analyzeRectShapeAnnotation(Grid[] i_annotationGrid, AnnotationTypes i_annotationTypes, int i_annotationRotateAngle, IList<Rect> i_annotationRect) {
            // Reads the first Rectangle in the body grid. The stroke thickness enum is converted
            // to points, the line type comes from an extended attribute, and the fill and stroke
            // brushes become 24-bit colours.
            CDtSquareAnnotationInfo info = new CDtSquareAnnotationInfo(i_annotationTypes);

            // 四角オブジェクト
            Rectangle rect = searchObject(i_annotationGrid[0].Children, typeof(System.Windows.Shapes.Rectangle)) as Rectangle;
            // オブジェクト本体から、描画情報を取得
            LineStrokeThicknesses strokeThickness = (LineStrokeThicknesses)(CDtXamlExtend.ReadAttribute(rect, ExtendAttributes.LineStrokeThickness));
            info.BorderlineWidth = CDtDrawPattern.GetLineStrokeThicknessesPt(strokeThickness);
            info.BorderlineStyle = (LineTypes)(CDtXamlExtend.ReadAttribute(rect, ExtendAttributes.LineType));
            SolidColorBrush brushFill = rect.Fill as SolidColorBrush;
            // A fill that is exactly Colors.Transparent is stored as Int32.MinValue, meaning no
            // fill.
            info.FillColor24Bit = convertToFillColor(brushFill);
            SolidColorBrush brushStroke = rect.Stroke as SolidColorBrush;
            info.StrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(brushStroke);
            
            // 「図形」は、マーカーも図形に変換する。
            if(i_annotationTypes == AnnotationTypes.Marker) {
                // Markers take both transparencies from the shape's Opacity. Other rectangles use
                // the Opacity of each brush.
                info.TransFill = CDtDataConvertCommon.ConvertToTransparency(rect.Opacity);
                info.TransStroke = CDtDataConvertCommon.ConvertToTransparency(rect.Opacity);
            } else {
                info.TransFill = convertToFillTranparency(brushFill);
                info.TransStroke = CDtDataConvertCommon.ConvertToTransparency(brushStroke);
            }
            // The angle is stored as read. The external rectangle next is the grid cell rectangle
            // shrunk by the shape's margin on each side.
            info.DrawRotateAngle = i_annotationRotateAngle;

            // 外部矩形
            info.ExternalRect = analyzeExternalRect(i_annotationRect[0].TopLeft, i_annotationRect[0].BottomRight, rect.Margin);

            return info;
        }

        /// <summary>
        /// 楕円を処理
        /// </summary>
        /// <returns></returns>
        private static CDtAbstractAnnotationInfo analyzeEllipseShapeAnnotation(Grid[] i_annotationGrid, AnnotationTypes i_annotationTypes, int i_annotationRotateAngle, IList<Rect> i_annotationRect) {
            // Same steps as the rectangle analyzer, but transparency always comes from the brushes
            // because there is no marker case.
            CDtCircleAnnotationInfo info = new CDtCircleAnnotationInfo(i_annotationTypes);

            // 楕円オブジェクト
            Ellipse ellipse = searchObject(i_annotationGrid[0].Children, typeof(System.Windows.Shapes.Ellipse)) as Ellipse;
            // オブジェクト本体から、描画情報を取得
            LineStrokeThicknesses strokeThickness = (LineStrokeThicknesses)(CDtXamlExtend.ReadAttribute(ellipse, ExtendAttributes.LineStrokeThickness));
            info.BorderlineWidth = CDtDrawPattern.GetLineStrokeThicknessesPt(strokeThickness);
            info.BorderlineStyle = (LineTypes)(CDtXamlExtend.ReadAttribute(ellipse, ExtendAttributes.LineType));
            SolidColorBrush brushFill = ellipse.Fill as SolidColorBrush;
            info.FillColor24Bit = convertToFillColor(brushFill);
            info.TransFill = convertToFillTranparency(brushFill);
            SolidColorBrush brushStroke = ellipse.Stroke as SolidColorBrush;
            info.StrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(brushStroke);
            info.TransStroke = CDtDataConvertCommon.ConvertToTransparency(brushStroke);
            info.DrawRotateAngle = i_annotationRotateAngle;

            // 外部矩形
            info.ExternalRect = analyzeExternalRect(i_annotationRect[0].TopLeft, i_annotationRect[0].BottomRight, ellipse.Margin);

            return info;
        }

        /// <summary>
        /// 直線を処理
        /// </summary>
        /// <returns></returns>
        private static CDtAbstractAnnotationInfo analyzeLineShapeAnnotation(Grid[] i_annotationGrid, AnnotationTypes i_annotationTypes, int i_annotationRotateAngle, IList<Rect> i_annotationRect) {
            // Reads the first Path in the body grid. Unlike the closed shapes, the fill colour is
            // converted directly, without the transparent-to-no-fill rule.
            CDtLineAnnotationInfo info = new CDtLineAnnotationInfo(i_annotationTypes);

            // パスオブジェクト
            System.Windows.Shapes.Path line = searchObject(i_annotationGrid[0].Children, typeof(System.Windows.Shapes.Path)) as System.Windows.Shapes.Path;
            // オブジェクト本体から、描画情報を取得
            LineStrokeThicknesses strokeThickness = (LineStrokeThicknesses)(CDtXamlExtend.ReadAttribute(line, ExtendAttributes.LineStrokeThickness));
            info.LineWidth = CDtDrawPattern.GetLineStrokeThicknessesPt(strokeThickness);
            info.LineStyle = (LineTypes)(CDtXamlExtend.ReadAttribute(line, ExtendAttributes.LineType));
            SolidColorBrush brushFill = line.Fill as SolidColorBrush;
            info.LineFillColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(brushFill);
            info.TransLineFill = CDtDataConvertCommon.ConvertToTransparency(brushFill);
            SolidColorBrush brushStroke = line.Stroke as SolidColorBrush;
            info.LineStrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(brushStroke);
            info.TransLineStroke = CDtDataConvertCommon.ConvertToTransparency(brushStroke);
            info.LineStartPointStyle = (LineEndTypes)(CDtXamlExtend.ReadAttribute(line, ExtendAttributes.LineStartType));
            info.LineEndPointStyle = (LineEndTypes)(CDtXamlExtend.ReadAttribute(line, ExtendAttributes.LineEndType));
            // The start-position flags decide which corners of the line rectangle become the start
            // point and the end point.
            LineStartPosition startPos = (LineStartPosition)(CDtXamlExtend.ReadAttribute(line, ExtendAttributes.LineStartPosition));
            // The line rectangle below is inset by the margin plus a fixed 36.7 on every side,
            // through analyzeLineExternalRect.
            info.DrawRotateAngle = i_annotationRotateAngle;

            // 外部矩形
            info.ExternalRect = analyzeLineExternalRect(i_annotationRect[0].TopLeft, i_annotationRect[0].BottomRight, line.Margin);

            // 外部矩形位置から、始点と終点座標を取得。
            PointCollection edgePos = analyzeLineEdgePosition(new PointCollection() { info.ExternalRect.TopLeft, info.ExternalRect.BottomRight }, startPos);
            // edgePos always holds two points, start first and then end.
            info.StartPoint = edgePos[0];
            info.EndPoint = edgePos[1];

            return info;
        }

        /// <summary>
        /// テキスト（スクロール）を処理
        /// </summary>
        /// <returns></returns>
        private static CDtAbstractAnnotationInfo analyzeFreeTextAnnotation(Grid[] i_annotationGrid, AnnotationTypes i_annotationTypes, int i_annotationRotateAngle, IList<Rect> i_annotationRect) {
            // Builds free-text info from the first TextBox in the body grid, with geometry taken
            // from its layout and text measured into PDF text runs.
            CDtFreeTextAnnotationInfo info = new CDtFreeTextAnnotationInfo(i_annotationTypes);

            // TextTextBox
            TextBox textbox = searchObject(i_annotationGrid[0].Children, typeof(System.Windows.Controls.TextBox)) as TextBox;

            // 文章注釈矩形を計算するために、上詰めへ変更
            if(AnnotationTypes.Text == i_annotationTypes) {
                // For plain Text annotations the box is made to span both grid rows and align to
                // the top, then laid out again. ActualHeight below then follows the text instead
                // of the stretched cell.
                Grid.SetRowSpan(textbox, 2);
                textbox.VerticalAlignment = VerticalAlignment.Top;    
                textbox.UpdateLayout();
            }

            // The rectangle below keeps the cell's left and top plus the box margin. Its height is
            // the box's laid-out height, and Margin.Bottom is not used.
            info.DrawRotateAngle = i_annotationRotateAngle;

            // 外部矩形
            Point topLeft = i_annotationRect[0].TopLeft;
            Point bottomRight = i_annotationRect[0].BottomRight;
            topLeft.X += textbox.Margin.Left;
            topLeft.Y += textbox.Margin.Top;
            bottomRight.X -= textbox.Margin.Right;
            // Example: cell top 100, Margin.Top 5, ActualHeight 40 give a top of 105 and a bottom
            // of 145.
            bottomRight.Y =  topLeft.Y + textbox.ActualHeight;
            info.ExternalRect = new Rect(topLeft, bottomRight);

            // オブジェクト本体から、描画情報を取得
            SolidColorBrush brushStroke = textbox.BorderBrush as SolidColorBrush;
            info.StrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(brushStroke);
            info.TransStroke = CDtDataConvertCommon.ConvertToTransparency(brushStroke);
            SolidColorBrush brushFill = textbox.Background as SolidColorBrush;
            info.FillColor24Bit = convertToFillColor(brushFill);
            info.TransFill = convertToFillTranparency(brushFill);
            // 線属性
            info.BorderlineStyle = LineTypes.Solid;
            // Only the border thickness is read from an attribute; the border style is always
            // Solid.
            LineStrokeThicknesses strokeThickness = (LineStrokeThicknesses)(CDtXamlExtend.ReadAttribute(textbox, ExtendAttributes.LineStrokeThickness));
            info.BorderlineWidth = CDtDrawPattern.GetLineStrokeThicknessesPt(strokeThickness);

            // テキスト情報
            CDtPDFTextBoxSettings setting = CDtPDFTextInfoAnalyzer.MakePDFTextBoxSettings(textbox, i_annotationTypes);
            // Text runs are measured inside the external rectangle. getPDFTextInfo opens and
            // closes the shadow window around the measurement.
            IList<CDtPDFTextInfo> textInfo = getPDFTextInfo(info.AppAnnotationType, info.ExternalRect, setting, null, null);
            // Rich text for this annotation is always left-aligned.
            info.RichTextData = CDtPDFTextInfoAnalyzer.MakePDFRichTextData(info.AppAnnotationType, info.ExternalRect, DtHorizontalAlignment.Left, setting.CultureInfo, textInfo, setting);

            return info;
        }

        /// <summary>
        /// テキストを処理
        /// </summary>
        /// <returns></returns>
        private static CDtAbstractAnnotationInfo analyzeCalloutAnnotation(Grid[] i_annotationGrid, AnnotationTypes annotationTypes, int i_annotationRotateAngle, IList<Rect> i_annotationRect) {
            // Callouts have two body grids: index 0 holds the leader Path and index 1 the TextBox.
            // This matches the child order used by searchAnnotationObject and the two rectangles
            // from getAnnotationPosition.
            CDtCalloutAnnotationInfo info = new CDtCalloutAnnotationInfo(annotationTypes);

            // The same angle applies to the leader and the text box.
            info.DrawRotateAngle = i_annotationRotateAngle;

            // Path
            System.Windows.Shapes.Path line = searchObject(i_annotationGrid[0].Children, typeof(System.Windows.Shapes.Path)) as System.Windows.Shapes.Path;
            // オブジェクト本体から、描画情報を取得
            info.LineStartPointStyle = (LineEndTypes)(CDtXamlExtend.ReadAttribute(line, ExtendAttributes.LineStartType));
            info.LineEndPointStyle = (LineEndTypes)(CDtXamlExtend.ReadAttribute(line, ExtendAttributes.LineEndType));
            // As for plain lines, the start-position flags choose which corner of the inset leader
            // rectangle is the start point.
            LineStartPosition startPos = (LineStartPosition)(CDtXamlExtend.ReadAttribute(line, ExtendAttributes.LineStartPosition));

            // 始点終点を求める
            Rect rect = analyzeLineExternalRect(i_annotationRect[0].TopLeft, i_annotationRect[0].BottomRight, line.Margin);
            // 外部矩形位置から、始点と終点座標を取得。
            PointCollection edgePos = analyzeLineEdgePosition(new PointCollection() { rect.TopLeft, rect.BottomRight }, startPos);
            // Only the start point comes from the leader geometry. The mid and end points are
            // computed from the text box at the end of this method.
            info.StartPoint = edgePos[0];

            // TextTextBox
            TextBox textbox = searchObject(i_annotationGrid[1].Children, typeof(System.Windows.Controls.TextBox)) as TextBox;
            // 外部矩形
            Point topLeft = i_annotationRect[1].TopLeft;
            Point bottomRight = i_annotationRect[1].BottomRight;
            topLeft.X += textbox.Margin.Left;
            topLeft.Y += textbox.Margin.Top;
            bottomRight.X -= textbox.Margin.Right;
            bottomRight.Y = topLeft.Y + textbox.ActualHeight;
            info.ExternalRect = new Rect(topLeft, bottomRight);

            // オブジェクト本体から、描画情報を取得
            SolidColorBrush brushStroke = textbox.BorderBrush as SolidColorBrush;
            info.StrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(brushStroke);
            info.TransStroke = CDtDataConvertCommon.ConvertToTransparency(brushStroke);
            // 線属性
            info.LineStrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(brushStroke);
            // The leader line uses the same colour and transparency as the text box border.
            info.TransLineStroke = CDtDataConvertCommon.ConvertToTransparency(brushStroke);
            SolidColorBrush brushFill = textbox.Background as SolidColorBrush;
            info.FillColor24Bit = convertToFillColor(brushFill);
            info.TransFill = convertToFillTranparency(brushFill);
            info.BorderlineStyle = LineTypes.Solid;
            LineStrokeThicknesses strokeThickness = (LineStrokeThicknesses)(CDtXamlExtend.ReadAttribute(textbox, ExtendAttributes.LineStrokeThickness));
            info.BorderlineWidth = CDtDrawPattern.GetLineStrokeThicknessesPt(strokeThickness);
            // The leader line width is always equal to the border width.
            info.LineWidth = info.BorderlineWidth;

            // テキスト情報
            CDtPDFTextBoxSettings setting = CDtPDFTextInfoAnalyzer.MakePDFTextBoxSettings(textbox, annotationTypes);
            IList<CDtPDFTextInfo> textInfo = getPDFTextInfo(info.AppAnnotationType, info.ExternalRect, setting, null, null);
            info.RichTextData = CDtPDFTextInfoAnalyzer.MakePDFRichTextData(info.AppAnnotationType, info.ExternalRect, DtHorizontalAlignment.Left, setting.CultureInfo, textInfo, setting);

            // 矢印始点線外交点
            Point asitPos = CDtPDFModelCommon.GetIntersectionOfPointAndRect(edgePos[0], i_annotationRect[1], i_annotationRotateAngle, info.BorderlineWidth);
            // Mid and end points are both the point computed from the leader start, the text box
            // rectangle without its margin, the rotation and the border width.
            info.MidPoint = asitPos;
            info.EndPoint = asitPos;

            return info;
        }

        /// <summary>
        /// 画像を処理
        /// </summary>
        /// <returns></returns>
        private static CDtAbstractAnnotationInfo analyzeImageAnnotation(Grid[] i_annotationGrid, AnnotationTypes i_annotationTypes, int i_annotationRotateAngle, IList<Rect> i_annotationRect) {
            // Image and image-stamp annotations become stamp info holding a file path, a
            // transparency and the external rectangle.
            CDtStampAnnotationInfo info = new CDtStampAnnotationInfo(i_annotationTypes);
            
            // 画像オブジェクト
            Image image = searchObject(i_annotationGrid[0].Children, typeof(System.Windows.Controls.Image)) as Image;
            // オブジェクト本体から、描画情報を取得
            if (image.Source != null) {
                // The source's string form is parsed as a Uri and reduced to LocalPath, so a file
                // URI becomes a plain file path. A missing source gives a null path.
                info.LogoFilePath = image.Source.ToString();
                Uri uri = new Uri(info.LogoFilePath);
                info.LogoFilePath = uri.LocalPath;
            } else {
                info.LogoFilePath = null;
            }
            // Transparency is the complement of opacity: Opacity 0.8 gives TransFill 0.2.
            info.TransFill = 1.0 - image.Opacity;
            info.ReadOnly = false;
            info.DrawRotateAngle = i_annotationRotateAngle;

            // 外部矩形
            info.ExternalRect = analyzeExternalRect(i_annotationRect[0].TopLeft, i_annotationRect[0].BottomRight, image.Margin);

            return info;
        }

        /// <summary>
        /// テキストスタンプを処理
        /// ゴム印スタンプ,日付印スタンプを処理
        /// </summary>
        /// <returns></returns>
        private static CDtAbstractAnnotationInfo analyzeTextStampAnnotation(Grid[] i_annotationGrid, AnnotationTypes i_annotationTypes, int i_annotationRotateAngle, IList<Rect> i_annotationRect) {
            // Reads the first TextBox in the body grid. Its surrounding-figure type, text, colours
            // and measured runs go into the stamp info.
            CDtStampAnnotationInfo info = new CDtStampAnnotationInfo(i_annotationTypes);

            // Textbox
            TextBox textbox = searchObject(i_annotationGrid[0].Children, typeof(System.Windows.Controls.TextBox)) as TextBox;
            // オブジェクト本体から、描画情報を取得
            info.CircumFigureType = (StampBoxTypes)(CDtXamlExtend.ReadAttribute(textbox, ExtendAttributes.StampBoxType));
            // The rectangle below is computed like the free-text one: margins on left, top and
            // right, and the laid-out height for the bottom.
            info.DrawRotateAngle = i_annotationRotateAngle;

            // 外部矩形
            Point topLeft = i_annotationRect[0].TopLeft;
            Point bottomRight = i_annotationRect[0].BottomRight;
            topLeft.X += textbox.Margin.Left;
            topLeft.Y += textbox.Margin.Top;
            bottomRight.X -= textbox.Margin.Right;
            bottomRight.Y = topLeft.Y + textbox.ActualHeight;
            info.ExternalRect = new Rect(topLeft, bottomRight);
            // The border rectangle has the external size placed at origin (0,0), so it is local to
            // the stamp.
            info.PDFTextStampInfo.BorderRect = new Rect(info.ExternalRect.Size);

            // オブジェクト本体から、描画情報を取得
            SolidColorBrush brushStroke = textbox.Foreground as SolidColorBrush;
            // The foreground brush's Opacity is replaced by the box's Opacity before conversion,
            // so stroke transparency reflects the whole text box. The brush in the live element
            // tree is changed by this.
            brushStroke.Opacity = textbox.Opacity;
            info.StrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(brushStroke);
            info.TransStroke = CDtDataConvertCommon.ConvertToTransparency(brushStroke);
            SolidColorBrush brushFill = textbox.Background as SolidColorBrush;
            info.FillColor24Bit = convertToFillColor(brushFill);
            info.TransFill = convertToFillTranparency(brushFill);
            info.BorderlineStyle = LineTypes.Solid;

            // テキスト情報
            CDtPDFTextBoxSettings setting = CDtPDFTextInfoAnalyzer.MakePDFTextBoxSettings(textbox, i_annotationTypes);
            // One centred block holding the whole text is added, then every measured text run in
            // the order returned.
            CDtPDFTextStampBlockInfo textBlockInfo = createPDFTextStampBlockInfo(setting);
            info.PDFTextStampInfo.BlockTextInfoList.Add(textBlockInfo);
            IList<CDtPDFTextInfo> textInfoList = getPDFTextInfo(info.AppAnnotationType, info.ExternalRect, setting, null, null);
            foreach (CDtPDFTextInfo textInfo in textInfoList) {
                info.PDFTextStampInfo.PDFTextInfoList.Add(textInfo);
            }

            // 線の太さを求める
            double thickness = CDtDataConvertCommon.GetTextStampThickness(info.CircumFigureType, setting.TextFontSettings.FontSize);
            // The border width depends on the surrounding-figure type and the font size, and is
            // converted from device pixels to points. DateStamp then maps to the Date style and
            // every other type to Text.
            info.BorderlineWidth = CDtDataConvertCommon.ConvertDevPixelToPoint(thickness);

            // 注釈種別から、テキストスタンプか、日付印スタンプかを判断
            info.StampStyle = (info.AppAnnotationType == AnnotationTypes.DateStamp) ? DtStampStyles.Date : DtStampStyles.Text;

            return info;
        }

        /// <summary>
        /// Text Stamp
        /// TextBoxから、PDF Text Stamp情報作る
        /// </summary>
        /// <param name="i_textBoxSettings"></param>
        /// <returns></returns>
        private static CDtPDFTextStampBlockInfo createPDFTextStampBlockInfo(CDtPDFTextBoxSettings i_textBoxSettings) {
            // Wraps the whole text as a single Normal block, centred, with the settings' font, and
            // holding one text box entry.
            CDtPDFTextStampBlockInfo textStampBlockInfo = new CDtPDFTextStampBlockInfo();
            CDtTextStampTextBoxInfo textBoxInfo = new CDtTextStampTextBoxInfo();
            textBoxInfo.Text = i_textBoxSettings.Text;
            textStampBlockInfo.BlockType = DtBlockType.Normal;
            textStampBlockInfo.TextFontSettings = i_textBoxSettings.TextFontSettings;
            textStampBlockInfo.TextStampAlignment = DtTextStampAlignment.Center;
            textStampBlockInfo.TextBoxInfoList.Add(textBoxInfo);
            
            return textStampBlockInfo;
        }
        
        /// <summary>
        /// テキストから、テキスト情報や、スタンプのバックの背景矩形の幅を取得
        /// </summary>
        /// <returns></returns>
        private static IList<CDtPDFTextInfo> getPDFTextInfo(AnnotationTypes i_annotationType, Rect i_textRect, CDtPDFTextBoxSettings io_textBoxSettings, StringCollection i_selectFontList, TextBox i_textBox) {
            // The shadow window is initialised before measuring and closed in finally, so it is
            // closed even when GetPDFTextInfo throws.
            IList<CDtPDFTextInfo> retTextInfoList = null;
            try { 
                CDtPDFModelCommon.InitializeCalculateShadowWindow(null);
                retTextInfoList = CDtPDFTextInfoAnalyzer.GetPDFTextInfo(i_annotationType, i_textRect, io_textBoxSettings, i_selectFontList, i_textBox, null);
            } finally {
                CDtPDFModelCommon.CloseCalculateShadowWindow();
            }
            return retTextInfoList;
        }

        /// <summary>
        /// Returns the first child whose runtime type equals the given type exactly. Subclasses do
        /// not match, and null is returned when no child matches.
        /// </summary>
        private static UIElement searchObject(System.Windows.Controls.UIElementCollection elementCollection, Type type) {
            UIElement retElement = null;
            foreach(UIElement child in elementCollection) {
                if(child.GetType() == type) {
                    retElement = child;
                    break;
                }
            }
            return retElement;
        }

        /// <summary>
        /// 本体オブジェクトを保持しているGridを検索
        /// </summary>
        /// <param name="i_elementCollection">擬似rootGridに格納されたコレクション</param>
        /// <returns>検索オブジェクト</returns>
        private static Grid[] searchAnnotationObject(System.Windows.Controls.UIElementCollection i_elementCollection) {
            //戻り値領域確保
            Grid[] retElements = null;
            // Checks only direct child Grids and stops at the first whose Name contains the
            // ObjectBase_Grid name. When its parent's type is TextMemo, the parent's first two
            // children are returned instead, so callouts give both the leader and the text body
            // grids in child order.
            foreach (UIElement child in i_elementCollection) {
                if (child.GetType() == typeof(Grid)) {
                    //本体オブジェクトは、Gridなので、タグがGridであることを確認
                    Grid board = child as Grid;
                    //本体オブジェクトは、Grid自身の名前で見つける
                    if (true == board.Name.Contains(AnnotationGridNames.ObjectBase_Grid.ToString())) {
                        //かっこつき注釈の場合は、本体と横棒の２つを保持して返す
                        Grid calloutBoard = board.Parent as Grid;
                        // The type is read from the body grid's parent, which is the annotation
                        // grid that was passed in.
                        if ((AnnotationTypes)CDtXamlExtend.ReadAttribute(calloutBoard, ExtendAttributes.Type) == AnnotationTypes.TextMemo) {
                            retElements = new Grid[] { calloutBoard.Children[0] as Grid, calloutBoard.Children[1] as Grid };
                            break;
                        } else {
                            retElements = new Grid[] { board };
                            break;
                        }
                    }
                }
            }
            //本体の見つからない場合は、nullが返される
            return retElements;
        }

        /// <summary>
        /// Gridを取得し、注釈の座標情報を取得
        /// </summary>
        /// <returns>注釈の　左上座標・右下座標</returns>
        private static IList<Rect> getAnnotationPosition(Grid[] i_annotationObject, Rect i_mediaBox, Rect i_cropBox, int i_clockwiseRotateAngle) {
            // Each body grid's first column width and first row height give the top-left corner,
            // and adding the second column and row gives the bottom-right. One rectangle is
            // returned per grid, in order. Example: columns 50 and 200 with rows 30 and 100 give
            // (50,30)-(250,130) before the shift below.
            IList<Rect> retRect = new List<Rect>();

            foreach (Grid layout in i_annotationObject) {
                RowDefinitionCollection rows = layout.RowDefinitions;
                ColumnDefinitionCollection clmns = layout.ColumnDefinitions;

                Point leftTop = new Point();
                leftTop.X = clmns[0].Width.Value;
                leftTop.Y = rows[0].Height.Value;
                Point rightbottom = new Point();
                rightbottom.X = clmns[0].Width.Value + clmns[1].Width.Value;
                rightbottom.Y = rows[0].Height.Value + rows[1].Height.Value;

                // At 0 degrees the crop box origin is subtracted: a crop box at (10,20) moves
                // (50,30) to (40,10).
                if (i_clockwiseRotateAngle == 0) {
                    //そのまま
                    leftTop.Offset(-i_cropBox.Left, -i_cropBox.Top);
                    rightbottom.Offset(-i_cropBox.Left, -i_cropBox.Top);
                } else if (i_clockwiseRotateAngle == 180) {
                    // At 180 degrees each axis shifts by the crop box's far edge minus the media
                    // box size. Example: crop (10,20) of size 580x760 with a 600x800 media box
                    // shifts by (-10,-20).
                    leftTop.Offset(i_cropBox.Left + i_cropBox.Width - i_mediaBox.Width, i_cropBox.Top + i_cropBox.Height - i_mediaBox.Height);
                    rightbottom.Offset(i_cropBox.Left + i_cropBox.Width - i_mediaBox.Width, i_cropBox.Top + i_cropBox.Height - i_mediaBox.Height);
                } else if (i_clockwiseRotateAngle == 270) {
                    // At 270 degrees the axes swap: X uses the vertical crop offset formula and Y
                    // uses the negated crop left.
                    leftTop.Offset(i_cropBox.Top + i_cropBox.Height - i_mediaBox.Height, -i_cropBox.Left);
                    rightbottom.Offset(i_cropBox.Top + i_cropBox.Height - i_mediaBox.Height, -i_cropBox.Left);
                } else if (i_clockwiseRotateAngle == 90) {
                    // At 90 degrees X uses the negated crop top and Y uses the horizontal crop
                    // offset formula.
                    leftTop.Offset(-i_cropBox.Top, i_cropBox.Left + i_cropBox.Width - i_mediaBox.Width);
                    rightbottom.Offset(-i_cropBox.Top, i_cropBox.Left + i_cropBox.Width - i_mediaBox.Width);
                }
                // Any other angle leaves the points unshifted.
                retRect.Add(new Rect(leftTop, rightbottom));
            }
            return retRect;
        }

        /// <summary>
        /// 外部矩形と始点位置から、始点座標・終点座標を求める。
        /// </summary>
        /// <param name="i_annotationPosition">外部矩形の左上座標・右下座標</param>
        /// <param name="i_lineStartPosition">始点位置</param>
        /// <returns>始点座標・終点座標</returns>
        private static PointCollection analyzeLineEdgePosition(PointCollection i_annotationPosition, LineStartPosition i_lineStartPosition) {
            // Input is [top-left, bottom-right] of the line rectangle and output is [start, end];
            // the local names leftTop and rightBottom hold start and end. Example: Left|Bottom
            // with (0,0)-(100,50) gives start (0,50) and end (100,0).
            PointCollection retEdgePosition = new PointCollection();
            Point leftTop = new Point();
            Point rightBottom = new Point();
            // Combined corner flags give diagonals. Left or Right alone gives a horizontal segment
            // along the top edge, and Top or Bottom alone a vertical segment along the left edge.
            if ((LineStartPosition.Left | LineStartPosition.Top) == i_lineStartPosition) {
                leftTop = i_annotationPosition[0];
                rightBottom = i_annotationPosition[1];
            } else if ((LineStartPosition.Left | LineStartPosition.Bottom) == i_lineStartPosition) {
                leftTop.X = i_annotationPosition[0].X;
                leftTop.Y = i_annotationPosition[1].Y;
                rightBottom.X = i_annotationPosition[1].X;
                rightBottom.Y = i_annotationPosition[0].Y;
            } else if ((LineStartPosition.Right | LineStartPosition.Top) == i_lineStartPosition) {
                leftTop.X = i_annotationPosition[1].X;
                leftTop.Y = i_annotationPosition[0].Y;
                rightBottom.X = i_annotationPosition[0].X;
                rightBottom.Y = i_annotationPosition[1].Y;
            } else if ((LineStartPosition.Right | LineStartPosition.Bottom) == i_lineStartPosition) {
                leftTop.X = i_annotationPosition[1].X;
                leftTop.Y = i_annotationPosition[1].Y;
                rightBottom.X = i_annotationPosition[0].X;
                rightBottom.Y = i_annotationPosition[0].Y;
            } else if (LineStartPosition.Left == i_lineStartPosition) {
                leftTop.X = i_annotationPosition[0].X;
                leftTop.Y = i_annotationPosition[0].Y;
                rightBottom.X = i_annotationPosition[1].X;
                rightBottom.Y = i_annotationPosition[0].Y;
            } else if (LineStartPosition.Right == i_lineStartPosition) {
                leftTop.X = i_annotationPosition[1].X;
                leftTop.Y = i_annotationPosition[0].Y;
                rightBottom.X = i_annotationPosition[0].X;
                rightBottom.Y = i_annotationPosition[0].Y;
            } else if (LineStartPosition.Top == i_lineStartPosition) {
                leftTop.X = i_annotationPosition[0].X;
                leftTop.Y = i_annotationPosition[0].Y;
                rightBottom.X = i_annotationPosition[0].X;
                rightBottom.Y = i_annotationPosition[1].Y;
            } else if (LineStartPosition.Bottom == i_lineStartPosition) {
                leftTop.X = i_annotationPosition[0].X;
                leftTop.Y = i_annotationPosition[1].Y;
                rightBottom.X = i_annotationPosition[0].X;
                rightBottom.Y = i_annotationPosition[0].Y;
            } else {
                // Any other flag value gives two points at the origin.
                leftTop.X = 0;
                leftTop.Y = 0;
                rightBottom.X = 0;
                rightBottom.Y = 0;
            }

            retEdgePosition.Add(leftTop);
            retEdgePosition.Add(rightBottom);
            return retEdgePosition;
        }

        /// <summary>
        /// Shrinks the rectangle by the margin on all four sides. Example: (0,0)-(100,60) with
        /// margin 10 gives (10,10)-(90,50). The two-point Rect constructor orders the coordinates,
        /// so an inverted result becomes a normalised rectangle.
        /// </summary>
        private static Rect analyzeExternalRect(Point i_leftTop, Point i_rightBottom, Thickness i_margin) {
            Point leftTop = i_leftTop;
            Point rightBottom = i_rightBottom;
            leftTop.X  +=  i_margin.Left;
            leftTop.Y  +=  i_margin.Top;
            rightBottom.X  -=  i_margin.Right;
            rightBottom.Y  -=  i_margin.Bottom;
            
            return new Rect(leftTop, rightBottom);
        }

        private static Rect analyzeLineExternalRect(Point i_leftTop, Point i_rightBottom, Thickness i_margin) {
            // The fixed 36.7 is added to every side of the given margin before shrinking. With a
            // zero margin, a 200x100 rectangle becomes 126.6x26.6.
            const double OffsetMargin = 36.7;
            Thickness margin = new Thickness();
            margin.Left = i_margin.Left + OffsetMargin;
            margin.Right = i_margin.Right + OffsetMargin;
            margin.Top = i_margin.Top + OffsetMargin;
            margin.Bottom = i_margin.Bottom + OffsetMargin;

            return analyzeExternalRect(i_leftTop, i_rightBottom, margin);
        }

        /// <summary>
        /// 保存する型に合わせて、FillColorを変換
        /// </summary>
        /// <param name="i_brush"></param>
        /// <returns></returns>
        private static int convertToFillColor(SolidColorBrush i_brush) {
            // 塗りつぶし無しの色の場合
            int retFillColor = System.Int32.MinValue;
            // Only the exact Colors.Transparent value counts as no fill. Any other colour,
            // including one with zero alpha, is converted.
            if (i_brush.Color != System.Windows.Media.Colors.Transparent) {
                retFillColor = CDtDataConvertCommon.ConvertToRGBColor(i_brush);
            }
            return retFillColor;
        }

        /// <summary>
        /// 保存する型に合わせて、Opacityを変換
        /// </summary>
        /// <param name="i_brush"></param>
        /// <returns></returns>
        private static double convertToFillTranparency(SolidColorBrush i_brush) {
            // Uses only the brush's Opacity, not the alpha channel of its colour.
            return CDtDataConvertCommon.ConvertToTransparency(i_brush.Opacity);
        }

        /// <summary>
        /// Parameterless delegate types that carry the private steps to Dispatcher.Invoke when the
        /// caller is not on an STA thread.
        /// </summary>
        private delegate void AnalyzeOneAnnotationHandler();
        private delegate void StartDataAnalyzeHandler();
        private delegate void EndDataAnalyzeHandler();
        private delegate void SearchSignatureDataHandler();
    }
}
