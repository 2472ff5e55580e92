/*
 * Defines the billing-code structure and the code-set string used for its name. Each structure
 * class lists its member names and a matching array of member objects, and its properties look
 * members up by name and cast them to their Cpca types. CpcaStructStringCodeSet pairs a
 * character-set code with a string and registers a decode handler on Code, so the string's Encoder
 * is chosen before the string is read. CpcaString8CodeSet supplies the actual member objects.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Selnevel.elroVo.CPCA.Common.Data;


namespace Selnevel.elroVo.CPCA.Common
{
    public class CpcaStructBillingCode : CpcaStructure
    {
        public const string TIER            = "Tier";
        public const string APPLICATION_ID  = "ApplicationId";
        public const string NAME            = "Name";

        /// <summary>
        /// Each instance gets its own members, lined up by position with m_names: two
        /// CpcaUnsignedLong values for Tier and ApplicationId, then the code-set string for Name.
        /// The casts in the properties rely on this order.
        /// </summary>
        private CpcaObject[] m_objects = new CpcaObject[]
                {
                    new CpcaUnsignedLong(), new CpcaUnsignedLong(), new CpcaString8CodeSet()
                };

        /// <summary>
        /// Shared by every instance, since only the member objects vary per instance.
        /// </summary>
        private static readonly string[] m_names =
                {
                    TIER,  APPLICATION_ID, NAME
                };


        public CpcaStructBillingCode()
        {}

        public UInt32 Tier
        {
            get	{ return ((CpcaUnsignedLong) this[TIER]).Value; }
            set { ((CpcaUnsignedLong) this[TIER]).Value = value; }
        }

        /// <summary>
        /// Exposed as Id but stored under the ApplicationId member name.
        /// </summary>
        public UInt32 Id
        {
            get	{ return ((CpcaUnsignedLong) this[APPLICATION_ID]).Value; }
            set { ((CpcaUnsignedLong) this[APPLICATION_ID]).Value = value; }
        }

        /// <summary>
        /// Reads and writes only the text. The name's character-set code and encoding are left as
        /// they are.
        /// </summary>
        public string Name
        {
            get	{ return ((CpcaString8CodeSet) this[NAME]).Text; }
            set { ((CpcaString8CodeSet) this[NAME]).Text = value; }
        }

    	protected override IList<string> Names
        {
            get { return m_names;   }
        }

        protected override IList<CpcaObject> Objects
        {
            get { return m_objects; }
        }
    }
    
    
    
    // -------------------------------------- CpcaStructStringCodeSet --------------------------------------------
    
    public partial class CpcaStructStringCodeSet : CpcaStructure
        {
        public const string CODE    = "Code";
        public const string STRING  = "String";


        protected CpcaStructStringCodeSet()
        {}

        protected override IList<string> Names
        {
            get { return m_names;   }
        }

        protected override IList<CpcaObject> Objects
        {
            // This class has no member objects of its own, so each subclass must override this;
            // the protected constructor keeps the class itself from being created.
            get { throw  new InvalidOperationException(); }
        }

        protected override IDictionary<string, MemberDecodedHandler> DecodeHandlers
        {
            get { return m_handlers; }
        }

        public UInt16 Code
        {
            get { return ((CpcaUnsignedShort) this[CODE]).Value;  }
            set { ((CpcaUnsignedShort) this[CODE]).Value = value; }
        }

        /// <summary>
        /// Character string.
        /// </summary>
        public String Text
        {
            // Works on the String member, which must be a CpcaStringBase. The text is kept there,
            // not in this class.
            get { return stringData.Value; }
            set { stringData.Value = value; }
        }

        /// <summary>
        /// Character encoding of the string's bytes.
        /// </summary>
        public Encoding Encoder
        {
            // codeSetDecodeHandler also sets this during decoding, so a value set here is replaced
            // when a decoded Code matches one of its cases.
            get { return stringData.Encoder; }
            set { stringData.Encoder = value; }
        }

        private CpcaStringBase stringData
        {
            get { return (CpcaStringBase)this[STRING]; }
        }

        /// <summary>
        /// Runs once Code is decoded, before the string: sets the encoding the string's bytes are
        /// read in. Code is the character set number (3 and 17 ASCII, 106 UTF-8, 1013 and 1015
        /// UTF-16 most significant byte first, 1014 UTF-16 least significant byte first); any
        /// other number leaves the encoding as it was set.
        /// </summary>
        private static void codeSetDecodeHandler(CpcaObject i_object, string i_name)
        {
            CpcaStructStringCodeSet theObject = (CpcaStructStringCodeSet)i_object;
            // Ignores calls for any member other than Code.
            if (CODE != i_name)
            {
                return;
            }
            switch (theObject.Code)
            {
                case 3:
                case 17:
                    theObject.Encoder = Encoding.ASCII;
                    break;
                case 106:
                    theObject.Encoder = Encoding.UTF8;
                    break;
                case 1013:
                case 1015:
                    theObject.Encoder = Encoding.BigEndianUnicode;
                    break;
                case 1014:
                    theObject.Encoder = Encoding.Unicode;
                    break;
            }
        }


        /// <summary>
        /// Builds the handler map, with an entry only for Code. Dictionary.Add throws on a
        /// duplicate key, so each name can hold one handler.
        /// </summary>
        private static Dictionary<string, MemberDecodedHandler> InitHandlers()
        {
            Dictionary<string, MemberDecodedHandler>    x   =  new Dictionary<string, MemberDecodedHandler>();

            x.Add(CODE, new MemberDecodedHandler(codeSetDecodeHandler));
            
            return x;          
        }



        /// <summary>
        /// Code must stay ahead of String, since its handler sets the encoding the string is then
        /// read with.
        /// </summary>
        private static readonly string[]               m_names     =  new string [] {CODE,    STRING};

        /// <summary>
        /// Built once by InitHandlers when the type is initialized, then shared by every instance.
        /// </summary>
        private static Dictionary<string, MemberDecodedHandler>   m_handlers  =  InitHandlers();
    }

    

    /// <summary>
    /// Concrete code-set string whose string member is a CpcaString8. CpcaStructBillingCode uses it
    /// for its Name member.
    /// </summary>
    public class CpcaString8CodeSet : CpcaStructStringCodeSet
    {
        public CpcaString8CodeSet()
        {}

        protected override IList<CpcaObject> Objects
        {
            get { return m_objects; }
        }
       
        
        /// <summary>
        /// Lined up with the base's names: a CpcaUnsignedShort for Code, then a CpcaString8 for
        /// String, which Text and Encoder cast to CpcaStringBase.
        /// </summary>
        private CpcaObject[]    m_objects   =  new CpcaObject[] {new CpcaUnsignedShort(), new CpcaString8()};       
    }
}
