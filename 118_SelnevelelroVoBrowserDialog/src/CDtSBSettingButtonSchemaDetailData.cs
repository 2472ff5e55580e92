namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// Schema data of CDtSBSetting.xml.
    /// </summary>
    public class CDtSBSettingButtonSchemaDetailData
    {
        /// <summary>
        /// Default attributes.
        /// </summary>
        private string m_defalut;
        /// <summary>
        /// Type attributes.
        /// </summary>
        private string m_type;

        /// <summary>
        /// Return value depending on default attributes
        /// </summary>
        public string DefaultString
        {
            get
            {
                // Raw attribute text, null until set. Nothing is checked or converted.
                return this.m_defalut;
            }
            set
            {
                this.m_defalut = value;
            }
        }

        /// <summary>
        /// Return a value depending on type attribute
        /// </summary>
        public string TypeString
        {
            get
            {
                // Raw attribute text, null until set. Nothing is checked or converted.
                return this.m_type;
            }
            set
            {
                this.m_type = value;
            }
        }
    }
}
