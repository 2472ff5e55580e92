/*
 * Holds a reference to an image file and the rectangle it occupies, given by integer LeftTop and
 * RightBottom corners. Unlike the line, rect and glyph types, it does not derive from CDtDrawData
 * and sets no draw type. CDtImageFieldDrawInfo carries it as ImageData.
 */
using System.Drawing;

namespace Selnevel.elroVo.DocumentModel.PDFModel.Variable
{
    /// <summary>
    /// Image属性を保持するデータクラス
    /// </summary>
    public class CDtImageData
    {
        /// <summary>
        /// ImageFilePath
        /// </summary>
        private string m_ImageFilePath;

        /// <summary>
        /// ImageFilePathを取得/設定する
        /// </summary>
        public string ImageFilePath
        {
            get
            {
                // Returns whatever was last assigned, and null until something is set; the setter
                // stores any value, null included, with no check that the file exists.
                return m_ImageFilePath;
            }
            set
            {
                m_ImageFilePath = value;
            }
        }

        /// <summary>
        /// LeftTopを取得/設定する
        /// </summary>
        public Point LeftTop { get; set; }

        /// <summary>
        /// RightBottomを取得/設定する
        /// </summary>
        public Point RightBottom { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtImageData()
        {
            try
            {
                // Only brackets itself with LogFunctionStart and LogFunctionEnd, so every property
                // keeps its default and both corners start at (0,0).
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// インスタンスのデストラクタ
        /// </summary>
        ~CDtImageData()
        {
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
