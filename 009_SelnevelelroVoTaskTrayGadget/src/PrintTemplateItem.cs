using System.Windows.Media;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// Holds one print template entry. All properties are freely settable and start at defaults, 0
    /// or null.
    /// </summary>
    public class PrintTemplateItem
    {
        public PrintTemplateItem()
        {
        }

        /// <summary>
        /// Template id 
        /// </summary>
        public int ID
        {
            get;
            set;
        }

        /// <summary>
        /// Manuscript name
        /// </summary>
        public string TemplateText
        {
            get;
            set;
        }

        /// <summary>
        /// Manuscript thumbnail image
        /// </summary>
        public ImageSource TemplateImage
        {
            get;
            set;
        }

    }
}
