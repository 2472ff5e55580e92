/*
 * Shows the icon color dialog with the icon's current color and, when the user confirms, writes
 * the chosen color onto the given icon info and passes it to the output bar manager's EditIcon
 * along with the user settings navigator. It returns true only when the dialog returns OK and
 * EditIcon raises no CDtOutputBarException.
 */
using System.Xml.XPath;
using System.Windows;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 出力ツールバーのアイコンの色を編集するヘルパークラスです。
    /// </summary>
    public static class CDtOutputIconColorEditor
    {
        /// <summary>
        /// アイコンの色を編集します。
        /// </summary>
        /// <param name="io_iconInfo">選択しているアイコン情報。色の編集に成功すると変更される</param>
        /// <param name="i_userNavi">ユーザー設定のナビゲータ</param>
        /// <param name="i_manager">出力バーの管理クラス</param>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        /// <returns>色の編集に成功すればtrue、それ以外ではfalse</returns>
        public static bool Edit( CDtOutputIconInfo io_iconInfo, IXPathNavigable i_userNavi,
            CDtOutputBaseManager i_manager, Window i_ownerWindow )
        {
            // Only the icon info and the manager are checked. The navigator and owner window are
            // passed on as given.
            if ( null == io_iconInfo || null == i_manager )
            {
                CDtDefines.Logger.LogError( "CDtOutputIconColorEditor param = null" );
                return false;
            }

            CDtOutputIconInfo iconInfo = io_iconInfo;

            // ダイアログ表示
            CDtDialogData data = new CDtDialogData( i_ownerWindow, null, null, new object[] { iconInfo.Color } );
            CDtOutputIconColorDialog editDialog = CDtDialogHelper.CreateDialogBaseInstance( typeof( CDtOutputIconColorDialog ), data ) as CDtOutputIconColorDialog;
            if ( editDialog.ShowDialog() == DtBrowserDialogResult.OK )
            {
                try
                {
                    // 色を変更
                    iconInfo.Color = editDialog.SelectColor;

                    // The new color is already set on the caller's object when this runs, so a
                    // CDtOutputBarException returns false with that color still in place.
                    i_manager.EditIcon( iconInfo, i_userNavi );
                }
                catch ( CDtOutputBarException )
                {
                    return false;
                }

                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
