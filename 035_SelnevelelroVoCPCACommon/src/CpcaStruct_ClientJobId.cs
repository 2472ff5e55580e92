/*
 * Defines the client job id structure: a nested id structure followed by a 48-byte job-info block.
 * CpcaStructUuid holds a 32-bit value, two 16-bit values and an 8-byte block.
 * CpcaStructClientJobId keeps one of those as its first member. Neither byte member can change
 * size: Data4 rejects an array of the wrong size, while JobInfo copies what fits and fills the
 * rest with zeros.
 */
using System;
using System.Collections.Generic;

using Selnevel.elroVo.CPCA.Common.Data;


namespace Selnevel.elroVo.CPCA.Common
{
    public class CpcaStructUuid : CpcaStructure
    {
        public const string DATA_1      = "Data1";
        public const string DATA_2      = "Data2";
        public const string DATA_3      = "Data3";
        public const string DATA_4      = "Data4";

        /// <summary>
        /// Member objects in the order of m_names. The last is a CpcaAny over an 8-byte array,
        /// which sets the length Data4 accepts.
        /// </summary>
        private CpcaObject[] m_objects = new CpcaObject[]
                {
                    new CpcaUnsignedLong(),     new CpcaUnsignedShort(),
                    new CpcaUnsignedShort(),    new CpcaAny(new byte[ 8])
                };

        private static readonly string[] m_names =
                {
                    DATA_1,     DATA_2,
                    DATA_3,     DATA_4
                };


        public CpcaStructUuid()
        {}

        public UInt32   Data1
        {
            get	{ return ((CpcaUnsignedLong)  this[DATA_1]).Value;  }
            set { ((CpcaUnsignedLong) this[DATA_1]).Value = value; }
        }

        public UInt16   Data2
        {
            get	{ return ((CpcaUnsignedShort) this[DATA_2]).Value;  }
            set { ((CpcaUnsignedShort) this[DATA_2]).Value = value;}
        }

        public UInt16   Data3
        {
            get	{ return ((CpcaUnsignedShort) this[DATA_3]).Value; }
            set	{ ((CpcaUnsignedShort) this[DATA_3]).Value = value; }
        }

        public byte[]   Data4
        {
            get	{ return ((CpcaAny  ) this[DATA_4]).Value;      }
            // An array whose length differs from the stored one, 8 bytes as built, throws
            // ArgumentException before anything is written.
            set { if (((CpcaAny) this[DATA_4]).Length != value.Length)
                    { throw  new ArgumentException(); };
                  ((CpcaAny  ) this[DATA_4]).Value = value;
            }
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





    public class CpcaStructClientJobId : CpcaStructure
    {
        public const string APP_ID      = "AppId";          //application_id
        public const string JOB_INFO    = "JobInfo";        //job_info

        /// <summary>
        /// Each instance gets its own nested CpcaStructUuid for AppId and its own CpcaAny over 48
        /// bytes for JobInfo.
        /// </summary>
        private CpcaObject[] m_objects = new CpcaObject[]
                {
                    new CpcaStructUuid(), new CpcaAny(new Byte[48])
                };

        private static readonly string[] m_names =
                {
                    APP_ID,        JOB_INFO
                };


        public CpcaStructClientJobId()
        {}


        public CpcaStructUuid   AppId
        {
            get { return (CpcaStructUuid) this[APP_ID];   }
            // Replaces the object stored under AppId with the one given.
            set { this[APP_ID] = value; }
        }

        public byte[]   JobInfo
        {
            get	{ return ((CpcaAny) this[JOB_INFO]).Value; }

            // a is the stored block length, 48 as built, and b is the number of bytes copied. For
            // example, a 10-byte value copies bytes 0 to 9 and zeroes bytes 10 to 47, while a
            // 60-byte value copies only its first 48 bytes.
            set { int   a   =   ((CpcaAny) this[JOB_INFO]).Length;
                  int   b   =   Math.Min(a, value.Length);
                  int   x;

                  for (x = 0; x < b; x++)
                  {
                      ((CpcaAny) this[JOB_INFO])[x] = value[x];
                  }

                  // Continues from where the copy stopped, so bytes left from an earlier, longer
                  // value never survive.
                  for (; x < a; x++)
                  {
                      ((CpcaAny) this[JOB_INFO])[x] = 0;
                  }
            }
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
}
