/*
 * Declares the callback delegate types and the button-kind enum that connect the extract-settings
 * dialog to the code that owns it. Two getters take an item info and return a property list or a
 * text property list. One callback hands back the finished extract list and closes the dialog.
 * Another reports a button action together with the chosen kind, the selected entry and a nullable
 * index, and a parameterless one requests an export. No logic runs here; callers supply every
 * implementation.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>プロパティ一覧を返すデリゲート</summary>
    /// <param name="i_cabinet">保管庫</param>
    /// <returns>プロパティ一覧</returns>
    [CLSCompliant(false)]
    public delegate IList<CDtItemProperty> PropertyListGetDelegate(IDtViewItemInfo i_cabinet);

    /// <summary>テキストプロパティ一覧を返すデリゲート</summary>
    /// <param name="i_cabinet">保管庫</param>
    /// <returns>テキストプロパティ一覧</returns>
    [CLSCompliant(false)]
    public delegate IList<CDtItemProperty> TextPropertyListGetDelegate(IDtViewItemInfo i_cabinet);

    /// <summary>抽出設定一覧を設定し、設定ダイアログを閉じるデリゲート</summary>
    /// <param name="i_extractDataList">抽出設定一覧</param>
    public delegate void UpdataCloseExtractListDelegate(IList<CDtExtractSettingsData> i_extractDataList);

    // 抽出設定ボタン種類
    public enum DtExtractListButtonType
    {
        /// <summary>
        /// None is the zero value, so a DtExtractListButtonType that was never assigned reads as
        /// None and not as one of the three buttons.
        /// </summary>
        None,       // その他操作
        Add,        // 追加
        Edit,       // 編集
        /// <summary>
        /// Values run from None = 0 to Delete = 3 in declaration order, so inserting a member
        /// earlier shifts the numbers of any value that is stored or cast.
        /// </summary>
        Delete,    // 削除
    };

    /// <summary>抽出設定操作呼び出しデリゲート</summary>
    /// <param name="i_buttonType">ボタンの種類</param>
    /// <param name="i_extractData">抽出設定</param>
    /// <param name="i_index">データのインデックス</param>
    public delegate void DoExtractListButtonDelegate(DtExtractListButtonType i_buttonType, CDtExtractSettingDisplayData i_extractData, int? i_index);

    /// <summary>抽出設定ファイル出力呼び出しデリゲート</summary>
    public delegate void ExportExtractListDelegate();
}
