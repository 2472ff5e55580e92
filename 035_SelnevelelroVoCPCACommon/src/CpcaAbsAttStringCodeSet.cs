using System;
using System.Text;
using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// A base class for attributes with character string
    /// </summary>
    public abstract class CpcaAbsAttStringCodeSet : CpcaAttribute
    {
        /// <summary>
        /// Create a data configuration instance.
        /// </summary>
        protected abstract CpcaStructStringCodeSet StringCodeSet {
            // Implementations must return the same instance on every call. Data, Code, Text and
            // Encoder all go through it, so a new object each time would lose values already set.
            get;
        }

        /// <summary>
        /// Analyze binary data. 
        /// <param name="i_buffer">the binary data</param>
        /// <param name="i_start">analyzing start position in binary data</param>
        /// </summary>
        /// <returns>if it succeeds in analysis, end position in the binary data. If not, it returns 'start position value -1'. 
        /// If it fails to analyze, it discards an analyzed result and retains the value of the attribute.</returns>
        public override int Decode(byte[] i_buffer, int i_start)
        {
            // The base decode runs first so that Encoder reflects the decoded data before it is
            // checked.
            int rval = base.Decode(i_buffer, i_start);
            // Only the encoder's code page is compared. Whenever ASCII is in use, any decoded code
            // set value is replaced by 17.
            if (Encoder.CodePage == Encoding.ASCII.CodePage) {
                Code = 17;   // Change to (ASCII)
            } 
            return rval;
        }

        /// <summary>
        /// Returns the data structure. 
        /// </summary>
        public override CpcaObject Data {
            // Encoding and decoding work on the same structure that Code, Text and Encoder read
            // and write.
            get { return StringCodeSet; }
        }

        /// <summary>
        /// Character code. 
        /// </summary>
        public ushort Code {
            get { return StringCodeSet.Code; }
            set { StringCodeSet.Code = value; }
        }

        /// <summary>
        /// Character string. 
        /// </summary>
        public String Text {
            get { return StringCodeSet.Text; }
            set { StringCodeSet.Text = value; }
        }

        /// <summary>
        /// Character encoding. 
        /// </summary>
        public Encoding Encoder {
            get { return StringCodeSet.Encoder; }
            set { StringCodeSet.Encoder = value; }
        }
    }
}
