namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// インサーターの給紙元ID(IsInserterはこの値だけをインサーターとみなす)。
    /// </summary>
    public enum DtInserterId
    {
        /// <summary>
        /// インサーター
        /// </summary>
        SingleInserter = 0x10000
    }
}
