/*
 * Gathers the drawing information for one page as a collection of field entries. Because the
 * element type is the base CDtFieldDrawInfo, the same collection can hold CDtTextFieldDrawInfo and
 * CDtImageFieldDrawInfo entries side by side. A consumer therefore has to check each entry's
 * runtime type to reach its extra data.
 */
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.DocumentModel.PDFModel.Variable
{
    /// <summary>
    /// ページ描画情報格納クラス
    /// </summary>
    public class CDtPageDrawInfo
    {
        /// <summary>
        /// フィールド描画情報
        /// </summary>
        private Collection<CDtFieldDrawInfo> m_FieldDrawInfoCollection;

        /// <summary>
        /// フィールド描画情報を取得/設定する
        /// </summary>
        public Collection<CDtFieldDrawInfo> FieldDrawInfoCollection
        {
            get
            {
                // Starts null because the constructor creates no collection; callers must assign
                // one before adding entries, and the setter also accepts null.
                return m_FieldDrawInfoCollection;
            }
            set
            {
                m_FieldDrawInfoCollection = value;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPageDrawInfo()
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

        /// <summary>
        /// インスタンスのデストラクタ
        /// </summary>
        ~CDtPageDrawInfo()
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
