#region File-Header
///-------------------------------------------------------------------------------------
/// <summary>
///   Model of the Cabinet file (dt.iwu) on the folder save to handle.
/// </summary>
///-------------------------------------------------------------------------------------
#endregion

#region Import Namespace
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Permissions;
using System.Text;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.IwzToolkit;
#endregion

namespace Selnevel.elroVo.DMS.Local.IwzToolkit
{
    ///=========================================================================
    /// <summary>
    /// Model of the Cabinet file (dt.iwu) on the folder save to handle.
    /// </summary>
    /// <since>1.0.0.0</since>
    ///=========================================================================
    internal class CDtCabinetIwz : CDtAbstractIwz
    {
        #region ConstantVariables
        /// <summary>XML node name of the measurement property description information.</summary>
        protected const string XMLNODE_PROPERTY_DESCRIPTIONS = "PropertyDescriptions";

        /// <summary>XML node name of the new measurement property description information.</summary>
        protected const string XMLNODE_NEWPROPERTY_DESCRIPTIONS = "NewPropertyDescriptions";

        /// <summary>XML root node name of Cabinet data.</summary>
        protected const string XMLNODENAME_CABINET_PROPERTIES = "CabinetProperties";

        /// <summary>File name of Cabinet file</summary>
        public const string IWZC_FILE_NAME = "dt.iwu";

        /// <summary> file extension</summary>
        protected const string FILE_EXTENSION_WITHOUT_COMMA = "iwu";
        #endregion

        #region Variables
        /// <summary>node of Cabinet properties </summary>
        protected XmlNode m_cabinetPropertiesNode;
        #endregion

        #region Init
        /// <summary>
        /// It is common to Cabinet iwz.
        /// Do not accept file without existence.
        /// </summary>
        /// <since>2.0.0.0</since>
        /// <param name="filePath">Iwz file path.</param>
        public CDtCabinetIwz(string filePath)
        {
            // Only stores the path; nothing is checked until OpenFile.
            this.FilePath = filePath;
        }
        #endregion

        #region Members
        /// <summary>
        /// It opens iwz file.
        /// </summary>
        /// <param name="i_iwzFileOpenMode">iwz file of open mode.</param>
        /// <since>1.0.0.0</since>
        public override void OpenFile(DtIwzFileOpenMode i_iwzFileOpenMode)
        {
            // Runs for every mode, Create and Write included, so OpenFile needs the file to exist
            // already. CreateNewIwz avoids this by calling OpenFileStream directly.
            IsIwzFileExist();
            base.OpenFile(i_iwzFileOpenMode);
        }

        /// <summary>
        /// It loads iwz file in the memory.
        /// </summary>
        /// <since>1.0.0.0</since>
        public override void LoadToMemory()
        {
            XmlDoc = new System.Xml.XmlDocument();
            try
            {
                // Stream must already be open through OpenFile; malformed XML is logged and
                // rethrown.
                XmlDoc.Load(Stream);
            }
            catch (System.Xml.XmlException exception)
            {
                // Incorrect wrote across exception
                s_logger.LogErrorException(exception);
                throw;
            }
            // Takes the first CabinetProperties element anywhere in the document. Without one this
            // is null, and SetCabinetProperty then throws CDtArgumentException.
            m_cabinetPropertiesNode = XmlDoc.GetElementsByTagName(XMLNODENAME_CABINET_PROPERTIES)[0];
        }

