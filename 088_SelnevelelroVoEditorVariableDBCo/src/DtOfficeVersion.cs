namespace Selnevel.elroVo.Editor.Variable.DBConnector
{
    /// <summary>
    /// Officeのバージョン
    /// </summary>
    public enum DtOfficeVersion
    {
        // Office2007
        Office2007,
        // Office2010
        Office2010,
        // Office2013
        Office2013,
        // 不明
        NONE,
    };
}
