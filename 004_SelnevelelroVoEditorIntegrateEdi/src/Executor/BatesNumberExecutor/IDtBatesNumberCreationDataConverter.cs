namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor.BatesNumberExecutor
{
    /// <summary>
    /// Bates番号の作成データを作るときの変換 (長さの単位からポイントへ、表示文字列からマクロ文字列へ)
    /// </summary>
    public interface IDtBatesNumberCreationDataConverter
    {
        /// <summary>表示単位の長さをポイントに変換する</summary>
        /// <param name="i_convertValue">表示単位の長さ</param>
        /// <returns>ポイント</returns>
        int ConvertToPoint(double i_convertValue);

        /// <summary>表示文字列をマクロ文字列に置き換える</summary>
        /// <param name="i_targetText">対象文字列</param>
        /// <returns>マクロ文字列</returns>
        string ReplaceToMacroText(string i_targetText);
    }
}
