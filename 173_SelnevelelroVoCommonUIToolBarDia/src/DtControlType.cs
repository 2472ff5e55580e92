namespace Selnevel.elroVo.CommonUI.ToolBarDialog
{
    /// <summary>
    /// IwDT要のControlータイプを表す列挙型
    /// </summary>
    public enum DtControlType
    {
        /// <summary> Controlを表す </summary>
        Control,

        /// <summary> Groupを表す </summary>
        Group,

        /// <summary> Separatorを表す </summary>
        Separator,

        /// <summary> 種類不明を表す </summary>
        Unknown,
    }
}
