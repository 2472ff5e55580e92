/*
 * Holds two byte arrays, a button schema and a device setting, which the constructor sets and the
 * two getters return.
 */
using System.Web.Services;
namespace Selnevel.elroVo.Backend.CustomMenu
{
    public class ButtonSpec
    {
        private byte[] m_buttonSchema;
        private byte[] m_deviceSetting;
        public ButtonSpec(byte[] buttonSchema, byte[] deviceSetting)
        {
            // The arrays are kept by reference, so edits the caller makes to them show up in later
            // getter results.
            m_buttonSchema = buttonSchema;
            m_deviceSetting = deviceSetting;
        }

        public byte[] GetButtonSchema()
        {
            return m_buttonSchema;
        }

        public byte[] GetDeviceSetting()
        {
            return m_deviceSetting;
        }
    }
}
