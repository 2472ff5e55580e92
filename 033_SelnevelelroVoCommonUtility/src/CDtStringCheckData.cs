/*
 * Holds a check mode flag, five lists of check strings and one code string used by character
 * checks. Each list has an All accessor that returns the stored collection itself. Its filtered
 * accessor returns a fresh copy without the entries that change on a round trip through the
 * platform default encoding.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;

namespace Selnevel.elroVo.Common.Utility {
    /// <summary>
    /// 文字列チェック用データ
    /// </summary>
	public class CDtStringCheckData {
        private bool m_checkMode;
		private Collection<string> m_preCheckStrings;
        private Collection<string> m_postCheckStrings;
        private Collection<string> m_partCheckStrings;
        private Collection<string> m_perfCheckStrings;
        private Collection<string> m_contCheckStrings;
        private string m_codeCheckString;

		public CDtStringCheckData() {
            m_checkMode = false;
			m_preCheckStrings = new Collection<string>();
            m_postCheckStrings = new Collection<string>();
            m_partCheckStrings = new Collection<string>();
            m_perfCheckStrings = new Collection<string>();
            m_contCheckStrings = new Collection<string>();
			m_codeCheckString = string.Empty;
		}

        /// <summary>
        /// The collections are stored by reference, not copied, so later changes by the caller show
        /// through the All accessors; a null collection makes the matching filtered accessor throw
        /// when it is iterated.
        /// </summary>
        public CDtStringCheckData(
            bool i_checkMode,
            Collection<string> i_preCheckStrings,
            Collection<string> i_postCheckStrings,
            Collection<string> i_partCheckStrings,
            Collection<string> i_perfCheckStrings,
            Collection<string> i_contCheckStrings,
            string i_codeCheckValue)
            : this() {
                m_checkMode = i_checkMode;
                m_preCheckStrings = i_preCheckStrings;
                m_postCheckStrings = i_postCheckStrings;
                m_partCheckStrings = i_partCheckStrings;
                m_perfCheckStrings = i_perfCheckStrings;
                m_contCheckStrings = i_contCheckStrings;
                m_codeCheckString = i_codeCheckValue;
		}

        public bool CheckMode {
            get { return m_checkMode; }
        }

		public Collection<string> PreCheckStringsAll {
			get { return m_preCheckStrings; }
		}

		/// <summary>
		/// Builds a new collection on each call, so adding to the result does not change the stored
		/// list.
		/// </summary>
		public Collection<string> PreCheckStrings {
			get { 
				return removeChangeCharacter(m_preCheckStrings);
			}
		}

        public Collection<string> PostCheckStringsAll {
            get { return m_postCheckStrings; }
        }

        public Collection<string> PostCheckStrings {
            get {
                        return removeChangeCharacter(m_postCheckStrings);
            }
        }

        public Collection<string> PartCheckStringsAll {
            get { return m_partCheckStrings; }
        }

        public Collection<string> PartCheckStrings {
            get {
                    return removeChangeCharacter(m_partCheckStrings);
            }
        }
		
		public Collection<string> PerfCheckStringsAll {
			get { return m_perfCheckStrings; }
		}

		public Collection<string> PerfCheckStrings {
			get {
					return removeChangeCharacter(m_perfCheckStrings);
			}
		}

		public Collection<string> ContCheckStringsAll {
			get { return m_contCheckStrings; }
		}

		public Collection<string> ContCheckStrings {
			get {
					return removeChangeCharacter(m_contCheckStrings);
			}
		}

        public string CodeCheckString {
            get { return m_codeCheckString; }
        }

		/// <summary>
		/// Keeps the order and duplicates of the entries it retains.
		/// </summary>
		private static Collection<string> removeChangeCharacter(Collection<string> original) {
			Collection<string> newData = new Collection<string>();
			foreach (string orgData in original) {
				if (!IsChangeCharacter(orgData)) {
					newData.Add(orgData);
				}
			}
			return newData;
		}

		/// <summary>
		/// Encodes to the default encoding and back. A character that encoding cannot represent is
		/// replaced by its fallback, so the decoded string no longer equals the input and the
		/// method returns true. A string that round-trips returns false.
		/// </summary>
		private static bool IsChangeCharacter(string i_data) {
			Byte[] unicoedeByte = Encoding.Unicode.GetBytes(i_data);
			Byte[] defaultByte = Encoding.Convert(Encoding.Unicode, Encoding.Default, unicoedeByte);
			Byte[] unicodeChangeByte = Encoding.Convert(Encoding.Default, Encoding.Unicode, defaultByte);
            return !(i_data.Equals(Encoding.Unicode.GetString(unicodeChangeByte)));
		}

    }
}
