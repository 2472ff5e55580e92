using System;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Binder;
using Selnevel.elroVo.Binder.Common;
using System.Security;

namespace Selnevel.elroVo.Binder.Prepress
{
	/**
     * @brief		Content of processing requests
     **/
    public enum  DtAsynchronousJobKind
    {
        /// <summary>
        /// Members after None are numbered from 1 in declaration order, so StartReCreate is 5.
        /// Inserting a member renumbers every member after it.
        /// </summary>
        None = 0,				/**< Stop		*/
        StartCreate,			/**< Start		*/
        AddChapter,				/**< Chapter		*/
        AddPage,				/**< Page		*/
        FinishCreate,			/**< Creates		*/
        StartReCreate,			/**< Re-create		*/
    };

    /**
     * @brief		Processing outcome
     **/
    public enum  DtAsynchronousResponseKind
    {
        /// <summary>
        /// Numbered the same way, so Error is 7.
        /// </summary>
        None = 0,				/** Stop	*/
        SetTreeStructure,		/** Set tree structure	*/
        SetPrepress,			/** Document plans done	*/
        SetLayoutedPage,		/** Imposition page done	*/
        NotifyUpdate,			/** Update Instructions	*/
        EndSerialCreate,		/** No	*/
        EndReCreate,			/** No	*/
        Error,					/** Error occurred in the creation process	*/
    };

	/** 
	 * @brief		Asynchronous file information acquisition completion notice delegate
	 * @param[in]	i_data			Asynchronous file information acquisition results information
	 * @return					No
	 */
	public delegate void AsynchronousResponseCallback( CDtAsynchronousResponseData i_data , object i_userData );

    /**
     * @brief		Acquisition settings for the header/footer range
     **/
    public enum  DtPositionDataConditions
    {
        /// <summary>
        /// DocumentOn is 0, the value of an unset field and the default of
        /// CDtHeaderFooterRangeData.Conditions.
        /// </summary>
        DocumentOn = 0,		/** Target all pages				*/
        DocumentOff ,		/** Groups of what totalizing	*/
        InChapterRange ,	/** Chapter page within the totalized subject only	*/
        OutChaperRange ,	/** Chapter pages only outside the control of the size to compare		*/
        ChapterOff ,		/** Groups of what statistics on the next page on the occurrence of a group of the chapter	*/
    };
    
    /**
     * @brief		Continuation settings of ingredients sets staple
     **/
    public enum DtSubsetStapleState
    {
        /// <summary>
        /// Not a flags type; a subset holds one of these states at a time.
        /// </summary>
        None = 0,		/** Normal agglomeration is			*/
        Staple,			/** Set Staple legs and no			*/
        Continue,		/** For the coming continued from the set we relay Staple		*/
    };
    
    /**
     * @brief		Print the paper type
     **/
    public enum DtPrintedPaperType
    {
        /// <summary>
        /// Explicit values fix each paper type's number regardless of declaration order.
        /// </summary>
        Normal          = 0,		/** Normal paper		*/
        FrontCover      = 1,		/** Front Cover		*/
        BackCover       = 2,		/** The back cover		*/
        TabPaper        = 3,		/** Tab paper		*/
        InsertedSheet   = 4,		/** Was inserted paper		*/
        ManualFeed      = 5,		/** Fed by hand (manual feed)		*/
    };
    
    /** 
     * @brief		Spread sides of the paper
     **/
    public enum  DtSideKind
    {
        Front = 0,		/** In front		*/
        Back,			/** The back		*/
    }

    /**
     * @brief		Decoration page item data type
     **/
    public enum  DtDecorationItemKind
    {
        None = 0,		/** None		*/
        Text,			/** Tsutomu string	*/
        Circle,			/** Circle		*/
        Rectangle,		/** Square		*/
        Image,			/** Images		*/
        Line,			/** Line		*/
    }
    

    /**
     * @brief		The zoom setting of the image
     **/
     public enum  DtDecorationItemImageScaling
    {
        None = 0,		/** Not fit to the free space, as	*/
        FitInternal,	/** To fit in free space internal	*/
    }

    /**
     * @brief		Type of decoration
     **/
    [Flags]
    public enum  DtDecorationKind
    {
        /**
         * @brief Invalid
         */
        None                =   0x00000000, 

