/*
 * Serializable record of one file to open: its path, document and category IDs, category name and
 * read-only flag. All setters are private, so the constructor fixes every value;
 * CDtThereforeSettingsManager builds it both when writing and when reading.
 */
namespace Selnevel.elroVo.Common.Therefore
{
    using System;

    [Serializable]
    public class CDtT4OpenInfo
    {
        public CDtT4OpenInfo(string i_openFilePath, int i_documentID, int i_categoryID, string i_categoryName, bool i_isReadOnly)
        {
            this.OpenFilePath = i_openFilePath;
            this.DocumentID = i_documentID;
            this.CategoryID = i_categoryID;
            this.CategoryName = i_categoryName;
            this.ReadOnly = i_isReadOnly;
        }

        public string OpenFilePath { get; private set; }

        public int DocumentID { get; private set; }

        public int CategoryID { get; private set; }

        public string CategoryName { get; private set; }

        public bool ReadOnly { get; private set; }
    }
}
