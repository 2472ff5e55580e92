/*
 * Describes a rectangle as a draw item, spanned by LeftTop and RightBottom corners, with an
 * integer Width and an optional StyleCollection of double values. The constructor tags it
 * DtDrawType.Rect, and CDtFieldDrawInfo uses this type for its FieldFrame, BackGround and
 * ClipFrame.
 */
using System.Collections.ObjectModel;
using System.Drawing;

namespace Selnevel.elroVo.DocumentModel.PDFModel.Variable
{
    /// <summary>
    /// Rect属性を保持するデータクラス
    /// </summary>
    public class CDtRectData : CDtDrawData
    {
        /// <summary>
        /// LeftTopを取得/設定する
        /// </summary>
        public Point LeftTop { get; set; }
        /// <summary>
        /// RightBottomを取得/設定する
        /// </summary>
        public Point RightBottom { get; set; }
        /// <summary>
        /// widthを取得/設定する
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// StyleCollectionを取得/設定する
        /// </summary>
        private Collection<double> m_StyleCollection;
        public Collection<double> StyleCollection
        {
            get
            {
                // Null until a collection is assigned.
                return m_StyleCollection;
            }
            set
            {
                // Null assignments are ignored, so a collection once set can be swapped for
                // another but never cleared back to null.
                if (value != null)
                {
                    m_StyleCollection = value;
                }
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtRectData()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                // Only the draw type is set here; both corners start at (0,0) and Width at zero.
                DrawType = DtDrawType.Rect;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// インスタンスのデストラクタ
        /// </summary>
        ~CDtRectData()
        {
            try
            {
                // The finalizer does only the LogFunctionStart and LogFunctionEnd calls.
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
    }
}
