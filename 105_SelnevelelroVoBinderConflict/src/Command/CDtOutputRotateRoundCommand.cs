/*
 * Rounds the output-rotate (排紙回転) setting to False when other document settings or the current
 * device rule it out, and reports whether the current value can be used.
 * RoundDocumentValueByOtherAttributeModification walks a fixed chain of checks on the document
 * settings and only ever writes DtOutputRotate.False; it never turns rotation on.
 * IsValidDocumentAttribute runs the base check for the document target first, then the booklet,
 * device and offset checks in its own order. Both methods query the device through CurrentDevice
 * and pass the value stored under DtAttribute.PaperSize as the device ID.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    using Convert = System.Convert;
    /// <summary>
    /// 排紙回転 丸め処理クラス。
    /// </summary>
    /// <remarks>
    /// 丸め規則は以下のとおり。
    /// 文書単位で、製本が選択されている場合は無効にする。
    /// 文書単位で、出力方法まとめ(まとめて)が選択されている場合は無効にする。
    /// 文書単位で、オフセットが有効になっている場合は無効にする。
    /// 文書単位で、装置の排紙回転が利用できない場合、または装置の排紙オフセットが利用できる場合、無効にする。
    /// 以上。
    /// </remarks>
    internal class CDtOutputRotateRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// 属性IDを取得する。
        /// </summary>
        /// <remarks>
        /// 取得する属性IDは以下のとおり。
        /// DtAttribute.OutputRotate 排紙回転
        /// </remarks>
        protected override DtAttribute AttributeID { get { return DtAttribute.OutputRotate; } }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_parameter">共通情報リストクラス</param>
        public CDtOutputRotateRoundCommand(CDtRoundCommandParameter i_parameter) : base(i_parameter)
        {
        }

        /// <summary>
        /// 文書単位の属性値を、
        /// 他属性値の変化を上手く補正できるように丸め処理を行う。
        /// </summary>
        /// <param name="i_documentAlternative">属性値取捨選択情報</param>
        /// <param name="i_changedAttribute">変化した属性情報</param>
        /// <param name="io_documentPrintSettings">文書単位の印刷オプション情報</param>
        public override void RoundDocumentValueByOtherAttributeModification(CDtAttributeAlternativeDocument i_documentAlternative, CDtAttributeData i_changedAttribute, ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                // Set by the first rule that matches. Because of the nested else branches, the
                // device queries below run only when every earlier setting check has passed.
                bool isAdjust = false;

                // Booklet is tested first, so a booklet document disables rotation without reading
                // the output method or querying the device.
                DtPrintStyle printStyle = (DtPrintStyle)io_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                if (printStyle == DtPrintStyle.Booklet)
                {
                    // 製本の場合、
                    // 無効にする。
                    isAdjust = true;
                }
                else
                {
                    // 文書単位、
                    // 文書印刷設定、出力方法が"まとめて"の場合、
                    // 無効にする。
                    DtOutputMethod outputMethod = (DtOutputMethod)io_documentPrintSettings.GetValue(DtAttribute.OutputMethod);
                    // outputMethod is reused below as the int argument of the device rotate query,
                    // so this read must stay before that call.
                    if (outputMethod == DtOutputMethod.Group)
                    {
                        isAdjust = true;
                    }
                    else
                    {
                        //文書単位、
                        //文書印刷設定、オフセットが有効になっている場合、
                        //無効にする。
                        bool isSupportOffset = Convert.ToBoolean(io_documentPrintSettings.GetValue(DtAttribute.OutputOffset), CultureInfo.InvariantCulture);
                        // Convert.ToBoolean with the invariant culture accepts a bool or a
                        // "True"/"False" string. A null value converts to false, so an absent
                        // setting does not disable rotation.
                        if (isSupportOffset)
                        {
                            isAdjust = true;
                        }
                        else
                        {
                            // 文書単位、
                            // 装置の排紙回転が利用できない場合、または装置の排紙オフセットが利用できる場合、
                            // 無効にする。
                            int deviceID = (int)io_documentPrintSettings.GetValue(DtAttribute.PaperSize);
                            // The value stored under DtAttribute.PaperSize is passed as the device
                            // ID. The flag holds whether the device can rotate output for this
                            // output method.
                            bool isSupportDeviceOffset = CurrentDevice.IsAvailableOutputRotate(deviceID, (int)outputMethod);
                            if (!isSupportDeviceOffset)
                            {
                                isAdjust = true;
                            }
                            else 
                            {
                                // Reached only when rotation is available. A device that can also
                                // offset output still forces rotation off.
                                bool isSupportFinishingOffset = CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.OutputOffset, deviceID);
                                if (isSupportFinishingOffset)
                                {
                                    isAdjust = true;
                                }
                            }
                        }
                    }
                }

                if (isAdjust)
                {
                    // When no rule matched, the existing value is left untouched, whatever it is.
                    io_documentPrintSettings.SetValue(DtAttribute.OutputRotate, DtOutputRotate.False);
                }
            }
            finally
            {
            }
        }

        //==========================================
        // 丸め可能なデータであるかの判定処理クラス。
        //==========================================
        /// <summary>
        /// 現在設定されている属性が利用可能かを判定する。
        /// </summary>
        /// <param name="i_documentPrintSettings">属性情報クラス</param>
        /// <returns>現在設定されている属性値が利用可能である場合はtrue</returns>
        public override bool IsValidDocumentAttribute(IDtPrintSettings i_documentPrintSettings)
        {
            // Starts true, and each later block runs only while it is still true. The first
            // failing check decides the result and the remaining checks are skipped.
            bool isValid = true;
            try
            {
                if (isValid)
                {
                    // The base check for the document target runs first; if it fails, no device
                    // query is made.
                    isValid = IsValidAttribute(DtAttributeTarget.Document, i_documentPrintSettings);
                }

                if (isValid)
                {
                    // 製本の場合、
                    // 排紙回転を行わない。
                    DtPrintStyle printStyle = (DtPrintStyle)i_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                    if (printStyle == DtPrintStyle.Booklet)
                    {
                        isValid = false;
                    }
                }

                if (isValid)
                {
                    //文書単位、
                    //装置の排紙回転が利用できない場合、または装置の排紙オフセットが利用できる場合、
                    //無効にする。
                    bool isSupportOffset = false;

                    int deviceID = (int)i_documentPrintSettings.GetValue(DtAttribute.PaperSize);
                    // A non-zero device ID asks whether offset is available for the print style
                    // and the value under DtAttribute.Staple. A zero ID falls back to a general
                    // offset capability query with no device argument.
                    if (deviceID != 0)
                    {
                        int printStyle = (int)i_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                        int normalExcludeSize = (int)i_documentPrintSettings.GetValue(DtAttribute.Staple);
                        isSupportOffset = CurrentDevice.IsAvailableOutputOffset(deviceID, printStyle, normalExcludeSize);
                    }
                    else
                    {
                        isSupportOffset = CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.OutputOffset);
                    }

                    int outputMethod = (int)i_documentPrintSettings.GetValue(DtAttribute.OutputMethod);
                    bool isSupportDeviceOffset = CurrentDevice.IsAvailableOutputRotate(deviceID, outputMethod);
                    // Equivalent to "rotation unavailable or offset available". Example: rotate
                    // true and offset false keeps the value valid; rotate true with offset true,
                    // or rotate false with any offset, makes it invalid.
                    if ((isSupportDeviceOffset == false) || (isSupportDeviceOffset && isSupportOffset))
                    {
                        isValid = false;
                    }
                }

                if (isValid)
                {
                    //文書単位、
                    //文書印刷設定、オフセットが有効になっている場合、
                    //無効にする。
                    bool isSupportOffset = Convert.ToBoolean(i_documentPrintSettings.GetValue(DtAttribute.OutputOffset), CultureInfo.InvariantCulture);
                    // Checked last, after the device queries. In the rounding method above, the
                    // offset setting is checked before the device.
                    if (isSupportOffset)
                    {
                        isValid = false;
                    }
                }
            }
            finally
            {
            }

            return isValid;
        }
    }
}
