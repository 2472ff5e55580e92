using System.Globalization;
using System.Reflection;

using Selnevel.elroVo.Editor.Annotation.Editor.Common;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Controls
{

    /// <summary>
    /// Event argument for a rich text property change.<br />
    /// リッチテキストのプロパティ変更イベント引数。<br />
    /// </summary>
    public class CDtRichTextPropertyChangeEventArgs : System.EventArgs
    {
        #region Fields

        /// <summary>
        /// One logger shared by all instances of this class.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger( "ANO" );

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor of this class.
        /// Initialize of this class with the specifed parameters.<br />
        /// 本クラスのコンストラクタ。<br />
        /// 指定されたパラメータ値にて、本クラスを初期化する。<br />
        /// </summary>
        /// <param name="i_propertyTypes">type of property.</param>
        internal CDtRichTextPropertyChangeEventArgs( DtAnnotationPropertyTypes i_propertyTypes )
        {
            // Both constructors are internal, so only this assembly creates these arguments. The
            // finally block logs the end even when something throws.
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty, null);
                
                // This constructor leaves AnnotationPropertyValue null.
                this.AnnotationPropertyType = i_propertyTypes;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty, null);
            }
        }

        /// <summary>
        /// Constructor of this class.
        /// Initialize of this class with the specifed parameters.<br />
        /// 本クラスのコンストラクタ。<br />
        /// 指定されたパラメータ値にて、本クラスを初期化する。<br />
        /// </summary>
        /// <param name="i_propertyTypes">type of property.</param>
        /// <param name="i_propertyValue">value of property.</param>
        internal CDtRichTextPropertyChangeEventArgs( DtAnnotationPropertyTypes i_propertyTypes, object i_propertyValue )
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_propertyTypes, i_propertyValue);
                
                this.AnnotationPropertyType = i_propertyTypes;
                this.AnnotationPropertyValue = i_propertyValue;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty, null);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The property of ‘DtAnnotationPropertyTypes'.<br />
        /// 'DtAnnotationPropertyTypes' のプロパティ。<br />
        /// </summary>
        internal DtAnnotationPropertyTypes AnnotationPropertyType
        {
            // Set only by a constructor, so every handler of one event sees the same values.
            get;
            private set;
        }

        /// <summary>
        /// Value of the changed property.<br />
        /// 変更されたプロパティの値。<br />
        /// </summary>
        internal object AnnotationPropertyValue
        {
            // Held as object. It is null when the single-argument constructor was used.
            get;
            private set;
        }

        #endregion

        #region Other method

        public override string ToString()
        {
            return
                string.Format
                    (
                    CultureInfo.CurrentCulture,
                    "Base: {0} AnnotationPropertyType: {1} AnnotationPropertyValue: {2}",
                    base.ToString(), this.AnnotationPropertyType, this.AnnotationPropertyValue
                    );
        }

        #endregion
    }
}
