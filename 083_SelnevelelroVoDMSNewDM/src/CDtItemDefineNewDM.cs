using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.DMS.NewDM
{
    // @design
    // It restricts available processing by inherit from the sealed class and
    // making a constructor to private.

    /// <summary>
    /// Defines various data, property names of the item information of the NewDM.
    /// </summary>
    public sealed class CDtItemDefineNewDM : CDtItemDefine
    {
        #region Constants

        /// <summary>
        /// Maximum length of annotation property.
        /// </summary>
        public const int MAX_ITEM_PROPERTY_ANNOTATION = 100;

        /// <summary>
        /// Reference filename.
        /// </summary>
        /// @spec Add a document link selection function #277
        public const string ITEM_PROPERTY_FILEREF = "Selnevel.elroVo.FileRef";

        #endregion

        #region Constructors

        /// <summary>
        /// Hidden default constructor.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Hidden default constructor is made private so that it is not typically instantiated by other class.
        /// </para>
        /// </remarks>
        private CDtItemDefineNewDM()
        {

        }

        #endregion
    }
}
