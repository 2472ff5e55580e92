using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// 上書き保存を引き継ぐ処理
    /// </summary>
    /// <param name="i_savingDialog">保存中ダイアログ</param>
    /// <returns>保存に成功した場合 true</returns>
    public delegate bool TakeOverSaveEventHandler(Window i_savingDialog);
}
