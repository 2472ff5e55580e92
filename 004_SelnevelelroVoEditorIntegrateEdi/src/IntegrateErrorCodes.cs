namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// 統合エディタの編集コマンドのソースコードエラーコード (モジュールID "ITE" のエラーコードの復帰値)
    /// </summary>
    internal enum IntegrateErrorCodes
    {
        /// <summary>ページ編集 (移動・コピー) コマンドの失敗</summary>
        Command_EditPageCommand = 31,

        /// <summary>ページ回転コマンドの失敗</summary>
        Command_RotatePageCommand = 34,
    }
}