        /**
         * @brief Decoration area
         */
        Area_ManuscriptPage =   0x01000000, /** Decoration area on the document master		*/
        /// <summary>
        /// The bits fall into groups: area 0x03000000, type 0x000F0000, category 0x00003000, value
        /// 0x000000FF. Each named combination below takes at most one bit from each group.
        /// </summary>
        Area_LayoutedPage   =   0x02000000, /** The decoration area of the top on		*/
        
        /**
         * @brief Types of decoration
         */
        Type_HeaderFooter   =   0x00010000, /** Header/footer		*/
        Type_Stamp          =   0x00020000, /** Stamp		*/
        Type_TabLabel       =   0x00040000, /** Labels		*/
        Type_Borderline     =   0x00080000, /** Border Line		*/

        /**
         * @brief Classification of Header/Footer, watermark type
         */
        Category_Header     =   0x00001000, /** Header		*/
        Category_Footer     =   0x00002000, /** Footer		*/
        
        /**
         * @brief Data type of decoration
         */
        Value_Text          =   0x00000001, /** String		*/
        Value_LeftText      =   0x00000002, /** Left string		*/
        Value_CenterText    =   0x00000004, /** Centered string		*/
        Value_RightText     =   0x00000008, /** Character to the right		*/
        Value_Image         =   0x00000010, /** Image		*/
        Value_LeftImage     =   0x00000020, /** Image to the left of		*/
        Value_CenterImage   =   0x00000040, /** Centered image		*/
        Value_RightImage    =   0x00000080, /** Image to the right		*/
        
        /**
         * @brief Document master header/footer
         */
        ManuscriptPageLeftHeaderText    =   Value_LeftText      |   Category_Header |   Type_HeaderFooter   |   Area_ManuscriptPage,  /** String to the left, document master header		*/
        /// <summary>
        /// The left header text above is Value_LeftText 0x2, Category_Header 0x1000,
        /// Type_HeaderFooter 0x10000 and Area_ManuscriptPage 0x1000000, giving 0x01011002; this
        /// center variant is 0x01011004.
        /// </summary>
        ManuscriptPageCenterHeaderText  =   Value_CenterText    |   Category_Header |   Type_HeaderFooter   |   Area_ManuscriptPage,  /** Character center, document master header		*/
        ManuscriptPageRightHeaderText   =   Value_RightText     |   Category_Header |   Type_HeaderFooter   |   Area_ManuscriptPage,  /** Character to the right, document master header		*/
        ManuscriptPageLeftHeaderImage   =   Value_LeftImage     |   Category_Header |   Type_HeaderFooter   |   Area_ManuscriptPage,  /** Left image, document master header		*/
        ManuscriptPageCenterHeaderImage =   Value_CenterImage   |   Category_Header |   Type_HeaderFooter   |   Area_ManuscriptPage,  /** Image center, document master header		*/
        ManuscriptPageRightHeaderImage  =   Value_RightImage    |   Category_Header |   Type_HeaderFooter   |   Area_ManuscriptPage,  /** Right image, document master header		*/

        ManuscriptPageLeftFooterText    =   Value_LeftText      |   Category_Footer |   Type_HeaderFooter   |   Area_ManuscriptPage,  /** String to the left, document master footer		*/
        ManuscriptPageCenterFooterText  =   Value_CenterText    |   Category_Footer |   Type_HeaderFooter   |   Area_ManuscriptPage,  /** Character center, document master footer		*/
        ManuscriptPageRightFooterText   =   Value_RightText     |   Category_Footer |   Type_HeaderFooter   |   Area_ManuscriptPage,  /** Character to the right, document master footer		*/
        ManuscriptPageLeftFooterImage   =   Value_LeftImage     |   Category_Footer |   Type_HeaderFooter   |   Area_ManuscriptPage,  /** Left image, document master footer		*/
        ManuscriptPageCenterFooterImage =   Value_CenterImage   |   Category_Footer |   Type_HeaderFooter   |   Area_ManuscriptPage,  /** Image center, document master footer		*/
        ManuscriptPageRightFooterImage  =   Value_RightImage    |   Category_Footer |   Type_HeaderFooter   |   Area_ManuscriptPage,  /** Right image, document master footer		*/
        
