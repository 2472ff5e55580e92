using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Selnevel.iW.Common.Exception;


namespace Selnevel.elroVo.Binder
{
  /// <summary>
  /// Document model old version exception class
  /// </summary>
  [Serializable]
  [System.CLSCompliant(false)]
  public class CDtLowerVersionException : CIwException
  {

    #region Properties

    /// <summary>
    /// Is this exception partially? (True if it is an error occurring at partial writing, false if it is an entire)
    /// </summary>
    public bool IsComplement
    {
      // Defaults to false in every constructor, so only code that sets it marks the error as
      // raised during a partial write.
      get;
      set;
    }

    /// <summary>
    /// Document source
    /// </summary>
    public DtVersionExceptionSource ExceptionSource
    {
      get;
      set;
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    public CDtLowerVersionException()
      : base("", "BNL", 4)
    {
      // All constructors pass the same second and third base arguments, so each form of this
      // exception carries the same identifiers.
      this.IsComplement = false;
    }


    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="i_message">Exception message</param>
    public CDtLowerVersionException(string i_message)
      : base(i_message, "BNL", 4)
    {
      this.IsComplement = false;
    }


    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="i_messgae">Exception message</param>
    /// <param name="i_innerException">Inner exception</param>
    public CDtLowerVersionException(string i_messgae, Exception i_innerException)
      : base(i_messgae, i_innerException, "BNL", 4)
    {
      this.IsComplement = false;
    }




    #endregion

    #region Override methods

    /// <summary>
    /// Override method that returns string
    /// </summary>
    /// <returns>String of variables</returns>
    public override string ToString()
    {
      return string.Format(CultureInfo.CurrentCulture, "Base : {0} IsComplement : {1}", base.ToString(), this.IsComplement);
    }



    /// <summary>
    /// Method that saves exception information
    /// </summary>
    /// <param name="info">Serialization info</param>
    /// <param name="context">Streaming context</param>
    [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // A null info throws ArgumentNullException instead of reaching the base call.
      if (info != null)
      {
        base.GetObjectData(info, context);
        // IsComplement and Source are added under those names after the base data.
        info.AddValue("IsComplement", this.IsComplement);
        info.AddValue("Source", this.Source);
      }
      else
      {
        throw new ArgumentNullException("info");
      }
    }

    #endregion

  }
}
