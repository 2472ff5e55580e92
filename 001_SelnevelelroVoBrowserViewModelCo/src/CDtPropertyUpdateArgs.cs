/*
 * Carries the id of the property being updated and whether editing continues afterwards. Both
 * values are fixed at construction and written to the log as plain text.
 */
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    #region CDtPropertyUpdateArgs

    /// <summary>プロパティ情報更新コマンドに渡すパラメータ</summary>
    public class CDtPropertyUpdateArgs : IDtCommandArgs
    {

        #region プロパティ

        /// <summary>プロパティID</summary>
        private string m_propertyId;

        /// <summary>編集を継続するか</summary>
        private bool m_isContinueEdit;
        

        /// <summary>コンストラクタ</summary>
        /// <param name="i_propertyId">プロパティID</param>
        /// <param name="i_isContinueEdit">編集を継続するか</param>
        public CDtPropertyUpdateArgs(string i_propertyId, bool i_isContinueEdit)
        {
            // Both values are read-only after construction, so a different update needs a new args
            // object.
            m_propertyId = i_propertyId;
            m_isContinueEdit = i_isContinueEdit;
        }

        /// <summary>PropertyId</summary>
        public string PropertyId
        {
            get { return m_propertyId; }
        }

        /// <summary>編集を継続するか</summary>
        public bool IsContinueEdit
        {
            get { return m_isContinueEdit; }
        }

        #endregion

        #region logクラスメソッド

        /// <summary>ログ出力用文字列</summary>
        public string ToCommandLogString()
        {
            // The property id is logged as-is, without hashing. For example, "PropertyId:Title
            // IsContinueEdit:False".
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "PropertyId:{0} IsContinueEdit:{1}",
                PropertyId, IsContinueEdit);
        }

        #endregion
    }

    #endregion
}
