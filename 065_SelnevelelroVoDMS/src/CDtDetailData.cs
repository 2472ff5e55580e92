namespace Selnevel.elroVo.DMS {
    #region using

    using System.Globalization;
    #endregion

    /// <summary>
    /// The class that defines detailed information of library components.
    /// </summary>
    public class CDtDetailData {
        #region member

        /// <summary>
        /// Delete folder size.
        /// </summary>
		private const int DEFAULT_DELETE_SIZE = 100;
		
        /// <summary>
        /// The value indicating whether the Cache is valid.
        /// </summary>
        private bool m_isThumbCacheValid;
	
	    /// <summary>
		/// The time interval for pooling.
		/// </summary>
        private int m_poolingInterval;
	
        /// <summary>
		/// The number of the delete folder.
        /// </summary>
        private int m_recyclerDeleteSize;
		
        /// <summary>
		/// The value of recyclebin used.
        /// </summary>
        private int m_recycleBinUsed;
        #endregion

        #region Constructor (2 Overload)
        /// <summary>
        /// Initializes a new instance of the CDtDetailData class.
        /// </summary>
        public CDtDetailData() {
            // The defaults are: thumbnail cache on, interval 10, delete size 100 and recycle bin
            // value 1. Both constructors must keep the last two values in step.
            this.m_isThumbCacheValid = true;
            this.m_poolingInterval = 10;
			this.m_recyclerDeleteSize = DEFAULT_DELETE_SIZE;
		    this.m_recycleBinUsed = 1;
        }
        
        /// <summary>
        /// Initializes a new instance of the CDtDetailData class with the given additional information.
        /// </summary>
        /// <param name="i_isThumbCache">Represent a value indicating whether the using thumbnail cache.</param>
        /// <param name="i_interval">The time interval for pooling.</param>
        public CDtDetailData(bool i_isThumbCache, int i_interval) {
            // There is no range check on the interval. Zero or a negative value is stored as
            // given, and the setter below behaves the same.
            this.m_isThumbCacheValid = i_isThumbCache;
            this.m_poolingInterval = i_interval;
			this.m_recyclerDeleteSize = CDtDetailData.DEFAULT_DELETE_SIZE;
			this.m_recycleBinUsed = 1;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Property: IsThumbCacheValid
        /// Gets or sets a value indicating whether the using thumbnail cache.
        /// </summary>
        public bool IsThumbCacheValid {
            get {
                return this.m_isThumbCacheValid;
            }
            
            set {
                this.m_isThumbCacheValid = value;
            }
        }
        
        /// <summary>
        /// Property: PoolingInterval
        /// Gets or sets the time interval for pooling.
        /// </summary>
        public int PoolingInterval {
            get {
                return this.m_poolingInterval;
            }

            set {
                this.m_poolingInterval = value;
            }
        }
		
        /// <summary>
        /// Property: RecyclerDeleteSize
		/// Gets or sets the count which is defined nubmer of folders been placed in the recycle bin.
        /// </summary>
        public int RecyclerDeleteSize {
            get {
                return this.m_recyclerDeleteSize;
            }

            // This setter stores any int, so the default of 100 is the only value this class
            // itself guarantees.
            set {
                this.m_recyclerDeleteSize = value;
            }
        }
		
        /// <summary>
        /// Property: RecycleBinUsed
		/// Gets or sets the value of recyclebin used.
        /// </summary>
        public int RecycleBinUsed {
            get {
                return this.m_recycleBinUsed;
            }
            
			set {
                this.m_recycleBinUsed = value;
            }
        }
        #endregion

        #region Methods

        #region Override 'ToString'
        /// <summary>
        /// Convert this DetailData's information to a string.
        /// </summary>
        /// <returns>A string that represents the current Object.</returns>
        public override string ToString() {
            // A default instance prints IsThumbCacheValid=[True], PoolingInterval=[10],
            // RecyclerDeleteSize=[100], RecycleBinUsed=[1], always in this fixed order.
            return string.Format(CultureInfo.InvariantCulture, "IsThumbCacheValid=[{0}], PoolingInterval=[{1}], RecyclerDeleteSize=[{2}], RecycleBinUsed=[{3}]", this.IsThumbCacheValid, this.PoolingInterval, this.RecyclerDeleteSize, this.RecycleBinUsed);
        }
        #endregion Override 'ToString'
        #endregion
    }
}
