/*
 * Header/footer custom-settings entry that extends the Guid item with a SettingsKind and adds that
 * value to equality, hashing and ToString on top of the Guid item's own rules.
 */
using System;
using System.Text;
using System.Globalization;
using System.Windows;
using System.ComponentModel;

namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items
{
    #region CDtHeaderFooterCustomSettingsItemData class
    
    /// <summary>
    /// Defines data structure of this header/footer custom settings item 
    /// </summary>
    public class CDtHeaderFooterCustomSettingsItemData : CDtGuidItemData
    {
        #region Member variables

        /// <summary>
        /// Settings kind
        /// </summary>
        public DtHeaderFooterCustomSettingsKind SettingsKind
        {
            get;
            set;
        }

        #endregion Member variables

        #region Construction and deconstruction methods
        /// <summary>
        /// The base constructor runs first and sets ItemGuid to Guid.Empty; SettingsKind is then
        /// set to None.
        /// </summary>
        public CDtHeaderFooterCustomSettingsItemData()
        {
            SettingsKind = DtHeaderFooterCustomSettingsKind.None;
        }

        #endregion Construction and deconstruction methods        

        #region Override method
        /// <summary>
        /// Override equals method
        /// </summary>
        public override bool Equals(object obj)
        {
            bool result = true;

            // Both objects must be exactly this type, which also passes the exact-type test inside
            // base.Equals, so that call goes on to compare the inherited item data, ItemGuid,
            // LongName and ShortName.
            if ((null == obj) || (GetType() != obj.GetType()))
            {
                result = false;
            }
            else
            {
                CDtHeaderFooterCustomSettingsItemData compareObj = obj as CDtHeaderFooterCustomSettingsItemData;

                // Checks they are same or not
                if ((true == result) && (null == compareObj))
                {
                    result = false;
                }

                if ((true == result) && (false == base.Equals(obj)))
                {
                    result = false;
                }

                // SettingsKind is compared last, so two items with the same Guid and names but
                // different kinds, such as None and any other value, are unequal.
                if ((true == result) && (compareObj.SettingsKind != this.SettingsKind))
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
            // base.GetHashCode already XORs in ItemGuid, so the result is the inherited item hash
            // XOR the Guid hash XOR the SettingsKind hash.
            return base.GetHashCode() ^ SettingsKind.GetHashCode();
        }

        /// <summary>
        /// Override ToString method
        /// </summary>
        public override string ToString()
        {
            StringBuilder output = new StringBuilder();
            // Shows only SettingsKind, without the Guid or the base text.
            output.AppendFormat(CultureInfo.CurrentCulture, "SettingsKind:{0}", SettingsKind);

            return output.ToString();
        }
        
        #endregion Override method
    }

    #endregion
}
