/*
 * Holds the data for one object added onto a PDF page: its kind, how it was made, its page number,
 * bounding and clipping rectangles and rotation. It also holds one sub-object each for text box,
 * image and ellipse/rectangle settings, plus a list of line segments. The constructor creates
 * every sub-object up front so callers can fill fields without null checks. ToString flattens the
 * state into name/value pairs for logging.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// 追加オブジェクト情報
    /// </summary>
    public class CDtAdditionData
    {
        /// <summary>
        /// テキストボックス情報
        /// </summary>
        private CDtTextBoxData _textBoxData;

        /// <summary>
        /// 画像クラス情報
        /// </summary>
        private CDtImageData _imageData;

        /// <summary>
        /// 楕円/四角情報クラス情報
        /// </summary>
        private CDtCircumFigureData _circumFigureData;

        /// <summary>
        /// 直線情報クラス情報
        /// </summary>
        private List<CDtLineData> _lineDataList;

        /// <summary>
        /// 作成方法
        /// </summary>
        public DtMakeMethod MakeMethod { get; set; }

        /// <summary>
        /// オブジェクト種別
        /// </summary>
        public DtObjectType ObjectType { get; set; }

        /// <summary>
        /// ページ番号
        /// </summary>
        public int PageNo { get; set; }

        /// <summary>
        /// 外接矩形
        /// </summary>
        public Rect ExternalRect { get; set; }

        /// <summary>
        /// 回転角度
        /// </summary>
        public double RotateAngle { get; set; }

        /// <summary>
        /// 回転中心
        /// </summary>
        public Point RotatePoint { get; set; }
        
        /// <summary>
        /// テキストボックス情報
        /// </summary>
        public CDtTextBoxData TextBoxData
        {
            get { return _textBoxData; }
            // Assigning null is allowed, and later readers of TextBoxData then see null instead of
            // the instance created by the constructor.
            set { _textBoxData = value; }
        }
        
        /// <summary>
        /// 画像情報
        /// </summary>
        public CDtImageData ImageData
        {
            get { return _imageData; }
            set { _imageData = value; }
        }
        
        /// <summary>
        /// 楕円／四角情報
        /// </summary>
        public CDtCircumFigureData CircumFigureData
        {
            get { return _circumFigureData; }
            set { _circumFigureData = value; }
        }

        /// <summary>
        /// クリッピング矩形情報
        /// </summary>
        public Rect ClipRect { get; set; }

        /// <summary>
        /// 直線情報
        /// </summary>
        public IList<CDtLineData> LineDataList
        {
            // There is no setter, so the list created by the constructor lasts as long as the
            // object; callers add or remove lines through the returned reference.
            get { return _lineDataList; }
        }

        /// <summary>
        /// 追加情報のコンストラクタ
        /// </summary>
        public CDtAdditionData()
        {
            // All four members are created here, so a fresh object has an empty text box, empty
            // image data, default figure data and zero lines rather than nulls.
            _textBoxData = new CDtTextBoxData();
            _imageData = new CDtImageData();
            _circumFigureData = new CDtCircumFigureData();
            _lineDataList = new List<CDtLineData>();
        }

        /// <summary>
        /// 文字列表記
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString()
        {
            // Names and values are passed as alternating arguments; MakeMethod and ClipRect are
            // not among them, so they do not appear in the output.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "ObjectType", ObjectType,
                "PageNo", PageNo,
                "ExternalRect", ExternalRect,
                "RotateAngle", RotateAngle,
                "RotatePoint", RotatePoint,
                "_textBoxData", _textBoxData,
                "_imageData", _imageData,
                "_circumFigureData", _circumFigureData,
                "_lineDataList", _lineDataList
                );
        }
    }
}
