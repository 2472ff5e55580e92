/*
 * Collects three separate lists of file path strings, for control files, database files and image
 * files, each filled one entry at a time through its own Add method. The lists are created once in
 * the constructor and never replaced, and callers read them only through read-only views. Every
 * method except ToString and the property getters logs its start and end through CDtDefines.LOGGER
 * inside try/finally.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Selnevel.elroVo.EDoc
{
    /// <summary>
    /// This class provides variable storage for VariableDataFile information.
    /// </summary>
    public class CDtVariableDataFile
    {
        #region variable

        /// <summary>The _control file list</summary>
        private readonly List<string> _controlFileList;

        /// <summary>The _data base file list</summary>
        private readonly List<string> _dataBaseFileList;

        /// <summary>The _image file list</summary>
        private readonly List<string> _imageFileList;

        #endregion

        #region create

        /// <summary>Initializes a new instance of the <see cref="CDtVariableDataFile" /> class.</summary>
        public CDtVariableDataFile()
        {
            // objs is reused for the start and end log calls, and each call gets a fresh empty
            // argument array.
            object[] objs;

            try
            {
                objs = new object[0];
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, objs);
                // All three lists exist from construction on, so the Add methods and properties
                // never meet a null list, and a fresh instance reports three empty lists.
                this._controlFileList = new List<string>();
                this._dataBaseFileList = new List<string>();
                this._imageFileList = new List<string>();
            }
            finally
            {
                objs = new object[0];
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name,  null, objs);
            }
        }

        #endregion

        #region method

        #region public

        /// <summary>
        /// Add control file.
        /// </summary>
        /// <param name="i_controlFile">The i_control file.</param>
        public void AddControlFile(string i_controlFile)
        {
            try
            {
                object[] objs1 = new object[1];
                objs1[0] = i_controlFile;
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name,  "Argument1 = {0}", objs1);
                // List.Add keeps insertion order and accepts null and duplicate paths, so the same
                // file added twice appears twice.
                this._controlFileList.Add(i_controlFile);
            }
            finally
            {
                object[] objs = new object[0];
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, objs);
            }
        }

        /// <summary>
        /// Add data base file.
        /// </summary>
        /// <param name="i_dataBaseFile">The i_data base file.</param>
        public void AddDataBaseFile(string i_dataBaseFile)
        {
            try
            {
                object[] objs1 = new object[1];
                objs1[0] = i_dataBaseFile;
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name,  "Argument1 = {0}", objs1);
                // Same behaviour as AddControlFile, but against the database list only.
                this._dataBaseFileList.Add(i_dataBaseFile);
            }
            finally
            {
                object[] objs = new object[0];
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, objs);
            }
        }

        /// <summary>
        /// Add image file.
        /// </summary>
        /// <param name="i_imageFile">The i_image file.</param>
        public void AddImageFile(string i_imageFile)
        {
            try
            {
                object[] objs1 = new object[1];
                objs1[0] = i_imageFile;
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name,  "Argument1 = {0}", objs1);
                // Same behaviour as the other Add methods, but against the image list only.
                this._imageFileList.Add(i_imageFile);
            }
            finally
            {
                object[] objs = new object[0];
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name,  null, objs);
            }
        }

        /// <summary>
        /// Get string of this class.
        /// </summary>
        /// <returns>String of this class.</returns>
        public override string ToString()
        {
            // Each property returns a ReadOnlyCollection, whose ToString is the default object
            // one, so the text shows the collection type name for each list rather than its
            // entries.
            return string.Format(
                CultureInfo.CurrentCulture,
                "ControlFileList : {0} DataBaseFileList : {1} ImageFileList : {2}",
                this.ControlFileList,
                this.DataBaseFileList,
                this.ImageFileList);
        }

        #endregion
        #endregion

        #region property

        /// <summary>
        /// Gets ControlFileList
        /// </summary>
        /// <value>The control file list.</value>
        public IList<string> ControlFileList
        {
            get
            {
                // AsReadOnly wraps the list instead of copying it, so a view taken earlier still
                // shows files added later, while callers cannot add or remove through it; each get
                // makes a new wrapper.
                return this._controlFileList.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets DataBaseFileList
        /// </summary>
        /// <value>The data base file list.</value>
        public IList<string> DataBaseFileList
        {
            get
            {
                return this._dataBaseFileList.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets ImageFileList
        /// </summary>
        /// <value>The image file list.</value>
        public IList<string> ImageFileList
        {
            get
            {
                return this._imageFileList.AsReadOnly();
            }
        }
        #endregion
    }
}
