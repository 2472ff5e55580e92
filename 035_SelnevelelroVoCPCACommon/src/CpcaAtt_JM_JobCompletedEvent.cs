/*
 * Defines attribute 2 as a list of notification profiles. The abstract base keeps a CpcaList8
 * typed to CpcaStructNotificationProfile and returns it as Data, and the concrete class supplies
 * the number through AttributeId.
 */
using System;
using Selnevel.elroVo.CPCA.Common.Data;


namespace Selnevel.elroVo.CPCA.Common
{
    public class CpcaAtt00002_NotificationProfile  : CpcaAbsAttNotificationProfileList8
    {
        public const ushort ID = 2;

        public override ushort AttributeId
        {
            get { return ID; }
        }
    }


    public abstract class CpcaAbsAttNotificationProfileList8 : Attribute.CpcaAttribute
    {
        private CpcaList8 m_data = new CpcaList8(typeof(CpcaStructNotificationProfile));
        protected CpcaAbsAttNotificationProfileList8()
        {}

        public void Add(CpcaStructNotificationProfile i_addData)
        {
            m_data.Add(i_addData);
        }

        public override CpcaObject Data
        {
            get	{ return m_data; }
        }

        public int Count
        {
            get { return m_data.Count; }
        }

        public CpcaStructNotificationProfile this[int i_index]
        {
            // Reads cast the stored item back to the profile type the list was created for, and
            // writes replace the item at that index.
            get	{ return (CpcaStructNotificationProfile) m_data[i_index]; }
            set { m_data[i_index] = value; }
        }
    }
}
