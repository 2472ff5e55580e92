namespace Selnevel.elroVo.Binder.PrintTemplate
{
    using System;
    using System.Globalization;
    using System.Reflection;

    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// A class for string identified by LCID.
    /// </summary>
    public class CDtSettingString 
    {
        #region Property

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The text.</value>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        /// <value>The unique identifier.</value>
        public string NameUID { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        /// <value>The unique identifier.</value>
        public string ValueUID { get; set; }

        /// <summary>
        /// Gets or sets the attribute.
        /// </summary>
        /// <value>The attribute.</value>
        public DtTemplateAttribute Attribute { get; set; }

        /// <summary>
        /// Gets or sets whether the setting depends on the device.
        /// </summary>
        /// <value>The device dependence.</value>
        public bool? DependenceDevice { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtSettingString" /> class.
        /// </summary>
        public CDtSettingString()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtSettingString" /> class.
        /// </summary>
        /// <param name="i_name">The string identified by LCID.</param>
        /// <param name="i_value">The value corresponding to the string.</param>
        public CDtSettingString(string i_name, string i_value)
        {
            try
            {
                // Both arguments are written to the start log before they are assigned.
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_name, i_value);

                this.Name = i_name;
                this.Value = i_value;
            }
            catch (OutOfMemoryException ex)
            {
                // The exception is logged, then rethrown with throw, so the original stack trace
                // is kept.
                CDtDefines.LOGGER.LogErrorException(ex);

                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                throw;
            }
            finally
            {
                // The end entry sits in finally, so it is written even when the constructor
                // throws.
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Object method

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            string s = "Name: {0} Value: {1} NameUID: {2} ValueUID: {3} Attribute: {4} DependenceDevice: {5}";
            // A null DependenceDevice or a null string prints as empty text.
            return string.Format(CultureInfo.CurrentCulture, s, this.Name, this.Value, this.NameUID, this.ValueUID, this.Attribute, this.DependenceDevice);
        }
        #endregion

        /// <summary>
        /// Copy a instance.
        /// </summary>
        /// <returns>Copy Instance.</returns>
        public CDtSettingString Copy()
        {
            CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // The parameterless constructor is used, so the copy writes no log entries for its own
            // construction.
            var setting = new CDtSettingString();

            try
            {
                // String.Copy throws on null, so nulls are carried over as null. Non-null strings
                // become new instances with the same text.
                setting.Name = this.Name == null ? null : String.Copy(this.Name);
                setting.Value = this.Value == null ? null : String.Copy(this.Value);
                setting.NameUID = this.NameUID == null ? null : String.Copy(this.NameUID);
                setting.ValueUID = this.ValueUID == null ? null : String.Copy(this.ValueUID);
                // Attribute and DependenceDevice are assigned as they are, without a copy step.
                setting.Attribute = this.Attribute;
                setting.DependenceDevice = this.DependenceDevice;
            }
            finally 
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }

            return setting;
        }
    }
}
