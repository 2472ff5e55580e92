/*
 * Edits property-pane values for one browser view model, acting only on properties found in the
 * pane data's updated-properties list. The reset methods restore default values and then raise a
 * "PropertyPaneData" change on the view model's status. UpdateItemProperty writes a value and,
 * when called for the main browser, broadcasts it through the messenger for the search window's
 * pane data. Dispose drops the view model reference, after which the helper must not be used.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// プロパティペインの編集用ヘルパー
    /// </summary>
    public class CDtPropertyHelper : IDisposable
    {
        /// <summary>elroVo_BrowserのViewModel</summary>
        private IDtBrowserViewModel m_browserViewModel;

        /// <summary>
        /// プロパティペイン編集ヘルパーコンストラクタ
        /// </summary>
        /// <param name="i_browserViewModel">elroVo_BrowserのViewModel</param>
        internal CDtPropertyHelper(IDtBrowserViewModel i_browserViewModel)
        {
            // The reference is held until Dispose sets it to null.
            m_browserViewModel = i_browserViewModel;
        }


        /// <summary>
        /// プロパティのデフォルト値化
        /// </summary>
        public void ResetItemProperty()
        {
            IList<CDtItemProperty> l_updatedIemList = m_browserViewModel.Status.PropertyPaneData.GetUpdatedPropertiesList();
            string l_editId = m_browserViewModel.Status.PropertyPaneData.EditId;
            foreach(CDtItemProperty l_item in l_updatedIemList)
            {
                m_browserViewModel.Status.PropertyPaneData.ResetItemPropertyValue(l_item.Item);
            }
            // Written back after the loop, so EditId ends with the value it had before the resets;
            // the change notification below is raised even when the updated list was empty.
            m_browserViewModel.Status.PropertyPaneData.EditId = l_editId;

            // イベントハンドラー発生させる
            m_browserViewModel.Status.UpdatePropertyNotify("PropertyPaneData"); 
        }

        /// <summary>
        /// 指定された個別プロパティのデフォルト値化
        /// </summary>
        /// <param name="i_propertyId">プロパティID</param>
        public void ResetItemProperty(string i_propertyId)
        {
            if (string.IsNullOrEmpty(i_propertyId))
            {
                // Both null and empty IDs are rejected here, unlike UpdateItemProperty, which
                // returns early only on null.
                throw new ArgumentException("i_propertyId is null");
            }

            // 更新リストに今回のプロパティIDが含まれている場合に
            // デフォルト値化を行う
            IList<CDtItemProperty> l_updatedIemList = m_browserViewModel.Status.PropertyPaneData.GetUpdatedPropertiesList();
            foreach (CDtItemProperty l_item in l_updatedIemList)
            {
                // Only the first matching entry is reset. If the ID is not in the updated list,
                // nothing is reset, but the change notification below is still raised.
                if (i_propertyId.Equals(l_item.Item))
                {
                    m_browserViewModel.Status.PropertyPaneData.ResetItemPropertyValue(l_item.Item);
                    break;
                }
            }

            // イベントハンドラー発生させる
            m_browserViewModel.Status.UpdatePropertyNotify("PropertyPaneData"); 
        }


        /// <summary>
        /// プロパティを更新する。
        /// </summary>
        /// <param name="i_propertyId">プロパティID</param>
        /// <param name="i_value">各プロパティの値</param>
        public void UpdateItemProperty(string i_propertyId, object i_value)
        {
            // Only null returns early; an empty ID falls through and matches no entry.
            if (null == i_propertyId )
            {
                return;
            }

            IList<CDtItemProperty> l_updatedIemList = m_browserViewModel.Status.PropertyPaneData.GetUpdatedPropertiesList();
            foreach (CDtItemProperty l_item in l_updatedIemList)
            {
                // Properties not in the updated list are left untouched and nothing is sent. No
                // UpdatePropertyNotify is raised here, unlike the reset methods.
                if (i_propertyId.Equals(l_item.Item))
                {
                    m_browserViewModel.Status.PropertyPaneData.UpdateItemPropertyValue(i_propertyId, i_value);


                    // Search WindowにMessageを送信して、Plugin item側のPropertyPaneDataに値をセットする。
                    if (m_browserViewModel.Type == DtBrowserType.MainBrowser)
                    {
                        // Only the main browser broadcasts, sending the property ID and new value
                        // as an UpdateControlValueRequest.
                        CDtPropertyArgs l_propArgs = new CDtPropertyArgs(DtPropertyRequestType.UpdateControlValueRequest);
                        l_propArgs.PropertyId = l_item.Item;
                        l_propArgs.Value = i_value;

                        CDtMessenger.Default.Send(l_propArgs);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// プロパティペイン編集ヘルパーの終了処理
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) releases the view model reference, and SuppressFinalize tells the
            // runtime this instance needs no finalization.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// プロパティペイン編集ヘルパーの終了処理
        /// </summary>
        /// <param name="i_disposing">Trueでマネージ/アンマネージリソース開放</param>
        internal void Dispose(bool i_disposing)
            {
            // Only the disposing path clears the reference; there is no unmanaged resource to
            // release.
            if (i_disposing)
            {
                m_browserViewModel = null;
            }
        }
    }
}
