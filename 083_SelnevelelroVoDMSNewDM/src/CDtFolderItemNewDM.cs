using System;
using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;
using System.Diagnostics.CodeAnalysis;

namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// Folder information for the NewDM.
    /// </summary>
    /// <remarks>
    /// CDtFolderItemNewDM expand the property that is predefined or undefined from the other storage subsystems.
    /// This class provide host class for the property
    /// that references the editing time of the folder data in the NewDM.
    /// </remarks>
    [Serializable]
    public class CDtFolderItemNewDM : CDtFolderItem
    {
        #region Properties

        /// <summary>
        /// Gets and sets the last modified time.
        /// </summary>
        public override DateTime Modified
        {
            get
            {
                // Stored in the basic property list under "Selnevel.elroVo.LastModified". The getter
                // and setter must use the same key.
                Object propertyValue = base.getBasicProperty("Selnevel.elroVo.LastModified");
                if (propertyValue != null)
                {
                    // The stored value must be a DateTime. Any other type makes this cast throw
                    // InvalidCastException.
                    return (DateTime)propertyValue;
                }
                // With no stored value, the base class default date is returned instead of null.
                return DATE_PROPERTY_DEFAULT_VALUE;
            }
            set
            {
                // The value is stored as given, with no time zone conversion.
                base.addBasicProperty("Selnevel.elroVo.LastModified", value);
            }
        }
        #endregion

        #region constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Set the location in the storage subsystem of the object to be created using the argument.
        /// </para>
        /// </remarks>
        /// <param name="i_location">
        /// Location.
        /// </param>
        /// <exception cref="CDtArgumentNullException">
        /// argument is null.
        /// </exception>
        public CDtFolderItemNewDM(string i_location)
            : base(i_location)
        {

        }

        /// <summary> 
        /// Constructor.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Set the two lists each of the default property and extension property using the argument.
        /// </para>
        /// </remarks>
        /// <param name="i_basics">
        /// Default property list.
        /// </param>
        /// <param name="i_extensions">
        /// Extension property list.
        /// </param>
        /// <exception cref="CDtArgumentNullException"> Argument and each element in the array is Null. </exception>
        /// @spec Support for <defact specification #346> -> <NewDM-SaaS-1.0-SDD-DATA-002 No.207> #364
        public CDtFolderItemNewDM(IList<CDtItemProperty> i_basics, IList<CDtItemProperty> i_extensions)
            : base(i_basics, i_extensions)
        {

        }

        #endregion        
    }
}
