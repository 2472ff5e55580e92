namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using System.Collections.Generic;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;

    /// <summary>
    /// ドロップされた PDF のページのコピーを実行するデリゲート
    /// </summary>
    /// <param name="i_logicViewModel">ロジックビューモデル</param>
    /// <param name="i_commandParameter">コマンドパラメータ</param>
    /// <param name="i_dropTreeItem">ドロップ先のフォルダ</param>
    /// <param name="i_clipboardData">ドロップされたデータ</param>
    /// <returns>実行したか否か</returns>
    public delegate bool ExecutePdfCopyDelegate(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_dropTreeItem, CDtClipboardData i_clipboardData);

    /// <summary>
    /// ドロップされた PDF のページの抽出を実行するデリゲート
    /// </summary>
    /// <param name="i_logicViewModel">ロジックビューモデル</param>
    /// <param name="i_commandParameter">コマンドパラメータ</param>
    /// <param name="i_dropTreeItem">ドロップ先のフォルダ</param>
    /// <param name="i_clipboardData">ドロップされたデータ</param>
    /// <returns>実行したか否か</returns>
    public delegate bool ExecutePdfExtractDelegate(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_dropTreeItem, CDtClipboardData i_clipboardData);

    /// <summary>
    /// 複数のファイルの PDF 変換を実行するデリゲート
    /// </summary>
    /// <param name="i_logicViewModel">ロジックビューモデル</param>
    /// <param name="i_commandParameter">コマンドパラメータ</param>
    /// <param name="i_parentFolder">変換先のフォルダ</param>
    /// <param name="i_targetItemInfoList">変換するアイテム</param>
    /// <returns>実行したか否か</returns>
    public delegate bool ExecutePdfConvertDelegate(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentFolder, IList<IDtViewItemInfo> i_targetItemInfoList);
}