        /**
         * @brief The top page header/footer
         */
        LayoutedPageLeftHeaderText      =   Value_LeftText      |   Category_Header |   Type_HeaderFooter   |   Area_LayoutedPage,    /** String to the left, the top header page		*/
        /// <summary>
        /// Layouted members differ from the manuscript ones only in the area bit, for example
        /// 0x02011004 here against 0x01011004.
        /// </summary>
        LayoutedPageCenterHeaderText    =   Value_CenterText    |   Category_Header |   Type_HeaderFooter   |   Area_LayoutedPage,    /** Character center, the top page header		*/
        LayoutedPageRightHeaderText     =   Value_RightText     |   Category_Header |   Type_HeaderFooter   |   Area_LayoutedPage,    /** Character to the right, the top header page		*/
        LayoutedPageLeftHeaderImage     =   Value_LeftImage     |   Category_Header |   Type_HeaderFooter   |   Area_LayoutedPage,    /** Left image, the top header page		*/
        LayoutedPageCenterHeaderImage   =   Value_CenterImage   |   Category_Header |   Type_HeaderFooter   |   Area_LayoutedPage,    /** Image center, the top header page		*/
        LayoutedPageRightHeaderImage    =   Value_RightImage    |   Category_Header |   Type_HeaderFooter   |   Area_LayoutedPage,    /** Right image, the top header page		*/

        LayoutedPageLeftFooterText      =   Value_LeftText      |   Category_Footer |   Type_HeaderFooter   |   Area_LayoutedPage,    /** String to the left, the top page footer		*/
        LayoutedPageCenterFooterText    =   Value_CenterText    |   Category_Footer |   Type_HeaderFooter   |   Area_LayoutedPage,    /** Character center, the top page footer		*/
        LayoutedPageRightFooterText     =   Value_RightText     |   Category_Footer |   Type_HeaderFooter   |   Area_LayoutedPage,    /** Character to the right, the top page footer		*/
        LayoutedPageLeftFooterImage     =   Value_LeftImage     |   Category_Footer |   Type_HeaderFooter   |   Area_LayoutedPage,    /** Left image, the top page footer		*/
        LayoutedPageCenterFooterImage   =   Value_CenterImage   |   Category_Footer |   Type_HeaderFooter   |   Area_LayoutedPage,    /** Image center, the top page footer		*/
        LayoutedPageRightFooterImage    =   Value_RightImage    |   Category_Footer |   Type_HeaderFooter   |   Area_LayoutedPage,    /** Right image, the top page footer		*/
        
        /// <summary>
        /// Stamps and tab text carry no category bit, so masking with Category_Header or
        /// Category_Footer never selects them. Stamp text is 0x02020001.
        /// </summary>
        LayoutedPageStampText           =   Value_Text          |   Type_Stamp        |   Area_LayoutedPage,    /** String, Stamp		*/
        LayoutedPageStampImage          =   Value_Image         |   Type_Stamp        |   Area_LayoutedPage,    /** Image, Stamp		*/

        TabText                         =   Value_Text          |   Type_TabLabel     |   Area_LayoutedPage,    /** String of the label		*/
        
        /// <summary>
        /// Borderline, 0x02080000, has no value bit, so it matches neither Distinguish mask.
        /// </summary>
        Borderline                      =   Type_Borderline     |   Area_LayoutedPage,    /** Border		*/
        
        /**
         * @brief Observed decorations constant
         */
        Distinguish_Text                =   Value_LeftText      |   Value_CenterText     |   Value_RightText   |   Value_Text,   /** String discernment		*/
        /// <summary>
        /// Distinguish_Text is 0x0F and Distinguish_Image is 0xF0. Test a kind by ANDing it with
        /// one mask and checking for nonzero; no named kind sets bits in both.
        /// </summary>
        Distinguish_Image               =   Value_LeftImage     |   Value_CenterImage    |   Value_RightImage  |   Value_Image,  /** Discrimination of Image		*/
    }

    /**
     * @brief		For the predetermined number of pages of printing
     **/
    [Flags]
    internal enum  DtCountNumberFlag
    {
        /// <summary>
        /// None is 0, so HasFlag(None) is true for any value; compare with == to test for it.
        /// </summary>
        None = 0,			/** Not statistics		*/
        Counted = 1,		/** Group of what totalizing		*/
        NonCountedOfOutStartPageNumber = 2,		/** Scope of the setting, if less than the start number of pages, it is not the object		*/
        NonCountedOfOutStartChapterNumber = 4,		/** Scope of the setting, if less than the starting Chapter is not an object		*/
        NonCountedOfPage = 8,		/** Page setting, not the currently pointing to Pags is an object		*/
        NonChapterPageCountedOfPage = 16,		/** Page setting, page currently pointing up to a chapter different types of page is an object		*/
    };

