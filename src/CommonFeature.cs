using System;
using System.Text;

using WIN32 = Telbetra.Framework.Interop.Win32;

namespace Telbetra.Framework.ApplicationServices
{
  /// <summary>
  /// Provides version- and customer-dependent common feature handling.
  /// </summary>
  public class CommonFeature
  {
    #region Constants

    private const Int32 BufferSize = 16384;

    #endregion

    #region Public Operations

    /// <summary>
    /// Returns if the given common feature is active and available for the given version.
    /// </summary>
    /// <param name="majorPart">The major part of the version number of the common feature.</param>
    /// <param name="minorPart">The minor part of the version number of the common feature.</param>
    /// <param name="build">The build number of the common feature.</param>
    /// <param name="alwaysActiveInDebug">An indicator if the common feature should always be activated in debug mode.</param>
    /// <param name="commonFeatureName">The name of the common feature.</param>
    /// <returns>True if the common feature is active, otherwise false.</returns>
    public static Boolean IsAvailableForVersion(Int32 majorPart, Int32 minorPart, Int32 build, Boolean alwaysActiveInDebug, String commonFeatureName)
    {
      // current product version
      VersionInfo version;
      VersionInfo commonFeatureVersion;

      Boolean returnValue = false;


      // Any failure, such as a malformed version string in System.ini, results in the feature
      // being reported inactive.
      try
      {
#if DEBUG
        // A debug build always activates a feature that asks for it.
        if (alwaysActiveInDebug)
        {
          return true;
        }
#endif
        // fixed current product version
        version = VersionInfo.Parse("7.15.5.56");
        // The revision is fixed at 0, so only major, minor and build take part in the comparison.
        // For example, a feature at 7.15.5 is active under version 7.15.5.56.
        commonFeatureVersion = new VersionInfo(majorPart, minorPart, build, 0);

        // if actual version is greater or equal activate common feature
        if (version >= commonFeatureVersion)
        {
          return true;
        }

        //  #26125 read file name from EXE or DLL directory
        String iniPath = Paths.GetDirectory(ApplicationDirectory.Startup);
        // The path from Paths.GetDirectory is overwritten, so System.ini is always read from the
        // AppDomain base directory.
        iniPath = AppDomain.CurrentDomain.BaseDirectory + @"System.ini";

        StringBuilder valueBuffer = new StringBuilder(CommonFeature.BufferSize);

        // search version for which the common features should be activated
        // #17096 read version for which common features should be activated
        WIN32.Kernel32.GetPrivateProfileString("CommonFeatures", "ActivateAllCommonFeaturesForVersion",
                                               "", valueBuffer, valueBuffer.Capacity, iniPath);

        if (!String.IsNullOrEmpty(valueBuffer.ToString()))
        {
          // if actual version is equal to set version activate common feature
          Boolean fourDigitsRequired = true;
          if (VersionInfo.Parse(valueBuffer.ToString(), fourDigitsRequired) >= commonFeatureVersion)
          {
            returnValue = true;
          }
        }

        // if actual version is not equal to set version active to find if common feature is selected for this version and activated
        if (returnValue == false)
        {
          valueBuffer.Clear();

          // #17096 read activation status of  common fatures not only #26125 READ ALL at once
          WIN32.Kernel32.GetPrivateProfileString("CommonFeatures", commonFeatureName,
                                                 "0", valueBuffer,
                                                 valueBuffer.Capacity, iniPath);

          // Only the exact text "1" enables a single feature. The default "0" applies when the key
          // is missing.
          if (valueBuffer.ToString() == "1")
          {
            returnValue = true;
          }
        }

        // reset buffers
        valueBuffer.Clear();

        return returnValue;
      }
      catch(Exception)
      {
        return false;
      }
    }

    #endregion
  }
}
