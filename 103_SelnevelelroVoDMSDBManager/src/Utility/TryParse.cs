namespace Selnevel.elroVo.DMS.DBManager.Utility
{
    /// <summary>
    /// 文字列から値への変換(Int32.TryParse, Double.TryParse などの形)
    /// </summary>
    /// <typeparam name="T">変換後の型</typeparam>
    /// <param name="s">文字列</param>
    /// <param name="result">変換結果</param>
    /// <returns>変換できたとき true</returns>
    public delegate bool TryParse<T>(string s, out T result);
}
