using System;
using System.IO;
using System.Windows.Forms;

namespace Telbetra.Framework.ApplicationServices
{
  /// <summary>
  /// Provides version- and customer-dependent complete version and last installed hotfix.
  /// </summary>
  public class ProductVersion
  {
    #region Constants

    private const String s_FileName = "productversion.ini";

    #endregion

    #region Public Operations

    /// <summary>
    /// Get product (in productversion.ini file finall) complete version.
    /// </summary>
    /// <returns>Compete version in corresponding type of <see cref="Version"/>.</returns>
    public static Version GetComplete()
    {
      return Version.Parse(Telbetra.Framework.IO.InitializationFile.ReadString(Path.Combine(Paths.GetDirectory(ApplicationDirectory.Resource), s_FileName), "Productversion", "complete"));
    }

    /// <summary>
    /// Returns -1 when the file or key is missing. The file is read from the resource directory.
    /// </summary>
    public static Int32 GetHotfixStatus()
    {
      // Read the file where resides the last installed product hotfix.


      String file = Paths.GetDirectory(ApplicationDirectory.Resource);
      file = Path.Combine(file, s_FileName);

      return Interop.Win32.Kernel32.GetPrivateProfileInt("Productversion", "LastFixesInstalled", -1, file);
    }

    /// <summary>
    /// Get product version number, including last installed hotifix.
    /// </summary>
    /// <returns>Returns version number with last installed hotfix.</returns>
    public static String GetWithHotfixNo()
    {
      // Initializes the return value.
      String result = String.Empty; 

      try
      {
        // Get Application productversion from Assembly info without patches.
        result = Application.ProductVersion;

        // Read the file where resides the last installed product hotfix.
        String file = Paths.GetDirectory(ApplicationDirectory.Startup);
        // This replaces the Paths result, so the file is read from res\productversion.ini under
        // the base directory.
        file = String.Concat(AppDomain.CurrentDomain.BaseDirectory, @"res\productversion.ini");

        Int32 patchStatus = Telbetra.Framework.Interop.Win32.Kernel32.GetPrivateProfileInt("Productversion", "LastFixesInstalled", -1, file);
        if (patchStatus > 0)
        {
          result += "-";
          result += patchStatus.ToString();
        }
      }
      catch
      {
      }

      // Returns result.
      return result;
    }

    #endregion
  }
}
