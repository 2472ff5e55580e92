/*
 * Defines a serializable message that carries a library key, type, path, mode, polling settings
 * and the sender's process ID, plus an optional payload held as bytes. SerializeData turns the
 * payload into bytes once and keeps them in m_data, which travels with the message.
 * DeserializeData turns the given bytes, or the kept ones, back into an object. The generic
 * subclass adds a typed view that caches its result in ItemInfo.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Selnevel.elroVo.DMS.Utility.DBManager.ProcessHelper;

namespace Selnevel.elroVo.DMS.Utility.DBManager
{
    /// <summary>
    /// This class defines a message.
    /// </summary>
    [Serializable]
    public class CDtMessage : IDtData
    {
        /// <summary>
        /// Excluded from serialization, so the formatter is not sent with the message; only the
        /// properties and the payload bytes are.
        /// </summary>
        [NonSerialized]
        private BinaryFormatter m_formatter = new BinaryFormatter();

        /// <summary>
        /// Indicates the message type.
        /// </summary>
        public DtMessageType MessageType { get; set; }

        /// <summary>
        /// Indicates the library key.
        /// </summary>
        public string LibraryKey { get; set; }

        /// <summary>
        /// Indicates the new library key.
        /// </summary>
        public string LibraryNewKey { get; set; }

        /// <summary>
        /// Indicates the library type.
        /// </summary>
        public string LibraryType { get; set; }

        /// <summary>
        /// Indicates the library path.
        /// </summary>
        public string LibraryPath { get; set; }

        /// <summary>
        /// Indicates the library mode.
        /// </summary>
        public Int32 LibraryMode { get; set; }

        /// <summary>
        /// Indicates whether thumbnail of request is valitd.
        /// </summary>
        public bool IsThumbnailValid { get; set; }

        /// <summary>
        /// Indicates the pooling interval.
        /// </summary>
        public Int32 PoolingInterval { get; set; }

        /// <summary>
        /// Indicates the process ID of the sender.
        /// </summary>
        public Int32 ProcessID { get; set; }

        /// <summary>
        /// Gets the formatter.
        /// </summary>
        protected BinaryFormatter Formatter
        {
            get { return m_formatter; }
        }

        /// <summary>
        /// Cache of the serialized payload. It is not marked NonSerialized, so it is carried with
        /// the message. Once set it is never replaced: SerializeData(a) followed by
        /// SerializeData(b) returns the bytes of a both times.
        /// </summary>
        private Byte[] m_data;
        /// <summary>
        /// Serializes the additional data to bytes.
        /// </summary>
        /// <param name="o">The object wait to be serialized, if it's null, then empty buffer will be returned</param>
        /// <returns>The bytes of additional data</returns>
        public virtual Byte[] SerializeData(Object o)
        {
            if (m_data == null)
            {
                if (o == null)
                {
                    // A null payload is stored as an empty array, which later calls also treat as
                    // already serialized.
                    m_data = new Byte[0];
                }
                else
                {
                    using (MemoryStream s = new MemoryStream())
                    {
                        m_formatter.Serialize(s, o);
                        m_data = s.ToArray();
                    }
                }
            }

            return m_data;
        }

        /// <summary>
        /// Deserializes the bytes of additional data to the object.
        /// </summary>
        /// <param name="data">The bytes of additional data, if it's null, then the serialized data shall be used</param>
        /// <returns>The deserialized object</returns>
        public virtual Object DeserializeData(Byte[] data)
        {
            // A null argument falls back to the cached bytes. If nothing was ever serialized, the
            // result is null rather than an exception.
            if (data == null)
                data = m_data;
            if (data == null) return null;

            using (MemoryStream s = new MemoryStream(data))
            {
                return m_formatter.Deserialize(s);
            }
        }
    }

    /// <summary>
    /// This class defines a changed modification.
    /// </summary>
    [Serializable]
    public class CDtMessage<TData> : CDtMessage
        where TData : class
    {
        /// <summary>
        /// Deserializes the bytes of additional data to the asset container properties.
        /// </summary>
        /// <param name="data">The bytes of additional data, if it's null, then the serialized data shall be used</param>
        /// <returns>The deserialized asset container properties</returns>
        public TData DeserializeData(Byte[] data)
        {
            // ItemInfo acts as a cache: once it holds a value, later calls return it and ignore
            // the bytes passed in. A result of another type becomes null through the as cast, so
            // the next call deserializes again. This method hides the base method rather than
            // overriding it. A call through a CDtMessage reference runs the base version and
            // leaves ItemInfo unset.
            if (ItemInfo == null)
                ItemInfo = base.DeserializeData(data) as TData;

            return ItemInfo;
        }

        /// <summary>
        /// Deserializes the bytes of additional data to the object.
        /// </summary>
        /// <returns>The deserialized object</returns>
        public TData DeserializeData()
        {
            // Passing null makes the base fall back to the bytes kept in m_data.
            return DeserializeData(null);
        }

        /// <summary>
        /// Gets the asset container properties.
        /// </summary>
        public TData ItemInfo { get; set; }
    }
}
