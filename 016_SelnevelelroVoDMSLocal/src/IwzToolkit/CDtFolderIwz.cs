/*
 * Handles the folder document "dt.iwn", inheriting all loading and property logic from CDtFileIwz.
 * Only the template resource, the head type "iwn" and the value substituted into the template on
 * creation differ.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Selnevel.elroVo.DMS.Local.IwzToolkit
{
    using System.IO;
    using System.Text;

    /// <summary>
    /// CDtFolderIwz class provides specific methods for CDtAbstractIwz class to operate folder document "dt.iwn".
    /// </summary>
    internal class CDtFolderIwz : CDtFileIwz
    {
        /// <summary>
        /// iwz file name.
        /// </summary>
        public const string IWZ_FILE_NAME = "dt.iwn";

        /// <summary>
        /// iwn file extension without comma.
        /// </summary>
        private const string FILE_EXTENSION_WITHOUT_COMMA = "iwn";

        /// <summary>
        /// CDtFolderIwz constructor.
        /// </summary>
        /// <param name="i_filePath">File path.</param>
        public CDtFolderIwz(string i_filePath)
        {
            // The parameterless base constructor sets nothing, so the path and head type are
            // assigned here.
            FilePath = i_filePath;
            IwzHeadType = FILE_EXTENSION_WITHOUT_COMMA;
        }

        protected override string TemplateResource
        {
            get { return "Selnevel.elroVo.DMS.Local.Template.iwn.xml"; }
        }

        protected override IList<string> getTemplateFilePath()
        {
            return new List<string>();
        }


        /// <summary>
        /// CreateNewIwz.
        /// </summary>
        public override void CreateNewIwz()
        {
            FileStream fstream = null;
            try
            {
                string templateContentString = loadTemplate();
                fstream = Win32FileCreate(FilePath);

                using (StreamWriter fileWriter = new StreamWriter(fstream, Encoding.Unicode))
                {
                    fstream = null;
                    // The template is a composite format string; each {0} in it is replaced by
                    // "#FFFFFF99", and literal braces must be doubled.
                    fileWriter.Write(templateContentString, "#FFFFFF99");
                    fileWriter.Close();
                }
            }
            finally
            {
                if (null != fstream)
                {
                    fstream.Close();
                    fstream.Dispose();
                    fstream = null;
                }
            }
        }
    }
}
