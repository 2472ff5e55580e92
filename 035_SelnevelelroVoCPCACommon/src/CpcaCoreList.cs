/*
 * Supplies the list-valued attribute bases. CpcaAbsAttList forwards Add, Count, the indexer and
 * Data to one variable-length list. The List8 and List16 subclasses decide which list class that
 * is, each built for a given element type. The fixed-length base instead builds a
 * CpcaFixedLengthList of a set type and length and has no Add.
 */
using System;
using Selnevel.elroVo.CPCA.Common.Data;


namespace Selnevel.elroVo.CPCA.Common
{
    public abstract class CpcaAbsAttList : Attribute.CpcaAttribute
    {
        /// <summary>
        /// This class leaves it unset, so each subclass constructor must assign it before any
        /// member is used, or every member dereferences null.
        /// </summary>
        protected CpcaValiableLengthList m_data;

        public void Add(CpcaObject i_object)
        {
            m_data.Add(i_object);
        }

        public override CpcaObject Data
        {
            get	{ return m_data; }
        }

        public int Count
        {
            get { return m_data.Count; }
        }

        public CpcaObject this[int i_index]
        {
            get	{ return m_data[i_index]; }
            set { m_data[i_index] = value; }
        }
    }


    public abstract class CpcaAbsAttList8 : CpcaAbsAttList
    {
        public CpcaAbsAttList8(Type i_type)
        {
            m_data  = new CpcaList8(i_type);
        }
    }


    public abstract class CpcaAbsAttList16 : CpcaAbsAttList
    {
        public CpcaAbsAttList16(Type i_type)
        {
            m_data  = new CpcaList16(i_type);
        }
    }


    public abstract class CpcaAbsAttFixedLengthList : Attribute.CpcaAttribute
    {
        private CpcaFixedLengthList m_data;

        /// <summary>
        /// The type and length are given once here, and nothing in the class changes them
        /// afterwards.
        /// </summary>
        public CpcaAbsAttFixedLengthList(Type i_type, int i_length)
        {
            m_data = new CpcaFixedLengthList(i_type, i_length);
        }

        public override CpcaObject Data
        {
            get { return m_data; }
        }

        public int Count
        {
            get { return m_data.Count; }
        }

        public CpcaObject this[int i_index]
        {
            get { return m_data[i_index]; }
            // Replaces the element in an existing slot. Nothing here appends, so slots come only
            // from the length given at construction.
            set { m_data[i_index] = value; }
        }
    }
}
