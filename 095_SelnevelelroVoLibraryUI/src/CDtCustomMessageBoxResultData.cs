/*
 * Holds the button name and check box state returned from a custom message box, either empty by
 * default or set from given values.
 */
namespace Selnevel.elroVo.Library.UI
{
    #region Custom Button
    /// <summary>
    /// CustomMesseageBox押下時の返却情報を保持するクラスです。
    /// <para>アプリケーションでCustomButton、CustomCheckBoxがtrueの時に返却値を取得する場合に使用。</para>
    /// </summary>
    public class CDtCustomMessageBoxResultData
    {
        #region 外部I/F
        /// <summary>ボタン名</summary>
        public string CustomButtonResult { get; set; }
        /// <summary>チェックボックス値</summary>
        public bool CustomCheckBoxResult { get; set; }
        #endregion

        #region コンストラクタ&デストラクタ
        /// <summary>
        /// Starts with an empty button name and an unchecked box, so the name is never null here.
        /// </summary>
        public CDtCustomMessageBoxResultData()
        {
            this.CustomButtonResult = string.Empty;
            this.CustomCheckBoxResult = false;
        }

        /// <summary>
        /// Stores both values as given; a null name stays null.
        /// </summary>
        public CDtCustomMessageBoxResultData(string i_buttonResult, bool i_checkBoxResult)
        {
            this.CustomButtonResult = i_buttonResult;
            this.CustomCheckBoxResult = i_checkBoxResult;
        }

        #endregion

    }

    #endregion

}
