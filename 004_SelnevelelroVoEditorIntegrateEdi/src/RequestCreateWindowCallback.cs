using System.Windows;

using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// 新しいエディタウィンドウの生成を依頼するコールバック
    /// </summary>
    /// <param name="window">依頼元のウィンドウ</param>
    /// <param name="startupInfomation">起動情報</param>
    /// <param name="saveFilePath">保存先パス</param>
    public delegate void RequestCreateWindowCallback(Window window, CDtStartupInformation startupInfomation, string saveFilePath);
}
