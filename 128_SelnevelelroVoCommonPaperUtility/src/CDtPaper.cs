/*
 * Represents a paper kind as an ID and a name; instances can be created only inside this assembly
 * and are compared by value. Equals and GetHashCode both use the ID and, when present, the name,
 * so equal papers give equal hashes and work as dictionary keys. Clone returns an independent
 * copy.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace Selnevel.elroVo.Common.PaperUtility
{
    /// <summary>
    /// Kind of paper.
    /// </summary>
    public class CDtPaper
    {
        ///<summary>paper ID</summary>
        public int PaperID { get; internal set; }

        ///<summary>paper name</summary>
        public String PaperName { get; internal set; }
        ///<summary>
        ///paper ID,paper name
        ///</summary>
        internal CDtPaper(int i_paperID, String i_paperName)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}, Argument2= {1}", i_paperID, i_paperName);
                
                    PaperID = i_paperID;
                    PaperName = i_paperName;
                
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns>new instance cloned from current</returns>
        public CDtPaper Clone()
        {
            CDtPaper retCloned = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                
                // String.Copy makes a separate string instance with the same text, so the clone
                // holds no reference to the original's name.
                retCloned = new CDtPaper(this.PaperID, String.Copy(this.PaperName));
                
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            return retCloned;
        }

        public override bool Equals(Object obj)
        {
            bool retEquality = false;

            CDtPaper paper = obj as CDtPaper;
            if (paper != null)
            {
                if (paper.PaperName != null)
                {
                    // When the other paper has a name, both the IDs and the names must match,
                    // using ordinal, case-sensitive comparison. A null name on this paper then
                    // gives false.
                    retEquality = paper.PaperID.Equals(this.PaperID) && paper.PaperName.Equals(this.PaperName);
                }
                else if(this.PaperName == null)
                {
                    // When both names are null, only the IDs are compared; if only the other
                    // paper's name is null, retEquality stays false.
                    retEquality = paper.PaperID.Equals(this.PaperID);
                }
            }
            return retEquality;
        }

        public override int GetHashCode()
        {
            int hashCode = 0;

            hashCode = this.PaperID.GetHashCode();

            if (this.PaperName != null)
            {
                // The hash is the ID hash XOR the name hash. With a null name it is the ID hash
                // alone, so ID 5 gives 5.
                hashCode ^= this.PaperName.GetHashCode();
            }

            return hashCode;
        }

        public override String ToString()
        {
            // base.ToString() gives the type name, and the current culture formats the ID.
            return String.Format(CultureInfo.CurrentCulture,
                "Base: {0} PaperID: {1} PaperName: {2}", base.ToString(),
                PaperID, PaperName);
        }
    }
}
