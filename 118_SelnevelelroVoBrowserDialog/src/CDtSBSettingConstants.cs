namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// This file is a collection file that defines constants.
    /// </summary>
    public static class CDtSBSettingConstants
    {
        /// <summary>Start Page image name</summary>
        public static readonly string START_PAGE_IMAGE_NAME = "send_image_01.png";
        /// <summary>Destination Page image name</summary>
        public static readonly string SET_DESTINATION_FOLDER_PAGE_IMAGE_NAME = "send_image_02.png";
        /// <summary>Device Page image name</summary>
        public static readonly string SET_DEVICE_PAGE_IMAGE_NAME = "send_image_03.png";
        /// <summary>Device Information Page image name</summary>
        public static readonly string SET_DEVICE_INFORMATION_PAGE_IMAGE_NAME = "send_image_04.png";
        /// <summary>Source Folder Page Select image name</summary>
        public static readonly string SET_SOURCE_FOLDER_PAGE_SELECT_IMAGE_NAME = "send_image_05a.png";
        /// <summary>Source Folder Page Input image name</summary>
        public static readonly string SET_SOURCE_FOLDER_PAGE_INPUT_IMAGE_NAME = "send_image_05b.png";
        /// <summary>End Page image name</summary>
        public static readonly string END_PAGE_IMAGE_NAME = "send_image_06.png"; 
    }
}
