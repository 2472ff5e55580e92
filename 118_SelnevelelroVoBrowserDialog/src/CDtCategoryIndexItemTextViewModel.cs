using Selnevel.elroVo.Common.Data;
using System;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// テキストタイトルのViewModel
    /// </summary>
    public class CDtCategoryIndexItemTextViewModel : CDtCategoryIndexItemViewModelBase
    {               
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtCategoryIndexItemTextViewModel():base()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_itemProperty">
        /// ItemProperty
        /// </param>
        /// <param name="i_indexType">
        /// インデクスの型
        /// </param>
        [CLSCompliant(false)]
        public CDtCategoryIndexItemTextViewModel(CDtItemProperty i_itemProperty, DtIndexType i_indexType):base(i_itemProperty,i_indexType)
        {
        }

        #endregion

        #region Clone メソッド

        /// <summary>
        /// クローンを取得するメソッド
        /// </summary>
        /// <returns>
        /// インスタンスのクローン
        /// </returns>
        public override object Clone()
        {
            // Overridden because the base Clone reads the base CloneInstance. The hiding property
            // below is reached only through this class, so without this override the clone would
            // be of the base type.
            return CloneInstance;
        }

        /// <summary>
        /// インスタンスのクローンを返すプロパティ
        /// </summary>
        /// <returns>
        /// インスタンスのクローン
        /// </returns>
        protected new CDtCategoryIndexItemTextViewModel CloneInstance
        {
            get
            {
                return new CDtCategoryIndexItemTextViewModel(ItemProperty, IndexType){Value = Value};
            }
        }
        #endregion
    }
}
