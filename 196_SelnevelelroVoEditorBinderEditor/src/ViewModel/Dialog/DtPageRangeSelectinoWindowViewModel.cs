/*
 * Declares a handler delegate that receives a first-page/last-page view model. It also declares
 * the public interface through which page-setting dialog code reads the target page index, writes
 * per-page print attributes, removes them, and shows a standard exception message.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Selection;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog
{
    /// <summary>両面印刷時の1枚目/最終ページのダイアログにバインディングするViewModel</summary>
    internal delegate void FirstPageLastPageReflectHandler(CDtFirstPageLastPageViewModel i_viewModel);

    /// <summary>
    /// One SetPagePrintSetting overload takes a single attribute and value, and the other takes a
    /// dictionary of attribute-to-value pairs, so several values can be passed in one call. Removal
    /// likewise takes a list of attributes.
    /// </summary>
    public interface IDtPageSettingChildAccessAssistant
    {
        /// <summary>印刷面単位設定個別設定の可否を設定に反映した対象の文書インデックスを取得する</summary>
        int GetTargetPageIndex();

        /// <summary>印刷面単位設定を設定する</summary>
        void SetPagePrintSetting(DtAttribute i_attribute, object i_setValue);

        /// <summary>印刷面単位設定を設定する</summary>
        void SetPagePrintSetting(IDictionary<DtAttribute, object> i_setValueList);

        /// <summary>印刷面単位設定を削除する</summary>
        void RemovePagePrintSetting(IList<DtAttribute> i_attributeList);
        
        /// <summary> C#標準の例外のエラーメッセージをライブラリ内で, 標準的な方法で表示するアシスタント</summary>
        void ShowCommonExeptionErrorMessage(Exception i_exception);
    }
}
