/*
 * Pairs a cabinet address with the attribute conditions of one search-history entry. The default
 * constructor gives an empty address and an empty list. The list constructor keeps the caller's
 * list object itself, so later changes to that list show through SearchProperty, and a null
 * argument leaves SearchProperty null. The single-property constructor wraps its argument in a new
 * one-element list.
 */
using System.Collections.Generic;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// 検索履歴に関する情報を返却するクラス
    /// </summary>
    public class CDtSearchHistoryData
    {
        /// <summary>
        /// キャビネット情報の取得、セット処理
        /// </summary>
        public string CabinetAddress
        {
            get
            {
              return m_cabinetAddress;
            }

            set
            {
              m_cabinetAddress = value;
            }
        }
        /// <summary>キャビネット情報</summary>
        private string m_cabinetAddress = string.Empty;

        /// <summary>
        /// 検索条件の取得
        /// </summary>
        public IList<CDtSearchHistoryProperty> SearchProperty
        {
            get
            {
              // There is no setter, so the reference cannot be swapped, but the returned list can
              // still be changed by anyone holding it.
              return m_searchProperty;
            }
        }
        /// <summary>検索条件</summary>
        private IList<CDtSearchHistoryProperty> m_searchProperty;

        /// <summary>
        /// 検索履歴に関する情報をもたないデフォルトのコンストラクタ
        /// </summary>
        public CDtSearchHistoryData()
        {
            m_cabinetAddress = string.Empty;

            m_searchProperty = new List<CDtSearchHistoryProperty>();
        }

        /// <summary>
        /// 検索履歴に関する情報をもつコンストラクタ
        /// </summary>
        /// <param name="i_cabinetAddress">キャビネット情報</param>
        /// <param name="i_searchProperty">検索条件情報</param>
        public CDtSearchHistoryData(string i_cabinetAddress, IList<CDtSearchHistoryProperty> i_searchProperty)
        {
            // The address is stored as given, null included.
            m_cabinetAddress = i_cabinetAddress;

            m_searchProperty = i_searchProperty;
        }

        /// <summary>
        /// 検索履歴に関する情報をもつコンストラクタ
        /// </summary>
        /// <param name="i_cabinetAddress">キャビネット情報</param>
        /// <param name="i_searchProperty">検索条件情報</param>
        public CDtSearchHistoryData(string i_cabinetAddress, CDtSearchHistoryProperty i_searchProperty)
        {
            m_cabinetAddress = i_cabinetAddress;

            m_searchProperty = new List<CDtSearchHistoryProperty>();
            m_searchProperty.Add(i_searchProperty);
        }
    }
}
