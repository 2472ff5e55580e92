using System;
using System.Reflection;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// Local HF info class.
    /// </summary>
    public class CDtHFInfo
    {
        #region Fields

        /// <summary>
        /// The declaring type string
        /// </summary>
        private static readonly string s_declaringTypeString = MethodBase.GetCurrentMethod().DeclaringType.Name;

        /// <summary>
        /// The reduced area
        /// </summary>
        private CDtArea reducedArea;

        /// <summary>
        /// The image count
        /// </summary>
        private int imageCount;

        /// <summary>
        /// The text object count
        /// </summary>
        private int textObjectCount;

        /// <summary>
        /// The other object count
        /// </summary>
        private int otherObjectCount;

        /// <summary>
        /// The total object area
        /// </summary>
        private double totalObjArea;
        #endregion

        #region Properties
        /// <summary>
        /// Reduced area
        /// </summary>
        public CDtArea ReducedArea
        {
            get { return this.reducedArea; }
            set { this.reducedArea = value; }
        }
        /// <summary>
        /// Image amount
        /// </summary>
        public int ImageCount
        {
            get { return this.imageCount; }
            set { this.imageCount = value; }
        }
        /// <summary>
        /// Text amount
        /// </summary>
        public int TextObjectCount
        {
            get { return this.textObjectCount; }
            set { this.textObjectCount = value; }
        }
        /// <summary>
        /// Other object amount
        /// </summary>
        public int OtherObjectCount
        {
            get { return this.otherObjectCount; }
            set { this.otherObjectCount = value; }
        }

        /// <summary>
        /// Total area of elements
        /// </summary>
        public double TotalObjArea
        {
            get { return this.totalObjArea; }
            set { this.totalObjArea = value; }
        }

        #endregion Properties

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtHFInfo"/> class.
        /// </summary>
        public CDtHFInfo()
        {
            // A default instance has a zero area, zero counts and TotalObjArea 0, so IsNullOrEmpty
            // counts it as empty.
            CDtArea areaInfo = new CDtArea();

            reducedArea = areaInfo;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtHFInfo"/> class.
        /// </summary>
        /// <param name="imageCount">Image amount.</param>
        /// <param name="textObjectCount">Text amount.</param>
        /// <param name="otherObjectCount">Other object amount.</param>
        /// <param name="hfArea">Reduced area</param>
        /// <param name="totalObjArea">Total object area</param>
        public CDtHFInfo(
            int imageCount,
            int textObjectCount,
            int otherObjectCount,
            Rect hfArea,
            double totalObjArea)
        {
            this.imageCount = imageCount;
            this.textObjectCount = textObjectCount;
            this.otherObjectCount = otherObjectCount;
            this.totalObjArea = totalObjArea;
            // Only the edges of hfArea are kept; counts and total area are stored without range
            // checks.
            CDtArea areaInfo = new CDtArea();
            areaInfo.Top = hfArea.Top;
            areaInfo.Left = hfArea.Left;
            areaInfo.Right = hfArea.Right;
            areaInfo.Bottom = hfArea.Bottom;

            reducedArea = areaInfo;
        }

        #endregion Constructor

        #region Public Methods
        /// <summary>
        /// Compare 2 CDtHFInfo Object
        /// and Returns info if they are Equal 
        /// </summary>
        /// <param name="obj1">HF info 1.</param>
        /// <param name="obj2">HF info 2.</param>
        /// <returns>
        /// Returns bool on the process being performed.
        /// If Success Returns True otherwise False
        /// </returns>
        /// <exception cref="System.Exception"> unknown error</exception>
        public static bool Equals(CDtHFInfo obj1, CDtHFInfo obj2)
        {
            // Stays null if an exception is thrown, so the end log then shows no return value.
            bool? retVal = default(bool?);
            try
            {
                // Every call logs through the shared CDtDefines logger, including the nested
                // IsNullOrEmpty calls made from here.
                CDtDefines.LOGGER.LogFunctionStart(
                    s_declaringTypeString + "." + MethodBase.GetCurrentMethod().Name,
                     "Argument1 = {0} : Argument2 = {1}",
                     new object[] { obj1, obj2 });

                bool isEqual = false;
                // Two infos that are each null or zero-area are equal whatever their counts; one
                // empty and one non-empty are unequal.
                if ((IsNullOrEmpty(obj1)) && (IsNullOrEmpty(obj2)))
                {
                    isEqual = true;
                }
                else if ((!IsNullOrEmpty(obj1)) && (!IsNullOrEmpty(obj2)))
                {
                    // ReducedArea is not compared, and TotalObjArea uses exact double equality, so
                    // 10.0 and 10.0000001 differ.
                    if (obj1.ImageCount == obj2.ImageCount &&
                        obj1.TextObjectCount == obj2.TextObjectCount &&
                        obj1.OtherObjectCount == obj2.OtherObjectCount &&
                        obj1.TotalObjArea == obj2.TotalObjArea)
                    {
                        isEqual = true;
                    }
                }

                retVal = isEqual;
                return isEqual;
            }
            catch (Exception exceptionObj)
            {
                CDtDefines.LOGGER.LogErrorException(exceptionObj);
                throw;
            }
            finally
            {
                // Runs on both the return and the exception path.
                CDtDefines.LOGGER.LogFunctionEnd(s_declaringTypeString + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", retVal);
            }
        }

        /// <summary>
        /// 
        /// Returns info if Hf Object is NULL or empty
        /// </summary>
        /// <param name="obj">
        ///	Hf object
        /// </param>
        /// <returns>
        /// Returns bool on the process being performed.
        /// If Success Returns True otherwise False
        /// </returns>
        /// <exception cref="System.Exception"> unknown error</exception>
        public static bool IsNullOrEmpty(CDtHFInfo obj)
        {
            bool? retVal = default(bool?);
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    s_declaringTypeString + "." + MethodBase.GetCurrentMethod().Name,
                     "Argument1 = {0}",
                     new object[] { obj });

                bool isNullOREmpty = false;
                
                // Emptiness depends on the total area only: an info with three text objects but
                // TotalObjArea 0 is empty, and one with no objects but a non-zero area is not.
                isNullOREmpty = (obj == null);
                
                if (!isNullOREmpty)
                {
                    // Calculating if total zero area of objects.
                    isNullOREmpty = (obj.TotalObjArea == 0);
                }

                retVal = isNullOREmpty;
                return isNullOREmpty;
            }
            catch (Exception exceptionObj)
            {
                CDtDefines.LOGGER.LogErrorException(exceptionObj);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(s_declaringTypeString + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", retVal);
            }
        }

        #endregion
    }
}