        /// <summary>
        /// It checks whether iwz file of memory (Semi-Persistent) exists or not in library centered on object search.
        /// </summary>
        /// <since>2.2.0.0</since>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public void IsIwzFileExist()
        {
            try
            {
                /** Check folder exists */
                string dirPath = Path.GetDirectoryName(FilePath);

                /** Check folder content */
                string[] fileList = Directory.GetFiles(dirPath);
                // GetFiles returns paths joined to dirPath, so a match needs FilePath, after
                // ReplaceEnFromSlash, to be written in the same form. Case is ignored.
                string searchPath = CDtCommonFunctions.ReplaceEnFromSlash(FilePath);
                foreach (string n_row in fileList)
                {
                    if (n_row.Equals(searchPath, StringComparison.OrdinalIgnoreCase))
                    {
                        return;
                    }
                }

                /** If drive is mapped, check if mapped drive is actually disconnected.
                 *  Additional check due to usage of CIwFile.Open(), which will
                 *  return FileNotFound for disconnected network drive.
                 */
                if (CDtWNetFunctions.IsNetworkDrive(FilePath) && (!Directory.Exists(dirPath)))
                {
                    // Only a network drive whose folder cannot be seen is reported as a missing
                    // library root; otherwise the file itself is reported missing.
                    throw CDtDMSNotFoundException.NewInstance("library root not found. path=" + dirPath);
                }

                throw CDtDMSIwuNotFoundException.NewInstance("iwu file not found. path=" + FilePath);
            }
            catch (UnauthorizedAccessException exception)
            {
                // Access errors while listing are rethrown as CDtUnauthorizedAccessException.
                // IOException, including DirectoryNotFoundException for a missing local folder, is
                // swallowed below and the open goes ahead.
                throw CDtUnauthorizedAccessException.NewInstance(exception.Message, exception);
            }
            /** No exception thrown on no file permission, no action required */
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// It gets the Cabinet Property of the given item name from Iwz.
        /// </summary>
        /// <param name="i_propertyKey">'Item value' of the cabinet property.</param>
        /// <returns>Cabinet property with its value. null when Iwz does not hold it.</returns>
        public CDtItemProperty GetCabinetProperty(string i_propertyKey)
        {
            // Needs LoadToMemory first, like SetCabinetProperty.
            int targetIndex = getPropertyIndex(m_cabinetPropertiesNode, i_propertyKey);
            if (targetIndex < 0)
            {
                return null;
            }

            return ConvertXmlElementToItemProperty((XmlElement)m_cabinetPropertiesNode.ChildNodes[targetIndex]);
        }

        /// <summary>
        /// It sets top Cabinet Property to Iwz.
        /// </summary>
        /// <param name="i_cabinetProperties">Measurement attribute group to register.</param>
        /// <since>1.0.0.0</since>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public void SetCabinetProperty(IList<CDtItemProperty> i_cabinetProperties)
        {
            foreach (CDtItemProperty ip in i_cabinetProperties)
            {
                // Needs LoadToMemory first. Removing the old element keeps one entry per name, and
                // the replacement goes to the end of the node. Changes stay in XmlDoc until
                // SaveToFile.
                removeItemPropertyElementFromXmlNode(m_cabinetPropertiesNode, ip);
                XmlElement element = CDtAbstractIwz.ConvertItemPropertyToXmlElement(ip, XmlDoc);
                m_cabinetPropertiesNode.AppendChild(element);
            }
        }
        #endregion

        #region ImplementionForAbstractMethod
        /// <summary>
        /// It returns template resource name.
        /// </summary>
        /// <value>The 'template resource name' to get.</value>
        /// <since>1.0.0.0</since>
        protected override string TemplateResource
        {
            get { return "Selnevel.elroVo.DMS.Local.Template.iwu.xml"; }
        }

        /// <summary>
        /// It returns template file path.
        /// </summary>
        /// <since>1.0.0.0</since>
        /// <returns>It string and the string collection (it assumes that there is a margin of collection). In the case of being the empty string and
        /// being the string collection (it assumes that there is a margin of collection) cannot define the file the letter of concern.</returns>
        protected override IList<string> getTemplateFilePath()
        {
            // The per-user copy is tried first, then the all-users copy. The embedded resource is
            // used when neither file exists.
            return new List<string>()
            {
                new StringBuilder(CIwAppEnvironment.GetLocalAppDataPath("DMS", LocaleType.Neutral))
                .Append(Path.DirectorySeparatorChar).Append("iwu.xml").ToString() ,
                new StringBuilder(CIwAppEnvironment.GetCommonAppDataPath("DMS", LocaleType.Neutral))
                .Append(Path.DirectorySeparatorChar).Append("iwu.xml").ToString() ,
            };
        }

        /// <summary>
        /// It creates iwz file for new.
        /// </summary>
        /// <since>1.0.0.0</since>
        /// <exception cref="CDtDMSException">
        /// Object was specified is nod in the condition which can move.
        /// In the case of object already standing by the process (containing locus of equipment in each library process), source object.
        /// It is the case of the execution process of the process file being present and having not standing by.
        /// In the case of not being able to move due to DRM specification.
        /// </exception>
        /// <exception cref="CDtDMSNotFoundException">
        /// In the case of being object directory or other object was literal.
        /// It is the case of being root folder literal.
        /// </exception>
        /// <exception cref="CDtItemNotFoundException">
        /// In the case of the path of specified object being wrong,
        /// In the case of the folder of the generation destination being absent,
        /// It is the case of the designated FROM/TO characterization string of the path including unusual characterization.
        /// It is the case of source file following.
        /// It is the case of equipment specification road information or standing by information of process file following.
        /// </exception>
        /// <exception cref="CDtItemLockedException">
        /// In the case of newly generated file being present before,
        /// It is the case of the file which the object to write to shows having been opened as read-only.
        /// </exception>
        /// <exception cref="CDtUnauthorizedAccessException">
        /// In the case of object directory or source object being read-only
        /// In the case of the delete subject file directory which existed before being read-only.
        /// It is the case of deep level being deeper.
        /// It is the case of the system file (Read-Only style) being specified as the path.
        /// </exception>
        /// <exception cref="System.Security.SecurityException">Process does not have security privilege to file open.</exception>
        /// <exception cref="CDtArgumentException">Called member library (System.Net library), an exception occurred in.</exception>
        public override void CreateNewIwz()
        {
            FileStream stream = null;
            try
            {
                string template = loadTemplate();

                //number of needed arguments
                System.Text.RegularExpressions.MatchCollection match =
                  System.Text.RegularExpressions.Regex.Matches(template, @"\{[0-9]*\}",
                                   System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // Each {n} match counts, repeats included. For example, a template using {0} twice
                // plus {1} to {3} counts 5. Literal braces in the template must be doubled, as for
                // String.Format.
                int argLen = 0;
                if (match != null && 4 <= match.Count)
                {
                    argLen = match.Count;
                }
                else
                {
                    throw CDtDMSException.NewInstance("iwz template file was wrong. Expected template file has 4 or over than 4's replace holde, but has " + argLen + ".");
                }

                //"Creation Date", "Last Modification Date", "Owner" and "Modification Source" are excepted.
                List<object> args = new List<object>();
                // Indexes {0} to {3} always receive empty strings.
                args.AddRange(new object[]{
          "", //dmtTitle
          "", //dmmPurpose
          "", //dmmCreator
          "", //dmmSubject
        });


                // StandardProperty. Of the display name it acquires and sets it.
                if (4 < argLen)
                {
                    // Placeholders from {4} on are filled from getDisplayNames. A placeholder
                    // index beyond the supplied arguments makes Write throw FormatException.
                    args.AddRange(getDisplayNames());
                }

                // The stream is kept local, so Stream and IsFileOpened are not changed.
                // FileMode.Create creates the file or truncates an existing one.
                stream = OpenFileStream(FilePath, DtIwzFileOpenMode.Create);
                using (TextWriter wr = new StreamWriter(stream, System.Text.Encoding.Unicode))
                {
                    // The writer owns the stream from here; clearing the local keeps finally from
                    // closing it again.
                    stream = null;
                    // Written as UTF-16 with a byte-order mark, which XmlDocument.Load recognises
                    // when the file is read back.
                    wr.Write(template, args.ToArray());
                    //It must explicitly close it once; Otherwise, it fails to load it unless the writing process comes to an end.
                    wr.Close();
                }
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                    stream = null;
                }
            }
        }

        /// <summary>
        /// It obtains Standard Property (standard attribute) information.
        /// </summary>
        /// <since>1.0.0.0</since>
        protected virtual object[] getDisplayNames()
        {
            // The base cabinet supplies no display names, so a template with more than four
            // placeholders fails in Write unless a subclass overrides this.
            return new object[] { };
        }
        #endregion
    }
}
