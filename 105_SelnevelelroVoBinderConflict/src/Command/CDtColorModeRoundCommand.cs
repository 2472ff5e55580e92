/*
 * Adjusts the ColorMode print setting so document, chapter and page values stay consistent with
 * the current device and with one another. At document level, a non-Color value that the device's
 * alternatives do not list is replaced by the first listed alternative. At chapter and page level,
 * the ColorMode override is dropped when the device reports neither AutoColorPrint nor ColorPrint
 * capability. The document-modification methods drop that override whenever it is present. Chapter
 * and page color settings count as valid only when the inherited check passes and the document is
 * not Monochrome, a test both validity methods share through the private isValidAttribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    ///	<summary>
    ///	CDtColorModeRoundCommand class.
    ///	</summary>
    internal class CDtColorModeRoundCommand:CDtRoundCommand
	{
        #region Protected properties

        ///	<summary>
        ///	Attribute ID property.
        ///	</summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.ColorMode;
            }
        }

        #endregion

        #region Constructor

        ///	<summary>
        ///	Constructor.
        ///	</summary>
		public CDtColorModeRoundCommand(CDtRoundCommandParameter i_parameter):base(i_parameter)
        {
            
		}

        #endregion
        
        #region Public methods

        ///	<summary>
        ///	Round document value by non-device capability
        ///	</summary>
        public override void RoundDocumentValueByNonDeviceCapability(
            CDtAttributeAlternativeDocument i_documentAlternative,
            ref IDtPrintSettings io_documentPrintSettings
            )
        {
            try
            {
                // The stored value is unboxed straight to DtColorMode, so the document settings
                // must hold a ColorMode value when this runs.
                DtColorMode l_colorModeDup = (DtColorMode)io_documentPrintSettings.GetValue(
                    DtAttribute.ColorMode
                );
                // Color is never rounded at document level, so the alternatives are fetched only
                // for other modes.
                if (l_colorModeDup != DtColorMode.Color)
                {
                    IList<CDtAlternativeItem> l_alternatives =
                        i_documentAlternative.GetColorModeAlternative(CurrentDevice, io_documentPrintSettings);

                    // When HasAlternativeItem reports the current mode among the alternatives, the
                    // value is left as it is; a replacement is picked only otherwise.
                    if (false == HasAlternativeItem((int)l_colorModeDup, l_alternatives))
                    {
                        // A null or empty alternatives list leaves the setting unchanged rather
                        // than forcing any mode.
                        if ((l_alternatives != null) && (l_alternatives.Count > 0))
                        {
                            // Each alternative is paired with its index in the device's own
                            // order of color mode alternatives, so the first one the device offers
                            // wins.
                            IEnumerable<DtColorMode> l_roundedColorModeCandidates =
                                from alternative in l_alternatives
                                select new
                                {
                                    // IndexOf returns the first position of an item, so the where
                                    // clause keeps every item and a duplicate sorts next to its
                                    // first copy. Example: for an unlisted mode with alternatives
                                    // whose IDs are Color then Monochrome, Color is written.
                                    element = alternative,
                                    index = l_alternatives.IndexOf(alternative)
                                }
                                into pairs
                                where pairs.index >= 0
                                orderby pairs.index
                                select (DtColorMode)pairs.element.ID;

                            // The query runs only here. DefaultIfEmpty makes Color the result of an
                            // empty query, so First never throws.
                            io_documentPrintSettings.SetValue(
                                DtAttribute.ColorMode,
                                l_roundedColorModeCandidates.DefaultIfEmpty(DtColorMode.Color).First()
                            );
                        }
                    }
                }
            }
            finally
            {
            }
        }

        ///	<summary>
        ///	Round chapter value by non-device capability
        ///	</summary>
        public override void RoundChapterValueByNonDeviceCapability(
            CDtAttributeAlternativeChapter i_chapterAlternative,
            IDtPrintSettings i_documentPrintSettings,
            ref IDtPrintSettings io_chapterPrintSettings
            )
        {
            try
            {
                bool l_flag = true;

                if(l_flag)
                {
                    // Only the inherited IsValidAttribute is consulted here, not the private
                    // isValidAttribute, so a Monochrome document does not stop the capability
                    // check below; a failed check leaves the chapter settings untouched.
                    l_flag = IsValidAttribute(DtAttributeTarget.Chapter, i_documentPrintSettings);	
                }

                if(l_flag)
                {
                    object l_colorModeObj = io_chapterPrintSettings.GetValue(DtAttribute.ColorMode);
                    // A chapter with no ColorMode of its own is left alone.
                    if(null != l_colorModeObj)
                    {
                        bool l_removeColorMode = false;

                        // Only a chapter set to Color can be removed; any other mode is kept
                        // whatever the device supports. Example: Color on a device without
                        // AutoColorPrint and ColorPrint is removed, while Monochrome on that
                        // device stays.
                        if(DtColorMode.Color == (DtColorMode)l_colorModeObj)
                        {
                            bool l_isAutoFullColorAvailable =
                                CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.AutoColorPrint);
                            bool l_isFullColorAvailable =
                                CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.ColorPrint);
                            if(!l_isAutoFullColorAvailable && !l_isFullColorAvailable)
                            {
                                l_removeColorMode = true;
                            }
                        }
                        else
                        {
                            l_removeColorMode = false;
                        }

                        if(l_removeColorMode)
                        {
                            io_chapterPrintSettings.RemoveAttribute(
                                DtAttribute.ColorMode
                            );
                            l_flag = true;
                        }
                    }		
                    
                }
            }
            finally
            {
            }
        }


        ///	<summary>
        ///	Round page value by non-device capability
        ///	</summary>
        public override void RoundPageValueByNonDeviceCapability(
            CDtAttributeAlternativePage i_pageAlternative,
            IDtPrintSettings i_documentPrintSettings,
            ref IDtPrintSettings io_pagePrintSettings
            )
        {
            try
            {
                bool l_flag = true;

                if(l_flag)
                {
                    // As for chapters, the inherited check for the Page target gates the rest, and
                    // the document's Monochrome test is not applied here.
                    l_flag = IsValidAttribute(DtAttributeTarget.Page, i_documentPrintSettings);	
                }

                if(l_flag)
                {
                    object l_colorModeObj = io_pagePrintSettings.GetValue(DtAttribute.ColorMode);
                    if(null != l_colorModeObj)
                    {
                        {
                            bool l_removeColorMode = false;

                            // Unlike the chapter case, the page value is removed whatever mode it
                            // holds, as long as the device lacks both AutoColorPrint and
                            // ColorPrint. A device with either capability keeps the page value.
                            // Example: a page set to Monochrome on a device with neither
                            // capability loses its ColorMode entry.
                            bool l_isAutoFullColorAvailable =
                                    CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.AutoColorPrint);
                            bool l_isFullColorAvailable =
                                CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.ColorPrint);
                            if(!l_isAutoFullColorAvailable && !l_isFullColorAvailable)
                            {
                                l_removeColorMode = true;
                            }

                            if(l_removeColorMode)
                            {
                                io_pagePrintSettings.RemoveAttribute(
                                    DtAttribute.ColorMode
                                );
                                l_flag = true;
                            }
                        }
                    }		
                    
                }
            }
            finally
            {
            }
        }

        ///	<summary>
        ///	Round chapter value required by modification of document attribute
        ///	</summary>
        public override void RoundChapterValueByDocuemntAttributeModification(
            CDtAttributeData i_changedAttribute,
            IDtPrintSettings i_documentPrintSettings,
            ref IDtPrintSettings io_chapterPrintSettings
            )
        {
            try
            {
                // Any document attribute change drops the chapter's ColorMode override;
                // i_changedAttribute and the document settings are not read. The existence check
                // leaves a chapter without the attribute untouched, so a second call finds nothing
                // to remove.
                if(io_chapterPrintSettings.IsExistAttribute(
                        DtAttribute.ColorMode)
                    )
                {
                    io_chapterPrintSettings.RemoveAttribute(
                        DtAttribute.ColorMode
                    );
                }
            }
            finally
            {
            }
        }

        ///	<summary>
        ///	Round page value required by modification of document attribute
        ///	</summary>
        public override void RoundPageValueByDocuemntAttributeModification(
            CDtAttributeData i_changedAttribute,
            IDtPrintSettings i_documentPrintSettings,
            ref IDtPrintSettings io_pagePrintSettings
            )
        {
            try
            {
                // The same rule applies at page level: the page ColorMode entry is removed
                // whenever it exists, whichever document attribute changed.
                if(io_pagePrintSettings.IsExistAttribute(
                        DtAttribute.ColorMode)
                    )
                {
                    io_pagePrintSettings.RemoveAttribute(
                        DtAttribute.ColorMode
                    );
                }

            }
            finally
            {
            }
        }

        ///	<summary>
        ///	Is valid chapter attribute
        ///	</summary>
        public override bool IsValidChapterAttribute(
            IDtPrintSettings i_documentPrintSettings,
            IDtPrintSettings i_chapterPrintSettings
            )
        {
            // Chapter settings are not inspected; validity depends only on the document settings
            // through isValidAttribute.
            bool l_flag = true;
            try
            {l_flag = isValidAttribute(DtAttributeTarget.Chapter,i_documentPrintSettings);}
            finally
            {
            }

            return l_flag;

        }

        ///	<summary>
        ///	Is valid page attribute
        ///	</summary>
        public override bool IsValidPageAttribute(
            IDtPrintSettings i_documentPrintSettings,
            IDtPrintSettings i_pagePrintSettings
            )
        {
            // Mirrors the chapter check with the Page target; the page settings passed in are not
            // read.
            bool l_flag = true;

            try
            {
                l_flag = isValidAttribute(DtAttributeTarget.Page,i_documentPrintSettings);
            }
            finally
            {
            }

            return l_flag;
        }


        /// <summary>
        /// This is the shared validity test for chapter and page color settings: the inherited
        /// IsValidAttribute for the given target must pass, and the document's ColorMode must not
        /// be Monochrome. Example: a Monochrome document makes both IsValidChapterAttribute and
        /// IsValidPageAttribute return false even when the inherited check passes.
        /// </summary>
        private bool isValidAttribute(
            DtAttributeTarget i_target,
            IDtPrintSettings i_documentPrintSettings
            )
        {
            bool l_flag = true;
            try
            {
                if(l_flag)
                {
                    l_flag = IsValidAttribute(i_target, i_documentPrintSettings);	
                }

                // Mono (B/W)
                if(l_flag)
                {
                    // This is read only after the inherited check passes; the value is unboxed
                    // directly, so the document settings must carry a ColorMode.
                    DtColorMode l_colorMode =
                        (DtColorMode)i_documentPrintSettings.GetValue(DtAttribute.ColorMode);
                    if (l_colorMode == elroVo.Binder.Common.DtColorMode.Monochrome)
                    {
                        l_flag = false;
                    }
                }
            }
            finally
            {}
            return l_flag;
        }
        
        #endregion
    }
}
