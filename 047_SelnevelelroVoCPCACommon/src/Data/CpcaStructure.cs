using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.CPCA.Common.Data
{
    /// <summary>
    /// A record of named members put on the wire one after another in the order of Names. Names
    /// and Objects pair by index. A null member is skipped: it encodes to nothing and decodes no
    /// bytes.
    /// </summary>
    public abstract class CpcaStructure : CpcaObject
    {
        #region 非公開プロパティ

        /// <summary>
        /// Member names, in wire order.
        /// </summary>
        protected abstract IList<string> Names { get; }

        /// <summary>
        /// Member values, paired by index with Names.
        /// </summary>
        protected abstract IList<CpcaObject> Objects { get; }

        /// <summary>
        /// Handlers run after the member of the same name is decoded. None by default.
        /// </summary>
        protected virtual IDictionary<string, MemberDecodedHandler> DecodeHandlers
        {
            get { return null; }
        }

        /// <summary>
        /// The members by name; reading or replacing one through it acts on this structure.
        /// </summary>
        protected CpcaStructure Members
        {
            get { return this; }
        }

        #endregion 非公開プロパティ

        #region 公開プロパティ

        /// <summary>
        /// Gets or replaces the member of the given name. An unknown name throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public CpcaObject this[string i_name]
        {
            get { return Objects[indexOf(i_name)]; }
            set { Objects[indexOf(i_name)] = value; }
        }

        /// <summary>
        /// Sum of the members' lengths.
        /// </summary>
        public override int ByteLength
        {
            get
            {
                int length = 0;
                foreach (CpcaObject member in Objects)
                {
                    if (null != member)
                    {
                        length += member.ByteLength;
                    }
                }
                return length;
            }
        }

        #endregion 公開プロパティ

        #region 公開メソッド

        /// <summary>
        /// The members' encodings, concatenated in wire order.
        /// </summary>
        public override byte[] Encode()
        {
            using (ByteArrayBuilder builder = new ByteArrayBuilder())
            {
                foreach (CpcaObject member in Objects)
                {
                    if (null != member)
                    {
                        builder.Add(member.Encode());
                    }
                }
                return builder.ToArray();
            }
        }

        /// <summary>
        /// Decodes the members in wire order and returns the bytes consumed. Each member is read
        /// from Objects when its turn comes, so a handler may replace a later member.
        /// </summary>
        public override int Decode(byte[] i_buffer, int i_start)
        {
            if (null == i_buffer)
            {
                throw new ArgumentNullException();
            }

            int offset = i_start;
            IList<string> names = Names;
            IDictionary<string, MemberDecodedHandler> handlers = DecodeHandlers;
            for (int i = 0; i < names.Count; i++)
            {
                CpcaObject member = Objects[i];
                if (null == member)
                {
                    continue;
                }
                offset += member.Decode(i_buffer, offset);

                MemberDecodedHandler handler;
                if (null != handlers && handlers.TryGetValue(names[i], out handler))
                {
                    handler(this, names[i]);
                }
            }
            return offset - i_start;
        }

        #endregion 公開メソッド

        #region 非公開メソッド

        private int indexOf(string i_name)
        {
            int index = Names.IndexOf(i_name);
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("i_name", i_name, null);
            }
            return index;
        }

        #endregion 非公開メソッド
    }
}
