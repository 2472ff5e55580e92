using System;

namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// elroVo Device class
    /// </summary>
    public partial class CDtDevice : IDisposable
    {
        #region property
        private CDtDeviceCore m_deviceCore;

        /// <summary>
        /// Port name of CCD
        /// </summary>
        /// <value>
        /// The name of the port.
        /// </value>
        public string PortName
        {
            get
            {
                // Returned unchanged if the action never runs.
                string portName = string.Empty;
                // The lambda writes the captured local, so the port name read inside lockAccess is
                // what the getter returns.
                Action action = () => 
                {
                    portName = m_deviceCore.PortName;
                };
                lockAccess(action);
                return portName;
            }
        }
        #endregion
    }
}
