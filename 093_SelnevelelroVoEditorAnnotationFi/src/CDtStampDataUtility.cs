/*
 * Sorts stamps by type for text layout. IsTextStamp tells whether a stamp type carries text. The
 * other two methods decide orientation from a CDtStampData: a TextStamp follows its
 * TextOrientation, a DateSealStamp always counts as horizontal and a NameSealStamp always counts
 * as vertical.
 */
using System;

namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// Stamp information utility
    /// </summary>
    public static class CDtStampDataUtility
    {
        /// <summary>
        /// Is the text stamp ?
        /// </summary>
        /// <param name="i_type">Stamp Type</param>
        /// <returns>true : it's text stamp type</returns>
        public static bool IsTextStamp(StampTypes i_type)
        {
            bool isText;

            // TextStamp, DateSealStamp and NameSealStamp give true; DateStamp, ImageStamp and any
            // other value give false.
            switch (i_type)
            {
                case StampTypes.TextStamp:
                case StampTypes.DateSealStamp:
                case StampTypes.NameSealStamp: 
                   isText = true;
                   break;
                case StampTypes.DateStamp:
                case StampTypes.ImageStamp: 
                default: 
                    isText = false;
                    break;
            }

            return isText;
        }

        /// <summary>
        /// Is the Horizontal text stamp ?
        /// </summary>
        /// <param name="i_stampData">Stamp data</param>
        /// <returns>true : Horizontal text stamp</returns>
        public static bool IsHorizontalTextStamp(CDtStampData i_stampData)
        {
            bool isHorizontalText = false;

            // The method throws before it reads the type, so a null stamp is an error rather than
            // a false result.
            if (null == i_stampData)
            {
                throw new ArgumentNullException("i_stampData");
            }


            // A TextStamp with any other orientation, a NameSealStamp and every type not listed
            // give false.
            switch (i_stampData.StampType)
            {
                case StampTypes.TextStamp:
                    if (DtTextOrientation.Horizontal == i_stampData.TextOrientation)
                    {
                        isHorizontalText = true;
                    }
                    break;
                case StampTypes.DateSealStamp:
                    isHorizontalText = true;
                    break;
                default:
                    isHorizontalText = false;
                    break;
            }

            return isHorizontalText;
        }

        /// <summary>
        /// Is the Vertical text stamp ?
        /// </summary>
        /// <param name="i_stampData">Stamp data</param>
        /// <returns>true : Vertical text stamp</returns>
        public static bool IsVerticalTextStamp(CDtStampData i_stampData)
        {
            bool isVerticalText = false;

            if (null == i_stampData)
            {
                throw new ArgumentNullException("i_stampData");
            }


            // A TextStamp with any other orientation, a DateSealStamp and every type not listed
            // give false.
            switch (i_stampData.StampType)
            {
                case StampTypes.TextStamp:
                    if (DtTextOrientation.Vertical == i_stampData.TextOrientation)
                    {
                        isVerticalText= true;
                    }
                    break;
                case StampTypes.NameSealStamp:
                    isVerticalText = true;
                    break;
                default:
                    isVerticalText = false;
                    break;
            }

            return isVerticalText;
        }
    }
}
