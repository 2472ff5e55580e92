/*
 * Holds four unsigned version numbers, a major and minor version plus the lowest major and minor
 * version it accepts, and decides whether a given version reaches that lowest one. Both
 * constructors set every field to 0 except the major version, which the second constructor takes
 * from its argument. A new instance therefore accepts any version until CompatibleMajorVersion and
 * CompatibleMinorVersion are assigned. Entry to and exit from the constructors and the check are
 * written through CDtDefines.LOGGER.
 */
using System;
using System.Globalization;
using System.Reflection;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder
{
  /// <summary>
  /// Dt DLL version value class
  /// </summary>
  [Serializable]
  internal class CDtExtensionInfo
  {


    #region Properties

    /// <summary>
    /// Major version of DLL
    /// </summary>
    public uint MajorVersion
    {
      get;
      set;
    }


    /// <summary>
    /// Minor version of DLL
    /// </summary>
    public uint MinorVersion
    {
      get;
      set;
    }
    

    /// <summary>
    /// Major version of back computability
    /// </summary>
    public uint CompatibleMajorVersion
    {
      get;
      set;
    }


    /// <summary>
    /// Minor version of back computability
    /// </summary>
    public uint CompatibleMinorVersion
    {
      get;
      set;
    }


    #endregion

    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    public CDtExtensionInfo()
    {
      // Only OutOfMemoryException is logged before being rethrown; the finally block logs the exit
      // on every path, including that one.
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(string.Format(CultureInfo.CurrentCulture, "{0}.{1}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name), null);

        MajorVersion = 0;
        MinorVersion = 0;
        CompatibleMajorVersion = 0;
        CompatibleMinorVersion = 0;
      }
      catch (OutOfMemoryException e)
      {
        CDtDefines.LOGGER.LogErrorException(e);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(string.Format(CultureInfo.CurrentCulture, "{0}.{1}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name), null);
      }
    }


    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="i_majorVersion">Major version of DLL</param>
    public CDtExtensionInfo(uint i_majorVersion)
    {
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(string.Format(CultureInfo.CurrentCulture, "{0}.{1}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name), "Argument1 = {0}", i_majorVersion);

        // Only the major version comes from the argument; the compatibility limits stay 0, so
        // IsCompatibleVersion returns true for any input until they are assigned.
        MajorVersion = i_majorVersion;
        MinorVersion = 0;
        CompatibleMajorVersion = 0;
        CompatibleMinorVersion = 0;
      }
      catch (OutOfMemoryException e)
      {
        CDtDefines.LOGGER.LogErrorException(e);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(string.Format(CultureInfo.CurrentCulture, "{0}.{1}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name), null);
      }
    }


    #endregion

    #region Public method

    /// <summary>
    /// Check version
    /// </summary>
    /// <param name="i_majorVersion">Checking Major version</param>
    /// <param name="i_minorVersion">Checking Minor version</param>
    /// <returns>The check result of i_majorVersion, i_minorVersion and compatible version</returns>
    public bool IsCompatibleVersion(uint i_majorVersion, uint i_minorVersion)
    {
      var returnValue = false;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(string.Format(CultureInfo.CurrentCulture, "{0}.{1}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name), "Argument1 = {0} : Argument2 = {1}", i_majorVersion, i_minorVersion);

        // Compares (major, minor) pairs in order: the major numbers decide unless they are equal,
        // and then the minor numbers decide. With a limit of 2.5, an input of 1.9 or 2.4 gives
        // false and an input of 2.5, 2.6 or 3.0 gives true, so an equal version counts as
        // compatible.
        if (((this.CompatibleMajorVersion > i_majorVersion) || ((this.CompatibleMajorVersion == i_majorVersion) && ((this.CompatibleMinorVersion > i_minorVersion)))))
        {
          returnValue = false;
        }
        else
        {
          returnValue = true;
        }
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(string.Format(CultureInfo.CurrentCulture, "{0}.{1}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name), "Return = {0}", returnValue);
      }

      return returnValue;
    }


    #endregion


    #region Override method

    /// <summary>
    /// Override method that returns string
    /// </summary>
    /// <returns>version information string</returns>
    public override string ToString()
    {
      // Formats with the current culture, and the text ends with a space after the last value.
      return string.Format(CultureInfo.CurrentCulture, "MajorVersion: {0} MinorVersion: {1} CompatibleMajorVersion: {2} CompatibleMinorVersion: {3} ", this.MajorVersion, this.MinorVersion, this.CompatibleMajorVersion, this.CompatibleMinorVersion);
    }


    #endregion
  }
}