    /** 
     * @brief		Production target
     **/
    internal enum  DtCreationTarget
    {
        /// <summary>
        /// Normal is 0, the value an unset field holds.
        /// </summary>
        Normal = 0,		/** No		*/
        ForOutput,			/** Document has been completed before output is a		*/
    };
    
    /** 
     * @brief		Flag for the imposition of pages and document relations
     **/
    [Flags]
    internal enum  DtImpositionFlag
    {
        None = 0,		/** /		*/

        /// <summary>
        /// Centering is 0 within its mask, so read the group as (flags &amp; HorizontalMask) ==
        /// HorizontalCentering rather than with HasFlag. For example, HorizontalRightFit |
        /// VerticalTopFit | ZoomInside is 0x0112.
        /// </summary>
        HorizontalMask = 0x000F,		/** Horizontal Mask		*/
        HorizontalCentering = 0x0000,		/** Horizontal center		*/
        HorizontalLeftFit = 0x0001,		/** Fit to the left		*/
        HorizontalRightFit = 0x0002,		/** Align right		*/
        HorizontalCustom = 0x0004,		/** The custom		*/

        /// <summary>
        /// VerticalCentering and ZoomNothing are likewise 0 within their masks and must be read the
        /// same way.
        /// </summary>
        VerticalMask = 0x00F0,		/** Vertical Mask		*/
        VerticalCentering = 0x0000,		/** Vertical center		*/
        VerticalTopFit = 0x0010,		/** Vertical and the upper alignment		*/
        VerticalBottomFit = 0x0020,		/** The vertical and the lower alignment		*/
        VerticalCustom = 0x0040,		/** The custom		*/
        
        ZoomMask = 0x0F00,		/** The Zoom scale masks		*/
        ZoomNothing = 0x0000,		/** Zoom does not		*/
        ZoomInside = 0x0100,		/** Fit to inside the page scale		*/
    }
    
    /**
     * @brief		Apply method text to the page
     **/
    [Flags]
    internal enum  DtApplyTextFlag
    {
        /// <summary>
        /// The bits combine, so NonApplayFirstPage | NonApplayLastPage is 0x0009.
        /// </summary>
        None = 0,		/** No		*/
        NonApplayFirstPage = 0x0001,		/** Not on the cover		*/
        NonApplayFirstPageInChapter = 0x0002,		/** Chapter of not apply to the first page		*/
        NonApplayPage = 0x0004,		/** It does not meet the setting range 		*/
        NonApplayLastPage = 0x0008,		/** Non-applicable on the final page		*/
    }

    /** 
     * @brief		Reasons for re-creating the data
     **/
    [Flags]
    public enum  DtReasonReCreate
    {
        /// <summary>
        /// Both reasons together give 0x0003.
        /// </summary>
        None = 0,		/** None		*/
        HeaderFooterSetting = 0x0001,		/** Settings control doc between header/footer		*/
        ExceptionBookletColorSetting = 0x0002,		/** Booklet set 連想 exception color printing settings		*/
    }
	
    /** 
     * @brief		Settings for color preference
     **/
    public enum DtColorSetteingsPriority
    {
        /// <summary>
        /// Not a flags type; the values 0 to 2 are single choices.
        /// </summary>
        Document  = 0x0000,		/** At entry of the document		*/
        Chapter   = 0x0001,		/** Into chapter		*/
        Page      = 0x0002,		/** In page		*/
    }

    
    /** 
     * @brief		State of progress in the work order management
     **/
    public interface  IDtAsynchronousController
    {
        /** 
         * @brief						Determine the processing of the task
         * @return			bool		true:Now working false:During a work stoppage
         */
        bool    IsWorking();

        /** 
         * @brief					Set the user data to be notified
         * @param [ in ]	data	User data
         * @return			void		No
         */
        void    UpdateCallbackUserData( object i_userData );

        /** 
         * @brief			Stop both containing job generates processing immediately abortion Stop the work
         * @return	void		No
         */
        void    DoTerminate();

        /** 
         * @brief					Yet added to the task queue and issue
         * @param [ in ]	data	Task information
         * @return			void		No
         */
        void    PushJob( CDtAsynchronousJobData   i_job );

        /** 
         * @brief			Stop including job of the calculation process immediately. Leave the set prepress of having to the prepress
         * @return	void		No
         */
        void    DoAbort();

        /** 
         * @brief			Release
         * @return	void		No
         */
        void    Dispose();
    }
}
