namespace Selnevel.elroVo.DMS.Utility.DBManager.ProcessHelper
{
    /// <summary>
    /// パケット: a packet that CDtRequester sends and CDtReceiver receives through the pipe between
    /// the processes. A packet class is [Serializable]; the binary formatter writes it whole.
    /// </summary>
    public interface IDtData
    {
    }
}
