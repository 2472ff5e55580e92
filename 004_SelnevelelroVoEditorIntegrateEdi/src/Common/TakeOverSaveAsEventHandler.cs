using System.Windows;

using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// 名前を付けて保存を引き継ぐ処理
    /// </summary>
    /// <param name="i_savingDialog">保存中ダイアログ</param>
    /// <param name="i_filePath">保存先パス</param>
    /// <param name="i_saveType">保存形式</param>
    /// <param name="i_saveSettings">保存設定 (PDF以外は null)</param>
    /// <returns>保存に成功した場合 true</returns>
    public delegate bool TakeOverSaveAsEventHandler(Window i_savingDialog, string i_filePath, DtDocumentType i_saveType, CDtSaveSettings i_saveSettings);
}
