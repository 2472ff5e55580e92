/*
 * Describes a file that comes either as library file data or as a direct path. The constructors
 * are private, so instances come only from the two CreateInstance methods. Those methods fix
 * OuterFileType at creation, and only DirectReferencePath can change afterwards.
 */
using System;
using System.Globalization;

namespace Selnevel.elroVo.Common.Data {
    [CLSCompliant(true)]
    [Serializable]
    public class CDtOuterFileData {
        private string m_directReferencePath;
        private DtOuterFileType m_outerFileType;
        private CDtLibraryFileData m_libraryFileData;

        public string DirectReferencePath {
            get { return this.m_directReferencePath; }
            set { this.m_directReferencePath = value; }
        }

        public DtOuterFileType OuterFileType {
            get { return this.m_outerFileType; }
        }

        public CDtLibraryFileData LibraryFileData {
            get { return this.m_libraryFileData; }
        }


        private CDtOuterFileData(string i_directReferencePath,
            DtOuterFileType i_outerFileType) {
            this.m_directReferencePath = i_directReferencePath;
            this.m_outerFileType = i_outerFileType;
        }

        private CDtOuterFileData(CDtLibraryFileData i_libraryFileData) {
            // A library-based instance has a null DirectReferencePath until one is set, and its
            // type is always Library.
            this.m_libraryFileData = i_libraryFileData;
            this.m_outerFileType = DtOuterFileType.Library;
        }

        public static CDtOuterFileData CreateInstance(CDtLibraryFileData i_libraryFileData) {
            return new CDtOuterFileData(i_libraryFileData);
        }

        public static CDtOuterFileData CreateInstance(string i_directReferencePath, bool i_isNewFile) {
            // None is only the starting value: a true i_isNewFile yields New and a false one
            // yields Windows. In both cases LibraryFileData stays null.
            DtOuterFileType outerFileType = DtOuterFileType.None;
            if (i_isNewFile) {
                outerFileType = DtOuterFileType.New;
            } else {
                outerFileType = DtOuterFileType.Windows;
            }

            return new CDtOuterFileData(i_directReferencePath, outerFileType);
        }

        //<summary>ToString method override.</summary>
        public override string ToString() {
            // Formats with the current culture and shows only the path and type, not the library
            // data.
            return String.Format(CultureInfo.CurrentCulture,
                                 "DirectReferencePath={0} OuterFileType={1}",
                                 this.DirectReferencePath,
                                 this.OuterFileType.ToString());
        }

    }
}
