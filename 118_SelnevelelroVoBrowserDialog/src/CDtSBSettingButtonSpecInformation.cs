namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// Summary Information of Send Button.
    /// This class is a collection of information (Schema Information, device setting information) 
    /// which the information acquisition component acquires from the button setting.
    /// </summary>
    public class CDtSBSettingButtonSpecInformation
    {
        /// <summary>Submit button schema information</summary>
        private CDtSBSettingButtonSchemaData m_buttonSchemaData;
        /// <summary>Submit button device setting information</summary>
        private CDtSBSettingDeviceSettingData m_deviceSettingData;

        /// <summary>
        /// Button schema information
        /// </summary>
        public CDtSBSettingButtonSchemaData ButtonSchemaData
        {
            get
            {
                // Null until assigned. This class only pairs the schema with the device settings
                // and builds neither.
                return this.m_buttonSchemaData;
            }
            set
            {
                this.m_buttonSchemaData = value;
            }
        }

        /// <summary>
        /// Device setting information
        /// </summary>
        public CDtSBSettingDeviceSettingData DeviceSettingData
        {
            get
            {
                // Set independently of ButtonSchemaData, and never checked against it.
                return this.m_deviceSettingData;
            }
            set
            {
                this.m_deviceSettingData = value;
            }
        }    
    }
}
