namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 属性編集出力アイコンの編集タイミング (<see cref="CDtOuterEditPropertyIconData.EditType"/>)
    /// </summary>
    public enum DtPropertyEditType
    {
        /// <summary>
        /// 入力ダイアログを出さず、設定済みの属性値で更新する
        /// </summary>
        NotInputDialogAndUpdate,

        /// <summary>
        /// 入力ダイアログで属性値を入力して更新する
        /// </summary>
        InputDialogAndUpdate,
    }
}
