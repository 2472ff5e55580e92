namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 検索条件の結合演算子。
    /// </summary>
    public enum DtSearchAndOperatorType
    {
        AND,
        OR,
    }
}
