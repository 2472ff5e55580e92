/*
 * Holds one fax send history record as a dictionary from uint keys to values. SetData stores
 * single values and SetListData gathers repeated values into typed lists. The path properties join
 * the base directory passed to the constructor with the string values under keys 4097 and 4098 to
 * build TIFF and JHR file paths. RecipientCount counts the list under key 8199. The getters only
 * read the dictionary, so data should be set before paths or counts are read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Text;

namespace Selnevel.elroVo.JobManager.Import
{
    /// <summary>
    ///  FAXSendHistoryValueTableクラス
    /// </summary>
    internal partial class CDtFaxSendHistory
    {
        #region === メンバー ===
        /// <summary>
        /// Set once by the public constructor. It is the prefix of TIFFFilePath and the value every
        /// path property returns when key 4097 or 4098 is missing.
        /// </summary>
        private string m_baseDirectoryPath;
        #endregion

        #region === プロパティ ===

        /// <summary>
        /// Created empty by the private constructor, so it is non-null for every instance. The path
        /// getters cast keys 4097 and 4098 with (string), so storing another type under them throws
        /// InvalidCastException on read.
        /// </summary>
        private IDictionary<uint, object> m_properties;
        /// <summary>
        /// Properties
        /// </summary>
        public IDictionary<uint, object> Properties
        {
            get
            {
                return m_properties;
            }
        }

        /// <summary>
        /// TIFFFilePath
        /// 例）add_filename
        ///     Filename_10101_32404.TIFF
        /// </summary>
        public string TIFFFilePath
        {
            get
            {
                if (m_properties.ContainsKey(4097u) &&
                    m_properties.ContainsKey(4098u))
                {
                    // With base "C:\base", key 4097 "add_filename" and key 4098
                    // "Filename_10101_32404", this yields
                    // C:\base\add_filename\Filename_10101_32404.TIFF. Path.DirectorySeparatorChar
                    // makes the separator '/' on non-Windows platforms.
                    return new StringBuilder().Append(m_baseDirectoryPath)
                                              .Append(Path.DirectorySeparatorChar)
                                              .Append((string)m_properties[4097u])
                                              .Append(Path.DirectorySeparatorChar)
                                              .Append((string)m_properties[4098u])
                                              .Append(".TIFF").ToString();
                }

                // If either key is absent, the bare base directory is returned instead of a file
                // path.
                return m_baseDirectoryPath;
            }
        }

        /// <summary>
        /// TIFFRelativeFilePath
        /// 例）add_filename\Filename_10101_32404.TIFF
        /// </summary>
        public string TIFFRelativeFilePath
        {
            get
            {
                if (m_properties.ContainsKey(4097u) &&
                    m_properties.ContainsKey(4098u))
                {
                    // Same join as TIFFFilePath but without the base directory, which gives
                    // add_filename\Filename_10101_32404.TIFF for the example values.
                    return new StringBuilder().Append((string)m_properties[4097u])
                                              .Append(Path.DirectorySeparatorChar)
                                              .Append((string)m_properties[4098u])
                                              .Append(".TIFF").ToString();
                }

                return m_baseDirectoryPath;
            }
        }

        /// <summary>
        /// JHRRelativeFilePath
        /// 例）add_filename\Filename_10101_32404.JHR
        /// </summary>
        public string JHRRelativeFilePath
        {
            get
            {
                if (m_properties.ContainsKey(4097u) &&
                    m_properties.ContainsKey(4098u))
                {
                    // Only the extension differs from TIFFRelativeFilePath, so both files share
                    // one folder and one file stem.
                    return new StringBuilder().Append((string)m_properties[4097u])
                                              .Append(Path.DirectorySeparatorChar)
                                              .Append((string)m_properties[4098u])
                                              .Append(".JHR").ToString();
                }

                return m_baseDirectoryPath;
            }
        }

        public string JHDID
        {
            get
            {
                string result = null;
                // Returns the raw key 4098 value, which is the file name stem used by the path
                // properties, or null when absent.
                if (m_properties.ContainsKey(4098u))
                {
                    result = (string)m_properties[4098u];
                }

                return result;
            }
        }

        /// <summary>
        /// 送信先の数を取得します。
        /// </summary>
        public int RecipientCount
        {
            get
            {
                // Only an IList value is counted, such as a list built by SetListData. A missing
                // key or a value of any other type gives 0.
                if (m_properties != null &&
                    m_properties.ContainsKey(8199u))
                {
                    var destination = m_properties[8199u] as System.Collections.IList;
                    if (destination != null)
                    {
                        return destination.Count;
                    }
                }

                return 0;
            }
        }

        public string ReuploadFileName { get; set; }

        public bool InvalidData { get; set; }
        #endregion

        #region === 初期化 ===
        /// <summary>
        /// CDtFaxSendHistory
        /// </summary>
        private CDtFaxSendHistory()
        {
            // Only reached through this() chaining from the public constructor.
            m_properties = new Dictionary<uint, object>();
        }

        /// <summary>
        /// CDtFaxSendHistory
        /// </summary>
        /// <param name="i_baseDirectoryPath">FC_FILE_INFO.BASE_DIRECTORY_PATHの値</param>
        public CDtFaxSendHistory(string i_baseDirectoryPath)
            : this()
        {
            m_baseDirectoryPath = i_baseDirectoryPath;
        }
        #endregion

        #region === メソッド ===

        /// <summary>
        /// データ設定メソッド
        /// </summary>
        /// <param name="i_key">設定を行うデーターのキー</param>
        /// <param name="i_value">設定を行うデーターの値</param>
        public void SetData(uint i_key, object i_value)
        {
            object data = i_value;
            // Only uint and short are widened. A uint such as 4294967295 stays exact as a long,
            // while int and every other type are stored unchanged.
            if (i_value is uint || i_value is short)
            {
                // int型と認識されないため、long型に変換する
                data = Convert.ToInt64(i_value, CultureInfo.InvariantCulture);
            }

            // A repeated key overwrites the old value, so the last write wins.
            if (m_properties.ContainsKey(i_key))
            {
                m_properties[i_key] = data;
            }
            else
            {
                m_properties.Add(i_key, data);
            }
        }

        public void SetListData(uint i_key, object i_value, Type i_type)
        {
            // For an existing key the value is appended to the stored list. A non-list value under
            // that key makes the call do nothing. Adding a mismatched type to a typed Collection
            // through IList throws ArgumentException.
            if (m_properties.ContainsKey(i_key))
            {
                var list = m_properties[i_key] as System.Collections.IList;
                if(list != null)
                {
                    list.Add(i_value);
                }
            }
            else
            {
                // The first value for a key fixes the list's element type. An i_type outside these
                // seven adds nothing, so the value is lost and the next call starts over. Unlike
                // SetData, no widening is done, so a boxed int passed with typeof(long) throws
                // InvalidCastException at the unboxing cast.
                if(i_type == typeof(string))
                {
                    IList<string> list = new Collection<string>();
                    // A non-string value becomes a null entry rather than an exception.
                    list.Add(i_value as string);
                    m_properties.Add(i_key, list);
                }
                if(i_type == typeof(long))
                {
                    IList<long> list = new Collection<long>();
                    list.Add((long)i_value);
                    m_properties.Add(i_key, list);
                }
                if(i_type == typeof(bool))
                {
                    IList<bool> list = new Collection<bool>();
                    list.Add((bool)i_value);
                    m_properties.Add(i_key, list);
                }
                if(i_type == typeof(double))
                {
                    IList<double> list = new Collection<double>();
                    list.Add((double)i_value);
                    m_properties.Add(i_key, list);
                }
                if(i_type == typeof(DateTime))
                {
                    IList<DateTime> list = new Collection<DateTime>();
                    list.Add((DateTime)i_value);
                    m_properties.Add(i_key, list);
                }
                if(i_type == typeof(TimeSpan))
                {
                    IList<TimeSpan> list = new Collection<TimeSpan>();
                    list.Add((TimeSpan)i_value);
                    m_properties.Add(i_key, list);
                }
                if(i_type == typeof(SIZE))
                {
                    IList<SIZE> list = new Collection<SIZE>();
                    list.Add((SIZE)i_value);
                    m_properties.Add(i_key, list);
                }
            }
        }

        #endregion
    }
}
