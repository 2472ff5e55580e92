namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// ガジェットのプリンタ設定で変更された出力先の組み合わせ
    /// </summary>
    public enum OutputSet
    {
        /// <summary>変更なし</summary>
        None = 0,

        /// <summary>プリンタのみ</summary>
        Print,

        /// <summary>ファクスのみ</summary>
        Fax,

        /// <summary>プリンタとファクス</summary>
        PrintFax,
    }
}
