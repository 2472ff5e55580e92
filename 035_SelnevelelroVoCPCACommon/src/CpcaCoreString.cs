/*
 * Supplies the string-valued attribute bases. Each one owns a single string data object, returns
 * it as Data and forwards Value to it. The 8 and 16 variants build their string object up front,
 * while the fixed-length variant takes its length in the constructor and also exposes the string's
 * Encoder and Length.
 */
using System;
using System.Text;

using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    public abstract class CpcaAbsAttString8 : Attribute.CpcaAttribute
    {
        private CpcaString8 m_data = new CpcaString8();
        protected CpcaAbsAttString8()
        {}

        public override CpcaObject Data
        {
            get	{ return m_data; }
        }

        public string Value
        {
            get	{ return m_data.Value; }
            set { m_data.Value = value; }
        }
    }


    public abstract class CpcaAbsAttString16 : Attribute.CpcaAttribute
    {
        private CpcaString16 m_data = new CpcaString16();
        protected CpcaAbsAttString16()
        {}

        public override CpcaObject Data
        {
            get	{ return m_data; }
        }

        public string Value
        {
            get	{ return m_data.Value; }
            set { m_data.Value = value; }
        }
    }


    public abstract class CpcaAbsAttFixedLengthString : Attribute.CpcaAttribute
    {
        private CpcaFixedLengthString m_data;
        /// <summary>
        /// The length is set here for the life of the attribute, and Length only reports it.
        /// </summary>
        public CpcaAbsAttFixedLengthString(int i_length)
        {
            m_data = new CpcaFixedLengthString(i_length);
        }


        public override CpcaObject Data
	    {
		    get { return m_data; }
	    }

        public string Value
        {
            get	{ return m_data.Value; }
            set { m_data.Value = value; }
        }

        /// <summary>
        /// Forwarded to the fixed-length string, so setting it changes the encoding that object
        /// holds for its text.
        /// </summary>
        public Encoding Encoder
        {
            get	{ return m_data.Encoder; }
            set { m_data.Encoder = value; }
        }

        public int Length
        {
            get { return m_data.Length; }
        }
    }
}
