/*
 * Holds a read-only set of extra placement settings (an effect, an angle, a position kind and two
 * direction values) that abstract subclasses inherit. The values are set once in a constructor and
 * exposed only through getters, so an instance does not change afterward. The parameterless
 * constructor fills neutral defaults. The other constructor takes raw short fields, turns the
 * effect and position codes into enums through CDtIwdPageObjectConverter, and copies the three
 * numeric values as they are.
 */
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter.Internal;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter
{
    /// <summary>
    /// Extra Information Class(Derived by Structure)
    /// </summary>
    public abstract class CDtPMExtraBase
    {
        #region Private Member

        /// <summary>
        /// Holds DtPMExtraEffect.None when the instance is built by the parameterless constructor;
        /// otherwise it holds whatever the converter maps the raw code to.
        /// </summary>
        private DtPMExtraEffect _effect;
        private int _angle;
        private DtPMExtraPosition _positionType;
        /// <summary>
        /// Stored as a plain number taken straight from the structure, with no unit conversion
        /// applied in this class.
        /// </summary>
        private int _xHiMetricDirection;
        private int _yHiMetricDirection;

        #endregion


        #region Public Method

        /// <summary>
        /// Pseudo Tightning Effect
        /// </summary>
        public DtPMExtraEffect Effect
        {
            get
            {
                return this._effect;
            }
        }

        /// <summary>
        /// Angle
        /// </summary>
        public int Angle
        {
            get
            {
                return this._angle;
            }
        }

        /// <summary>
        /// Position
        /// </summary>
        public DtPMExtraPosition PositionType
        {
            get
            {
                return this._positionType;
            }
        }

        /// <summary>
        /// X Coordinate
        /// </summary>
        public int XHiMetricDirection
        {
            get
            {
                return this._xHiMetricDirection;
            }
        }

        /// <summary>
        /// Y Coordinate
        /// </summary>
        public int YHiMetricDirection
        {
            get
            {
                return this._yHiMetricDirection;
            }
        }

        #endregion


        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        protected internal CDtPMExtraBase()
        {
            // Gives neutral defaults: both enum fields are None and all numbers are zero. Because
            // this constructor is protected internal, subclasses or code in the same assembly can
            // reach it.
            this._effect = DtPMExtraEffect.None;
            this._angle = 0;
            this._positionType = DtPMExtraPosition.None;
            this._xHiMetricDirection = 0;
            this._yHiMetricDirection = 0;
        }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmExtraEffect">Pseudo Tightning Effect</param>
        /// <param name="i_pmAngle">Angle</param>
        /// <param name="i_pmPositionType">Position</param>
        /// <param name="i_pmXHiMetricDirection">X Coordinate</param>
        /// <param name="i_pmYHiMetricDirection">Y Coordinate</param>
        protected internal CDtPMExtraBase(short i_pmExtraEffect,
                                                short i_pmAngle,
                                                short i_pmPositionType,
                                                short i_pmXHiMetricDirection,
                                                short i_pmYHiMetricDirection)
        {
            // Only the effect and position codes go through the converter; what comes back for a
            // code outside its known set is decided there.
            this._effect = CDtIwdPageObjectConverter.ToDtPMExtraEffect(i_pmExtraEffect);
            // The short angle and the two direction values below widen to int with no scaling, so
            // an angle of -90 is stored as -90.
            this._angle = i_pmAngle;
            this._positionType = CDtIwdPageObjectConverter.ToDtPMExtraPosition(i_pmPositionType);
            this._xHiMetricDirection = i_pmXHiMetricDirection;
            this._yHiMetricDirection = i_pmYHiMetricDirection;
        }

        #endregion
    }
}
