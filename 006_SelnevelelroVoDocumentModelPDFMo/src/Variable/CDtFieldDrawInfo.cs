/*
 * Holds the drawing state shared by every field on a page: a list of draw items placed inside
 * ClipFrame, the field's frame and background rectangles, a rotation in radians about
 * RotateCenter, and a transparency value. The constructor assigns nothing, so DrawDataList and the
 * three rectangles stay null until a caller sets them. The image and text field types extend this
 * class, and CDtPageDrawInfo collects instances of either.
 */
using System.Collections.Generic;
using System.Drawing;
namespace Selnevel.elroVo.DocumentModel.PDFModel.Variable
{
    /// <summary>
    /// フィールド描画情報
    /// </summary>
    public class CDtFieldDrawInfo
    {
        /// <summary>
        /// Clip範囲内に記述される図形データのコレクション
        /// </summary>
        public List<CDtDrawData> DrawDataList { get; set; }

        /// <summary>
        /// FieldFrameを取得/設定する
        /// </summary>
        public CDtRectData FieldFrame { get; set; }

        /// <summary>
        /// BackGroundを取得/設定する
        /// </summary>
        public CDtRectData BackGround { get; set; }

        /// <summary>
        /// Radianを取得/設定する
        /// </summary>
        public double Radian { get; set; }

        /// <summary>
        /// RotateCenterを取得/設定する
        /// </summary>
        public Point RotateCenter { get; set; }

        /// <summary>
        /// ClipFrameを取得/設定する
        /// </summary>        
        public CDtRectData ClipFrame { get; set; }

        /// <summary>
        /// Transparencyを取得/設定する
        /// </summary>  
        public double Transparency { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>  
        public CDtFieldDrawInfo()
        {

        }

        ///<summary>
        ///インスタンスのデストラクタ
        ///</summary>
        ~CDtFieldDrawInfo()
        {
            // Runs when the object is finalized and only brackets itself with LogFunctionStart and
            // LogFunctionEnd; GetType().Name gives the runtime subclass name, such as
            // CDtTextFieldDrawInfo.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
    }
}
