/*
 * Describes one attribute condition of a search-history entry: the input value type, a display
 * name, the attribute ID and the entered values. CDtSearchHelper.SetSearchHistory matches
 * PropertyID against each row's selected attribute, then compares and copies SearchValue. Every
 * constructor leaves DisplayName empty. The collection constructor keeps the caller's collection,
 * while the string constructor wraps its value in a new one-element collection.
 */
using Selnevel.elroVo.Browser.Common;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// 検索履履歴に関する属性を返却するクラス
    /// </summary>
    public class CDtSearchHistoryProperty
    {
        /// <summary>
        /// 検索入力値の種別の取得、セット処理
        /// </summary>
        public DtSearchValueType SearchValueType
        {
            get
            {
              return m_searchValueType;
            }

            set
            {
              m_searchValueType = value;
            }
        }
        /// <summary>検索入力値の種別</summary>
        private DtSearchValueType m_searchValueType;

        /// <summary>
        /// 属性表示名の取得、セット処理
        /// </summary>
        public string DisplayName
        {
            get
            {
              return m_displayName;
            }

            set
            {
              m_displayName = value;
            }
        }
        /// <summary>属性表示名</summary>
        private string m_displayName = string.Empty;

        /// <summary>
        /// 属性IDの取得、セット処理
        /// </summary>
        public string PropertyID
        {
            get
            {
              return m_propertyID;
            }

            set
            {
              m_propertyID = value;
            }
        }
        /// <summary>属性ID</summary>
        private string m_propertyID;

        /// <summary>
        /// 入力値一覧の取得
        /// </summary>
        public Collection<string> SearchValue
        {
            get
            {
              // There is no setter; SetSearchValue is the only way to replace the collection,
              // though its contents can be changed directly.
              return m_searchValue;
            }
        }
        /// <summary>入力値一覧</summary>
        private Collection<string> m_searchValue;

        /// <summary>
        /// 属性情報をもたないデフォルトのコンストラクタ
        /// </summary>
        public CDtSearchHistoryProperty()
        {
            // Defaults are the NoneType type, empty strings and an empty value list, so no
            // member is null.
            m_searchValueType = DtSearchValueType.NoneType;
            m_displayName = string.Empty;
            m_propertyID = string.Empty;

            m_searchValue = new Collection<string>();
        }

        /// <summary>
        /// 履歴に関する属性情報をもつコンストラクタ
        /// </summary>
        /// <param name="i_searchValueType">入力値の種別</param>
        /// <param name="i_propertyID">属性ID情報</param>
        /// <param name="i_searchValue">入力値一覧</param>
        public CDtSearchHistoryProperty(DtSearchValueType i_searchValueType, string i_propertyID, Collection<string> i_searchValue)
        {
            m_searchValueType = i_searchValueType;
            m_displayName = string.Empty;
            m_propertyID = i_propertyID;

            // The caller's collection is kept, not copied, so it and SearchValue are the same
            // object; a null argument leaves SearchValue null.
            m_searchValue = i_searchValue;
        }

        /// <summary>
        /// 履歴に関する属性情報をもつコンストラクタ
        /// </summary>
        /// <param name="i_searchValueType">入力値の種別</param>
        /// <param name="i_propertyID">属性ID情報</param>
        /// <param name="i_searchValue">入力値一覧</param>
        public CDtSearchHistoryProperty(
                                        DtSearchValueType i_searchValueType
                                        ,string i_propertyID
                                        ,string i_searchValue
                                        )
        {
            m_searchValueType = i_searchValueType;
            m_displayName = string.Empty;
            m_propertyID = i_propertyID;

            m_searchValue = new Collection<string>();
            // A null value is still added, giving a one-element collection.
            m_searchValue.Add(i_searchValue);
        }

        /// <summary>
        /// 入力値情報を設定する
        /// </summary>
        /// <param name="i_value"></param>
        public void SetSearchValue( Collection<string> i_value )
        {
            // The old collection is emptied before it is replaced, which also empties it for
            // anyone else holding it, such as a caller whose collection was passed to a
            // constructor. Passing the collection already held ends with that same collection, now
            // empty. A null argument leaves SearchValue null.
            if (null != m_searchValue)
            {
                m_searchValue.Clear();
            }
            m_searchValue = i_value;
        }
    }
}
