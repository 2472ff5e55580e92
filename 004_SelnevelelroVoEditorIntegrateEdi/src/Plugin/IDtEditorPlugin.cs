using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Plugin
{
    /// <summary>
    /// 原稿編集のプラグインのIFです。プラグインは <see cref="CDtEditorPluginExportAttribute"/> を付けて公開し、
    /// <see cref="CDtEditorPluginLoader"/> が読み込む。
    /// </summary>
    public interface IDtEditorPlugin
    {
        /// <summary>
        /// 指定されたパラメータでプラグインを初期化する (編集モードを取得する前に呼び出される)
        /// </summary>
        /// <param name="i_editorParameter">エディタパラメータ</param>
        void Initialize(CDtEditorParameter i_editorParameter);

        /// <summary>
        /// プラグインが提供する編集モードの一覧を取得する
        /// </summary>
        /// <returns>編集モードの一覧</returns>
        Collection<CDtEditingMode> GetEditMode();

        /// <summary>
        /// リボンのアプリケーションメニューに追加する項目の一覧を取得する
        /// </summary>
        /// <returns>アプリケーションメニュー項目の一覧</returns>
        IList<CDtApplicationMenuItemData> GetRibbonApplicationMenuItemList();
    }
}
