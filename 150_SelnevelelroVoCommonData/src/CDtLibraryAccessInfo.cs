/*
 * Describes how to reach one library: display and icon data, connection flag, root path, add-in
 * tokens, type and mode numbers, and an exception recorded with the information. Every member
 * except the icon dictionary is a plain settable property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Selnevel.elroVo.Common.Data {
    [CLSCompliant(true)]
    [Serializable]
    public class CDtLibraryAccessInfo {

        private IDictionary<string, Object> m_iconGroupEx = new Dictionary<string, Object>();

        public CDtLibraryAccessInfo() {
            // LibraryType starts at 3 unless the caller sets it.
            LibraryType = 3;
        }

        public string DisplayName { set; get; }

        public string IconPath { set; get; }

        public bool CanConnect { set; get; }

        public string LibraryRootPath { get; set; }

        public string ProtocolHandlerAddinToken { get; set; }

        public string ConnectionManagerAddinToken { get; set; }

        public int LibraryType { get; set; }

        public IDictionary<string, Object> IconGroupEx {
            get {
                return this.m_iconGroupEx;
            }
        }

        public void AddIconData(string i_key, Object i_value) {
            // Dictionary.Add throws ArgumentException for a key that is already present and
            // ArgumentNullException for a null key. IconGroupEx returns this same dictionary, so
            // additions made here show through it.
            this.m_iconGroupEx.Add(i_key, i_value);
        }

        public Exception InformationException {
            get;
            set;
        }

        public string LibraryTypeName {
            get;
            set;
        }

        public string LibraryTypeNameGlossaryId {
            get;
            set;
        }

        public int LibraryMode {
            get;
            set;
        }

        public int RecycleBinUsed {
            get;
            set;
        }

        public string LibraryId {
            get;
            set;
        }
    }
}
