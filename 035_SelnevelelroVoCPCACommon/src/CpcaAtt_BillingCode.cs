/*
 * Defines attribute 305 as a list of billing-code structures. The abstract base keeps one
 * CpcaList8 typed to CpcaStructBillingCode, and the concrete class only supplies the number
 * through AttributeId.
 */
using System;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    public class CpcaAtt00305_BillingCode : CpcaAbsAttBillingCode
    {
        public const ushort ID = 305;

        public override ushort AttributeId
        {
            get { return ID; }
        }
    }


    public abstract class CpcaAbsAttBillingCode : Attribute.CpcaAttribute
    {
        /// <summary>
        /// Created with the attribute and never replaced, and Data returns this same list, so
        /// whatever reads Data sees the items added through Add and the indexer.
        /// </summary>
        private CpcaList8 m_data = new CpcaList8(typeof(CpcaStructBillingCode));
        protected CpcaAbsAttBillingCode()
        {}

        public void Add(CpcaStructBillingCode i_addData)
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

        public CpcaStructBillingCode this[int i_index]
        {
            // Casts the stored item back to the type the list was created for.
            get	{ return (CpcaStructBillingCode) m_data[i_index]; }
            set { m_data[i_index] = value; }
        }
    }
}
