using System;

namespace Selnevel.elroVo.Editor.Integrate.Common
{
    /// <summary>
    /// 装置設定変更検知の抑止管理インターフェース (Dispose で抑止を解除する)
    /// </summary>
    public interface IDtDeviceSettingsChangeDisabled : IDisposable
    {
    }
}
