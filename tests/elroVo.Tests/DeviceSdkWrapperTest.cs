using System;
using System.Runtime.InteropServices;
using Selnevel.iW.Wrapper.CCDSDK.Common;
using Selnevel.iW.Wrapper.CCDSDK.Managed;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The device SDK API (CIwCCDAPI) over the CCDSDK.dll stand-in: what a printer check (is it a CCD
    /// printer, does it have a booklet maker) rests on.
    /// </summary>
    public class DeviceSdkWrapperTest
    {
        /// <summary>
        /// An item the printer's driver does not have reaches the caller as CIwAPIException carrying the
        /// SDK's return code, and the caller's value is left as it was (CDtDeviceUtility.IsBookletSetting
        /// counts iwArgumentOutOfRange as "no booklet maker").
        /// </summary>
        [Fact]
        public void ItemTheDriverLacksComesBackAsItsReturnCode()
        {
            IntPtr devMode = Marshal.AllocHGlobal(220);
            try
            {
                using (CIwCCDAPI api = new CIwCCDAPI())
                {
                    api.SelnevelDeviceModeInit("Office printer", devMode);

                    uint version = 0;
                    api.SelnevelDeviceModeExGetItem(IwItemID.IW_Item_API_VERSION, devMode, ref version);
                    Assert.True(version >= CIwCCD2Define.IW_API_VERSION_V2_VALUE_5);

                    uint bookletMakerState = uint.MaxValue;
                    CIwAPIException ex = Assert.Throws<CIwAPIException>(
                        () => api.SelnevelDeviceModeExGetItem(IwItemID.iwBookletMakerState, devMode, ref bookletMakerState));
                    Assert.Equal(IwReturnCode.iwArgumentOutOfRange, ex.ErrorCode);
                    Assert.Equal(uint.MaxValue, bookletMakerState);

                    api.SelnevelDeviceModeTerm();
                }
            }
            finally
            {
                Marshal.FreeHGlobal(devMode);
            }
        }
    }
}
