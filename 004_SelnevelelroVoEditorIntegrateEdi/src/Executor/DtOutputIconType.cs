namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    /// <summary>
    /// 外部出力アイコンの種類
    /// </summary>
    internal enum DtOutputIconType
    {
        /// <summary>該当なし</summary>
        None,

        /// <summary>アクションフォルダ</summary>
        ActionFolder,

        /// <summary>プロパティ編集</summary>
        EditProperty,
    }
}
