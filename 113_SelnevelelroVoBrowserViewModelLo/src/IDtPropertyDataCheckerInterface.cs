using System;
using System.Windows;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// プロパティ値の入力チェックを行うクラスのインターフェース
    /// (<see cref="CDtPropertyDataChecker"/>、<see cref="CDtWorkingFolderPropertyDataChecker"/>)
    /// </summary>
    public interface IDtPropertyDataCheckerInterface
    {
        /// <summary>
        /// プロパティ値をチェックします。変更のない値はキャンセル扱いです。
        /// </summary>
        /// <param name="i_value">入力値</param>
        /// <param name="i_oldValue">変更前の値</param>
        /// <param name="i_itemProperty">属性情報</param>
        /// <param name="i_window">メッセージの親ウィンドウ</param>
        /// <param name="i_firstSelectedViewItemInfo">選択中の先頭アイテム</param>
        /// <param name="o_isLostFocus">フォーカス喪失か否か</param>
        /// <returns>チェック結果</returns>
        [CLSCompliant(false)]
        CDtResultData CheckProperty(object i_value, object i_oldValue, CDtItemProperty i_itemProperty, Window i_window, IDtViewItemInfo i_firstSelectedViewItemInfo, ref bool o_isLostFocus);

        /// <summary>
        /// プロパティ値をチェックします。
        /// </summary>
        /// <param name="i_value">入力値</param>
        /// <param name="i_oldValue">変更前の値</param>
        /// <param name="i_itemProperty">属性情報</param>
        /// <param name="i_window">メッセージの親ウィンドウ</param>
        /// <param name="i_firstSelectedViewItemInfo">選択中の先頭アイテム</param>
        /// <param name="i_isCancelSameValue">変更のない値をキャンセル扱いにするか否か</param>
        /// <param name="o_isLostFocus">フォーカス喪失か否か</param>
        /// <returns>チェック結果</returns>
        [CLSCompliant(false)]
        CDtResultData CheckProperty(object i_value, object i_oldValue, CDtItemProperty i_itemProperty, Window i_window, IDtViewItemInfo i_firstSelectedViewItemInfo, bool i_isCancelSameValue, ref bool o_isLostFocus);

        /// <summary>
        /// 名前プロパティの値をチェックします。
        /// </summary>
        /// <param name="i_value">入力値</param>
        /// <param name="i_oldValue">変更前の値</param>
        /// <param name="i_firstSelectedViewItemInfo">選択中の先頭アイテム</param>
        /// <returns>チェック結果</returns>
        [CLSCompliant(false)]
        CDtResultData NamePropertyCheck(object i_value, object i_oldValue, IDtViewItemInfo i_firstSelectedViewItemInfo);
    }
}
