using System;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility.IwzToolkit;
using Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax;

namespace Selnevel.elroVo.DMS.Fax.FSDItem
{
    /// <summary>
    /// File System Data information abstraction class.
    /// </summary>
    internal abstract class CDtAbstractFSDItemData : CDtAbstractItemData
    {
        /// <summary>
        /// Get extra format information.
        /// </summary>
        /// <returns>Extra format information.</returns>
        protected abstract CDtFaxIwz GetIwz();

        /// <summary>
        /// Get extra format information. (List)
        /// </summary>
        /// <returns>Extra format information. (List)</returns>
        protected abstract CDtFaxListIwz GetIwzl();

        /// <summary>
        /// Get extra format information. (Update)
        /// </summary>
        /// <returns>Extra format information. (Update)</returns>
        protected abstract CDtFaxUpdateIwz GetIwzu();

        /// <summary>
        /// Get Modified date.
        /// </summary>
        /// <returns>Modified.</returns>
        protected abstract DateTime GetModifiedUtc();

        /// <summary>
        /// Get extra format information.
        /// </summary>
        /// <param name="i_itemPropertyName">Property name.</param>
        /// <param name="i_type">Type.</param>
        /// <returns>Property value.</returns>
        protected object GetIwzValue(string i_itemPropertyName, Type i_type)
        {
            // Any failure while reading companion files reaches the caller as null, never as an
            // exception.
            try
            {
                return this.GetIwzValueIgnoreException(i_itemPropertyName, i_type, true);
            }
            catch (CDtLocalIgnoreableException)
            {
                return null;
            }
        }

        /// <summary>
        /// Get extra format information, wrapping any failure in an ignorable exception.
        /// </summary>
        /// <param name="i_itemPropertyName">Property name.</param>
        /// <param name="i_type">Type.</param>
        /// <param name="i_isUpdate">Update flag.</param>
        /// <returns>Property value.</returns>
        private object GetIwzValueIgnoreException(string i_itemPropertyName, Type i_type, bool i_isUpdate)
        {
            try
            {
                CDtFaxIwz iwz = null;
                // The update file has priority for the properties it targets, then the list file
                // is chosen by type, and otherwise the ".iwf" file.
                if (CDtFaxUpdateIwz.IsTargetProperty(i_itemPropertyName, i_isUpdate))
                {
                    iwz = this.GetIwzu();
                }
                else if (CDtFaxListIwz.IsTargetProperty(i_type))
                {
                    iwz = this.GetIwzl();
                }
                else
                {
                    iwz = this.GetIwz();
                }

                // No companion file, or one that failed to construct, means no value.
                if (iwz == null)
                {
                    return null;
                }

                string prop = null;
                bool isAvailable = iwz.GetProperty(i_itemPropertyName, ref prop);

                if (!isAvailable && i_isUpdate)
                {
                    // The recipient protocol list missing from the update file is retried once
                    // with the update flag off, which falls to the list or main file. The retry
                    // cannot recurse again.
                    if (i_itemPropertyName == "Selnevel.elroVo.FaxRecipientProtocolList")
                    {
                        return this.GetIwzValueIgnoreException(i_itemPropertyName, i_type, false);
                    }
                }

                if (!isAvailable)
                {
                    return null;
                }

                // Conversion errors are also caught below and end as null.
                return CDtItemPropertyXmlConvertBase.ConvertStringToItemPropertyValue(prop, i_type);
            }
            catch (System.Exception ex)
            {
                // Every exception, including conversion failures, is wrapped so that GetIwzValue
                // can turn it into null.
                throw new CDtLocalIgnoreableException(string.Empty, ex);
            }
        }
    }
}
