/*
 * Print-settings item identified by a Guid, with value equality over exact type, base equality,
 * ItemGuid, LongName and ShortName, and a hash that XORs the base hash with the Guid's hash.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;


namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items
{
    #region CDtGuidItemData class
    /// <summary>
    /// Defines data structure of this guid item 
    /// </summary>
    public class CDtGuidItemData : CDtPrintSettingsBasicItemData
    {
        #region Member variables
        /// <summary>
        /// ItemGuid
        /// </summary>
        public Guid ItemGuid { get; set; }

        #endregion

        #region Construction and deconstruction methods
        public CDtGuidItemData()
        {
            ItemGuid = Guid.Empty;
        }

        #endregion

        #region Override method
        /// <summary>
        /// Override equals method
        /// </summary>
        public override bool Equals(object obj)
        {
            bool result = true;

            // An exact type match is required, so a CDtGuidItemData never equals an instance of a
            // derived class, even one with the same Guid and names.
            if ((null == obj) || (GetType() != obj.GetType()))
            {
                result = false;
            }
            else
            {
                CDtGuidItemData compareObj = obj as CDtGuidItemData;

                // Checks they are same or not
                if ((true == result) && (null == compareObj))
                {
                    result = false;
                }

                // base.Equals runs first, and each later check runs only while result is still
                // true, so the first mismatch decides; two items with the same Guid but different
                // LongName values return false at the LongName step.
                if ((true == result) && (false == base.Equals(obj)))
                {
                    result = false;
                }

                if ((true == result) && (compareObj.ItemGuid != this.ItemGuid))
                {
                    result = false;
                }
                if ((true == result) && (compareObj.LongName != this.LongName))
                {
                    result = false;
                }
                if ((true == result) && (compareObj.ShortName != this.ShortName))
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Override GetHashCode method
        /// </summary>
        public override int GetHashCode()
        {
            // Only the base hash and ItemGuid feed the hash, so items that differ only in LongName
            // or ShortName share a hash yet compare unequal.
            return base.GetHashCode() ^ ItemGuid.GetHashCode();
        }

        /// <summary>
        /// Override ToString method
        /// </summary>
        public override string ToString()
        {
            // Prints only ItemGuid, without the base text, so items with the same Guid log
            // identically.
            StringBuilder output = new StringBuilder();
            output.AppendFormat(CultureInfo.CurrentCulture, "ItemGuid:{0}", ItemGuid);

            return output.ToString();
        }
        
        #endregion Override method
    }
    #endregion
}
