/*
 * Binds attribute number 11508 to the list behaviour inherited from CpcaAbsAttUnsignedLongList16
 * by reporting ID as its AttributeId.
 */
namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// 属性番号 11508 : ログ送信先リスト
    /// 構成データ番号 00013
    /// </summary>
    public class CpcaAtt11508_LogDeliveryObjectList : CpcaAbsAttUnsignedLongList16
    {
        public const ushort ID = 11508;

        public override ushort AttributeId
        {
            get { return ID; }
        }
    }
}
