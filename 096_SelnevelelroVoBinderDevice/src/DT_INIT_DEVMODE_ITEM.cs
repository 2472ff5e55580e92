using Selnevel.iW.Wrapper.CCDSDK.Common;

namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// アプリケーション初期化で DevMode に書く項目と値
    /// </summary>
    internal struct DT_INIT_DEVMODE_ITEM
    {
        /// <summary>
        /// 項目ID
        /// </summary>
        public IwItemID Item;

        /// <summary>
        /// 値（数値、または用紙選択の構造体）
        /// </summary>
        public object Value;
    }
}
