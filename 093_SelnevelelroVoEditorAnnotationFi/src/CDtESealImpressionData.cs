using System;
using System.Globalization;
using System.Windows;

namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// 捺印した印影の情報。<br/>
    /// An e-seal stamped on a document (kept in ESealImpression.xml): the e-seal it was made from
    /// (BaseID), when and where it was placed, and whether it was stamped with a certificate.
    /// </summary>
    public class CDtESealImpressionData : CDtESealData
    {
        #region メンバー変数

        /// <summary>配置されていない捺印の位置</summary>
        public static readonly Rect IMPRESSION_NON_PLACEMENT = new Rect(double.NaN, double.NaN, 0, 0);

        /// <summary>捺印の位置と大きさ</summary>
        private Rect m_rect;

        #endregion

        #region Construct/deconstruction

        /// <summary>
        /// 配置されていない捺印を作成する。
        /// </summary>
        public CDtESealImpressionData()
        {
            this.initialize();
        }

        /// <summary>
        /// 印影から捺印を作成する。<br/>
        /// The impression copies the e-seal, takes its ID as BaseID and the date now; an empty
        /// rectangle leaves it unplaced.
        /// </summary>
        /// <param name="i_esealData">捺印する印影</param>
        /// <param name="i_impressionRect">捺印の位置と大きさ</param>
        /// <param name="i_isWarrant">証明付きで捺印した</param>
        public CDtESealImpressionData(CDtESealData i_esealData, Rect i_impressionRect, bool i_isWarrant)
            : base(i_esealData)
        {
            this.initialize();
            if (!i_impressionRect.IsEmpty)
            {
                this.m_rect = i_impressionRect;
            }
            this.BaseID = i_esealData.ESealID;
            this.IsWarrant = i_isWarrant;
        }

        /// <summary>
        /// 初期状態にする。
        /// </summary>
        private void initialize()
        {
            this.m_rect = CDtESealImpressionData.IMPRESSION_NON_PLACEMENT;
            this.BaseID = null;
            this.IsWarrant = false;
            this.ImpressionDate = DateTime.Now;
        }

        #endregion Construct/deconstruction

        #region <<Method>>

        /// <summary>
        /// デバッグ用の文字列。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture,
                                 "Base: {0}, ImpressionDate: {1}, IsWarrant: {2}, IsPlacement: {3}, " +
                                 "X: {4}, Y: {5}, Width: {6}, Height: {7}",
                                 base.ToString(), ImpressionDate, IsWarrant, IsPlacement, X, Y, Width, Height);
        }

        /// <summary>
        /// 捺印の位置と大きさ。
        /// </summary>
        /// <returns>位置と大きさ</returns>
        public Rect GetImpressionRect()
        {
            return this.m_rect;
        }

        #endregion <<Method>>

        #region Property

        /// <summary>捺印日時</summary>
        public DateTime ImpressionDate { get; set; }

        /// <summary>証明付きで捺印した</summary>
        public bool IsWarrant { get; set; }

        /// <summary>
        /// 配置されているか (位置が未配置の位置と違う)。
        /// </summary>
        public bool IsPlacement
        {
            get
            {
                return !CDtESealImpressionData.IMPRESSION_NON_PLACEMENT.Location.Equals(this.m_rect.Location);
            }
        }

        /// <summary>位置X</summary>
        public double X
        {
            get { return this.m_rect.X; }
            set { this.m_rect.X = value; }
        }

        /// <summary>位置Y</summary>
        public double Y
        {
            get { return this.m_rect.Y; }
            set { this.m_rect.Y = value; }
        }

        /// <summary>幅</summary>
        public double Width
        {
            get { return this.m_rect.Width; }
            set { this.m_rect.Width = value; }
        }

        /// <summary>高さ</summary>
        public double Height
        {
            get { return this.m_rect.Height; }
            set { this.m_rect.Height = value; }
        }

        #endregion
    }
}
