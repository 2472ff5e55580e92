/*
 * Holds one horizontal and one vertical displacement plus a duplication flag, together describing
 * a move offset. Both constructors log entry and exit through a shared logger inside try/finally,
 * so the exit entry is written even if an assignment throws. ToString renders the two offsets for
 * log output.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    using System.Globalization;
    using System.Reflection;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// 移動変位データのクラスです。
    /// </summary>
    internal class CDtMoveChangeData
    {
        /// <summary>
        /// CIO_Loggerインスタンスを提供します。
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("ANO");

        /// <summary>
        /// 水平変位プロパティです。
        /// </summary>
        internal double HorizontalChange
        {
            get;
            set;
        }

        /// <summary>
        /// 垂直変位プロパティです。
        /// </summary>
        internal double VerticalChange
        {
            get;
            set;
        }

        /// <summary>
        /// 複製フラグプロパティです。
        /// </summary>
        internal bool IsDuplication
        {
            get;
            set;
        }

        /// <summary>
        /// CDtMoveChangeDataクラスのデフォルトコンストラクタです。
        /// </summary>
        internal CDtMoveChangeData()
        {
            // Both offsets are zeroed and the duplication flag is cleared, so a default instance
            // means no movement and no copy.
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
                this.HorizontalChange = 0.0;
                this.VerticalChange = 0.0;
                this.IsDuplication = false;
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// CDtMoveChangeDataクラスのコンストラクタです。
        /// </summary>
        /// <param name="i_horizontalChange">水平変位</param>
        /// <param name="i_verticalChange">垂直変位</param>
        internal CDtMoveChangeData(double i_horizontalChange, double i_verticalChange)
        {
            // IsDuplication is not assigned here and keeps its default of false. It can be changed
            // afterwards through its setter.
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_horizontalChange, i_verticalChange);
                this.HorizontalChange = i_horizontalChange;
                this.VerticalChange = i_verticalChange;
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// クラスの内容を文字列で提供します。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // IsDuplication is left out of the text. For offsets 3.5 and -2 under a culture with a
            // period decimal separator, the output reads "Base: <full type name>
            // HorizontalChange:3.5 VerticalChange:-2 ".
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} HorizontalChange:{1} VerticalChange:{2} ", base.ToString(), this.HorizontalChange, this.VerticalChange);
        }
    }
}
