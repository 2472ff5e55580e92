using System.Collections.Generic;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Data;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog
{
    /// <summary>
    /// Bates番号書式ダイアログが書式の編集に使う機能 (マクロ一覧、マクロ表示文字列、各設定ダイアログ)
    /// </summary>
    public interface IDtBatesNumberFormatExtension
    {
        /// <summary>挿入できるマクロの一覧を取得する</summary>
        /// <returns>マクロの一覧</returns>
        IList<CDtListItemData> GetInsertMacroList();

        /// <summary>Bates番号マクロが設定されているかどうか</summary>
        /// <returns>設定されている場合 true</returns>
        bool IsSettingBatesNumberMacro();

        /// <summary>マクロの表示文字列を取得する</summary>
        /// <param name="i_listItemData">マクロの項目</param>
        /// <returns>表示文字列 (取り消された場合は空文字)</returns>
        string GetDisplayMacroText(CDtListItemData i_listItemData);

        /// <summary>マクロの表示文字列を簡易表示の文字列に置き換える</summary>
        /// <param name="i_targetText">対象文字列</param>
        /// <returns>置き換えた文字列</returns>
        string DisplaMacroTextToSimpleText(string i_targetText);

        /// <summary>ページ番号マクロを含むかどうか</summary>
        /// <param name="i_targetText">対象文字列</param>
        /// <returns>含む場合 true</returns>
        bool ContainsPageNumber(string i_targetText);

        /// <summary>フォント設定ダイアログを表示する</summary>
        /// <param name="i_args">設定の受け渡し</param>
        void FontSetting(CDtBatesNumberSubprocessingArgs i_args);

        /// <summary>位置設定ダイアログを表示する</summary>
        /// <param name="i_args">設定の受け渡し</param>
        void PositionSetting(CDtBatesNumberSubprocessingArgs i_args);

        /// <summary>ページ番号設定ダイアログを表示する</summary>
        /// <param name="i_args">設定の受け渡し</param>
        void PageNumberSetting(CDtBatesNumberSubprocessingArgs i_args);
    }
}
