using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Binder
{
  /// <summary>
  /// Oversize paper size exception class
  /// </summary>
  [Serializable]
  [System.CLSCompliant(false)]
  public class CDtOverMaxPageSizeException : CIwException
  {
    #region Properties

    /// <summary>
    /// Excluded page
    /// </summary>
    public ReadOnlyCollection<int> ExcludedPages
    {
      // Stays null unless the message-and-pages constructor is used; it is set only there.
      get;
      private set;
    }

    #endregion


    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    public CDtOverMaxPageSizeException()
      : base("", "BNL", 5)
    {
    }


    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="i_message">Exception message</param>
    public CDtOverMaxPageSizeException(string i_message)
      : base(i_message, "BNL", 5)
    {
    }


    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="i_message">Exception message</param>
    /// <param name="i_excludedPages">Excluded pages</param>
    public CDtOverMaxPageSizeException(string i_message, ReadOnlyCollection<int> i_excludedPages)
      : base(i_message, "BNL", 5)
    {
      // The collection is stored as given, not copied, and may be null.
      this.ExcludedPages = i_excludedPages;
    }


    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="i_messgae">Exception message</param>
    /// <param name="i_innerException">Inner exception</param>
    public CDtOverMaxPageSizeException(string i_messgae, Exception i_innerException)
      : base(i_messgae, i_innerException, "BNL", 5)
    {
    }

    #endregion
    
    #region Override methods

    /// <summary>
    /// Method that saves exception information
    /// </summary>
    /// <param name="info">Serialization info</param>
    /// <param name="context">Streaming context</param>
    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // ExcludedPages is stored under its own name after the base data and may be null.
      base.GetObjectData(info, context);
      info.AddValue("ExcludedPages", this.ExcludedPages);
    }


    /// <summary>
    /// Override method that returns string
    /// </summary>
    /// <returns>String of variables</returns>
    public override string ToString()
    {
      // The collection is formatted through its own ToString.
      return string.Format(CultureInfo.CurrentCulture, "Base : {0} ExcludedPages : {1}", base.ToString(), this.ExcludedPages);
    }


    #endregion
  }
}
