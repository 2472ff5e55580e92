using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Plugin
{
    /// <summary>
    /// ナビゲーションタブで使用しているCommandBindingを取得する処理
    /// </summary>
    /// <returns>ナビゲーションタブで使用しているCommandBinding (ない場合は null)</returns>
    public delegate CommandBindingCollection GetNavigationTabCommandBindingsHandler();
}
