using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Telbetra.Framework.ApplicationServices
{
  /// <summary>
  /// Represents the name of a module.
  /// </summary>
  [Serializable]
  public sealed class ModuleName : ICloneable, IFormattable
  {
    #region Static Fields

    /// <summary>
    /// Represents an empty <see cref="ModuleName"/>.
    /// </summary>
    public static readonly ModuleName Empty = new ModuleName();

    #endregion

    #region Static Operations

    /// <summary>
    /// Determines whether a specified <see cref="ModuleName"/> is <c>null</c> or empty.
    /// </summary>
    /// <param name="value">The <see cref="ModuleName"/> to test.</param>
    /// <returns>
    /// <c>true</c> if the <paramref name="value"/> parameter is <c>null</c> or empty, or if value consists exclusively of white-space characters; otherwise, <c>false</c>.
    /// </returns>
    public static Boolean IsNullOrEmpty(ModuleName value)
    {
      Boolean isNullOrEmpty = true;


      if (value != null)
      {
        // An empty name still counts as non-empty when any flag is set. Only Empty, which has no
        // name and no flags, counts as empty.
        if (!String.IsNullOrEmpty(value.Name) || (value.Flags != ModuleNameFlags.None))
        {
          isNullOrEmpty = false;
        }
      }

      return isNullOrEmpty;
    }


    #endregion

    #region Constants

    /// <summary>
    /// Represents the 32-bit CPU architecture designator.
    /// </summary>
    private const String CurrentCpuArchitecture = "32";

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes an instance of the <see cref="ModuleName"/> class.
    /// </summary>
    private ModuleName()
    {
      this.Flags = ModuleNameFlags.None;
    }

    /// <summary>
    /// Initializes an instance of the <see cref="ModuleName"/> class.
    /// </summary>
    /// <param name="name">The name of the <see cref="ModuleName"/>.</param>
    public ModuleName(String name)
    {
      // Unlike Parse, the public constructors re-scan the text for the architecture, attachment
      // and extension suffixes and strip them from the name.
      this.Name  = ExtractName(name);
      this.Flags = ExtractFlags(name);
    }

    /// <summary>
    /// Initializes an instance of the <see cref="ModuleName"/> class.
    /// </summary>
    /// <param name="name">The name of the <see cref="ModuleName"/>.</param>
    /// <param name="flags">The bitwise combination of <see cref="ModuleNameFlags"/> members.</param>
    public ModuleName(String name, ModuleNameFlags flags)
      : this(name, flags, true)
    {
    }

    /// <summary>
    /// Initializes an instance of the <see cref="ModuleName"/> class.
    /// </summary>
    /// <param name="name">The name of the <see cref="ModuleName"/>.</param>
    /// <param name="flags">The bitwise combination of <see cref="ModuleNameFlags"/> members.</param>
    /// <param name="extract">If <c>true</c> content of <paramref name="name"/> will be scanned for name and indicators. As a result we will compare indicators with <paramref name="flags"/>. On difference <paramref name="flags"/> always prevails.</param>
    private ModuleName(String name, ModuleNameFlags flags, Boolean extract)
    {
      if (extract)
      {
        this.Name  = ExtractName(name);
        this.Flags = ExtractFlags(name);
        // Explicit flags are OR-ed in, so they can add indicators but never clear ones found in
        // the text.
        this.Flags |= flags;
      }
      else
      {
        this.Name  = name;
        this.Flags = flags;
      }
    }

    /// <summary>
    /// Initializes an instance of the <see cref="ModuleName"/> class.
    /// </summary>
    /// <param name="other">An instance of type <see cref="ModuleName"/> which reference is copied.</param>
    /// <exception cref="ArgumentNullException"><paramref name="other"/> is <c>null</c>.</exception>
    public ModuleName(ModuleName other)
    {
      if (other == null)
      {
        throw new ArgumentNullException("other");
      }
      //Copy name and indicator flags. The name is taken as it stands, so Empty can be copied too.
      this.m_Name = other.Name;
      this.Flags = other.Flags;
    }

    #endregion

    #region Properties / Indexers

    /// <summary>
    /// Gets the name of the <see cref="ModuleName"/>.
    /// </summary>
    /// <exception cref="ArgumentNullException"><paramref name="value"/> is <c>null</c>.</exception>
    public String Name
    {
      get { return this.m_Name; }
      private set 
      {
        if (value == null)
        {
          throw new ArgumentNullException("value");
        }
        // A name always has at least one character once set. Empty and its copies are the only
        // instances without a name.
        if (String.IsNullOrEmpty(value))
        {
          throw new ArgumentException("Module name must not be empty.");
        }
        this.m_Name = value;
      }
    }

    /// <summary>
    /// Gets flags that indicates additional information about our module.
    /// </summary>
    public ModuleNameFlags Flags
    {
      get { return this.m_Flags; }
      private set { this.m_Flags = value; }
    }

    /// <summary>
    /// Gets full name of this module including additional information.
    /// </summary>
    public String FullName
    {
      get
      {
        // The extra 8 characters cover the longest suffix: "32" + "UD" + ".dll" is 8.
        StringBuilder result = new StringBuilder(Name.Length + 8);

        result.Append(this.Name);
        result.Append(this.CpuArchitecture);
        result.Append(this.Attachment);
        result.Append(this.Extension);

        return result.ToString();
      }
    }

    /// <summary>
    /// Gets file extension suffix depending on module type.
    /// </summary>
    public String Extension
    {
      get
      {
        String returnValue = ".exe";

        if (IsLibrary)
        {
          returnValue = ".dll";
        }

        return returnValue;
      }
    }

    /// <summary>
    /// Gets CPU architecture suffix depending on corresponding module flag.
    /// </summary>
    public String CpuArchitecture
    {
      get
      {
        String returnValue = String.Empty;

        if (WithCpuArchitecture)
        {
          returnValue = ModuleName.CurrentCpuArchitecture;
        }

        return returnValue;
      }
    }

    /// <summary>
    /// Gets module file name suffix depending on attachment flag.
    /// </summary>
    public String Attachment
    {
      get
      {
        String returnValue = String.Empty;

        if (WithAttachment)
        {
		      //same attachment code for debug and release product
          returnValue = "U";  
        }

        return returnValue;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="ModuleName"/> has a library flag that indicates suffix .DLL.
    /// </summary>
    private Boolean IsLibrary
    {
      get { return ((this.Flags & ModuleNameFlags.Library) != 0); }
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="ModuleName"/> has a attachment flag that indicates suffix UD or U.
    /// </summary>
    private Boolean WithAttachment
    {
      get { return ((this.Flags & ModuleNameFlags.Attachment) != 0); }
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="ModuleName"/> has a cpu architecture flag that indicates suffix 32.
    /// </summary>
    private Boolean WithCpuArchitecture
    {
      get { return ((this.Flags & ModuleNameFlags.CpuArchitecture) != 0); }
    }

    /// <summary>
    /// Returns a release name representation specified by the current <see cref="ModuleName"/>.
    /// </summary>
    public String ReleaseName
    {
      get
      {
        StringBuilder result = new StringBuilder(Name.Length + 8);

        result.Append(this.Name);
        result.Append(this.CpuArchitecture);
        // A release name always uses "U". For example, Name "Core", with CPU and attachment flags,
        // as a library gives "Core32U.dll".
        if (WithAttachment)
        {
          result.Append("U");
        }
        result.Append(this.Extension);

        return result.ToString();
      }
    }

    /// <summary>
    /// Returns a debug name representation specified by the current <see cref="ModuleName"/>.
    /// </summary>
    public String DebugName
    {
      get
      {
        StringBuilder result = new StringBuilder(Name.Length + 8);

        result.Append(this.Name);
        result.Append(this.CpuArchitecture);
        if (WithAttachment)
        {
          // A debug name uses "UD". For example, "Core" with all flags gives "Core32UD.dll".
          result.Append("UD");
        }
        result.Append(this.Extension);

        return result.ToString();
      }
    }

    #endregion

    #region Operators

    /// <summary>
    /// Implicit conversion operator for conversion of <see cref="ModuleName"/> to <see cref="String"/>.
    /// </summary>
    /// <returns>Returns the corresponding <see cref="String"/>.</returns>
    public static implicit operator String(ModuleName value)
    {
      String returnValue = null;

      if (value != null)
      {
        returnValue = value.Name;
      }

      return returnValue;
    }

    #endregion

    #region Public Operations

    /// <summary>
    /// Returns a <see cref="String"/> representing the value of the <see cref="ModuleName"/> instance.
    /// </summary>
    public override String ToString()
    {
      return this.ToString(String.Empty, null);
    }

    /// <summary>
    /// Returns a formatted <see cref="String"/> representing the value of the <see cref="ModuleName"/> instance in user specified format.
    /// </summary>
    /// <param name="format">String containing one the following values: N (Name), C (Name, Cpu architecture), A (Name, Cpu architecture, Attachment), F (in Debug with extension UD + .exe or .dll or in Release with extension U + .exe or .dll).</param>
    public String ToString(String format)
    {
      return this.ToString(format, null);
    }

    /// <summary>
    /// Returns a formatted <see cref="String"/> representing the value of the <see cref="ModuleName"/> instance in user specified format.
    /// </summary>
    /// <param name="format">String containing one the following values: N (Name), C (Name, Cpu architecture), A (Name, Cpu architecture, Attachment), F (in Debug with extension UD + .exe or .dll or in Release with extension U + .exe or .dll).</param>
    /// <param name="formatProvider">Alternative object parameter, is set as null.</param>
    public String ToString(String format, IFormatProvider formatProvider)
    {
      StringBuilder result = new StringBuilder(Name.Length + 8);

      // The format codes are case-sensitive, and null or unknown formats fall back to the bare
      // name. The format provider is ignored.
      if (String.Equals(format,"N"))
      {
        result.Append(this.Name);
      }
      else if (String.Equals(format, "C"))
      {
        result.Append(this.Name);
        result.Append(this.CpuArchitecture);
      }
      else if (String.Equals(format, "A"))
      {
        result.Append(this.Name);
        result.Append(this.CpuArchitecture);
        result.Append(this.Attachment);
      }
      else if(String.Equals(format, "F"))
      {
        result.Append(this.Name);
        result.Append(this.CpuArchitecture);
        result.Append(this.Attachment);
        result.Append(this.Extension);
      }
      else // Format not recognized, returns the name.
      {
        result.Append(this.Name);
      }

      return result.ToString();
    }

    /// <summary>
    /// Returns current entry assembly name. Entry assembly is first one that run the application's Main method.
    /// </summary>
    /// <returns>Returns an instance of <see cref="ModuleName"/>.</returns>
    public static ModuleName GetEntryModule()
    {
      String absoluteName = String.Empty;

      if (Assembly.GetEntryAssembly() == null)
      {
        // Reading MainModule needs access to the current process's module list.
        absoluteName = Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);
      }
      else
      {
        // CodeBase is a file URI. GetFileName takes the part after the last slash, for example
        // "App32U.exe".
        absoluteName = Path.GetFileName(Assembly.GetEntryAssembly().CodeBase);
      }

      // Return file name consists of possibly name, version or content info and extension 
      // notated in Debug/Release or literal form separated by dots to keep the version in deterministic form.
      // The call name with indicators results in inizializing a new ModuleName instance.
      return ModuleName.Parse(absoluteName);
    }

    /// <summary>
    /// Returns executing code assembly including file name, version and content info in one string variable, for example: Core_SystemServices_10_1_U.exe.
    /// </summary>
    public static ModuleName GetExecutingModule()
    {
      String absoluteName = Path.GetFileName(Assembly.GetExecutingAssembly().CodeBase);

      // Return file name consists of possibly name, version or content info and extension 
      // notated in Debug/Release or literal form separated by dots to keep the version in deterministic form.
      // The call name with indicators results in inizializing a new ModuleName instance.
      return ModuleName.Parse(absoluteName);
    }

    /// <summary>
    /// Returns current calling assembly name. Calling assembly is the most recent one that called code.
    /// </summary>
    /// <returns>Returns an instance of <see cref="ModuleName"/>.</returns>
    public static ModuleName GetCallingModule()
    {
      String absoluteName = Path.GetFileName(Assembly.GetCallingAssembly().CodeBase);

      // Return file name consists of possibly name, version or content info and extension, 
      // notated in Debug/Release or literal form separated by dots to keep the version in deterministic form.
      // The call name with indicators results in inizializing a new ModuleName instance.
      return ModuleName.Parse(absoluteName);
    }

    #endregion

    #region Parsing Operations

    /// <summary>
    /// Converts a <see cref="String"/> to its equivalent name <see cref="ModuleName"/> representation.
    /// </summary>
    /// <param name="value">The string to convert.</param>
    /// <returns>A <see cref="ModuleName"/> equivalent to <paramref name="value"/>.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="value"/> is <c>null</c>.</exception>
    /// <exception cref="FormatException"><paramref name="value"/> is not in the correct format.</exception>
    public static ModuleName Parse(String value)
    {
      String name = ExtractName(value);
      ModuleNameFlags flags = ExtractFlags(value);

      // Passing extract as false avoids stripping the suffixes a second time from the
      // already-clean name.
      return new ModuleName(name, flags, false);
    }

    /// <summary>
    /// Tries to convert a <see cref="String"/> to its equivalent name representation <see cref="ModuleName"/>.
    /// </summary>
    /// <param name="value">The string to convert.</param>
    /// <param name="result">When this method returns, contains name representation equivalent to the value contained in <paramref name="value"/> if the conversion succeeded.</param>
    /// <returns>
    /// <c>true</c> if <paramref name="value"/> was converted successfully; otherwise, <c>false</c>. This operation returns false if the <paramref name="value"/>
    /// parameter is <c>null</c>.
    /// </returns>
    public static Boolean TryParse(String value, out ModuleName result)
    {
      result = null;
      Boolean returnValue = false;

      if (!String.IsNullOrEmpty(value))
      {
        StringBuilder pattern = new StringBuilder(60);
        // This pattern is kept identical to the one in ExtractName and ExtractFlags, so a change
        // here must be mirrored there.
        pattern.Append(@"(?i)(?<=[a-zA-Z_0-9\.]+)(");
        pattern.Append(ModuleName.CurrentCpuArchitecture);
        pattern.Append(@")*(?-i:UD|U)*(\.dll|\.exe)*$");

        String indicators = Regex.Match(value, pattern.ToString()).Value;

        String name = Regex.Replace(value, pattern.ToString(), String.Empty);

        ModuleNameFlags moduleNameFlags = ModuleNameFlags.None;
        // The indicator matches ignore case, as in ExtractFlags, so "CORE.DLL" is a library here too.
        if (String.Equals(Regex.Match(indicators, @"(?i)(\.dll|\.exe)$").Value, ".dll", StringComparison.OrdinalIgnoreCase))
        {
          moduleNameFlags = ModuleNameFlags.Library;
        }
        if (!String.IsNullOrEmpty(Regex.Match(indicators, @"^32").Value))
        {
          moduleNameFlags |= ModuleNameFlags.CpuArchitecture;
        }
        if (!String.IsNullOrEmpty(Regex.Match(indicators, @"(?i)(UD|U)").Value))
        {
          moduleNameFlags |= ModuleNameFlags.Attachment;
        }

        if (!String.IsNullOrEmpty(name))
        {
          result = new ModuleName(name, moduleNameFlags, false);
          returnValue = true;
        }
      }

      return returnValue;
    }
    
    #endregion

    #region Private Operations

    private static String ExtractName(String value)
    {
      if (value == null)
      {
        throw new ArgumentNullException("value");
      }

      // Create a regular expression which matches the name contained in "value".
      StringBuilder pattern = new StringBuilder(60);
      // All three groups are optional and anchored at the end. For example, "Core32UD.dll" yields
      // the name "Core", while "Core.exe" yields "Core". Only the attachment suffix is matched in
      // upper case, so "Menu.exe" keeps its "u". The lookbehind requires at least one name
      // character before the suffix.
      pattern.Append(@"(?i)(?<=[a-zA-Z_0-9\.]+)(");
      pattern.Append(ModuleName.CurrentCpuArchitecture);
      pattern.Append(@")*(?-i:UD|U)*(\.dll|\.exe)*$");

      String name = Regex.Replace(value, pattern.ToString(), String.Empty);
      // This throws when the input is empty, or when nothing but suffixes remains after stripping.
      if (String.IsNullOrEmpty(name))
      {
        throw new FormatException(String.Format(CultureInfo.InvariantCulture, "'{0}' is not a valid module name.", value));
      }

      return name;
    }

    private static ModuleNameFlags ExtractFlags(String value)
    {
      if (value == null)
      {
        throw new ArgumentNullException("value");
      }

      // Create a regular expression which matches the indicator contained in "value".
      StringBuilder pattern = new StringBuilder(60);
      pattern.Append(@"(?i)(?<=[a-zA-Z_0-9\.]+)(");
      pattern.Append(ModuleName.CurrentCpuArchitecture);
      pattern.Append(@")*(?-i:UD|U)*(\.dll|\.exe)*$");

      // Call with case insensitive evaluation.
      String indicators = Regex.Match(value, pattern.ToString()).Value;

      ModuleNameFlags moduleNameFlags = ModuleNameFlags.None;
      if (String.Equals(Regex.Match(indicators, @"(?i)(\.dll|\.exe)$").Value, ".dll", StringComparison.OrdinalIgnoreCase))
      {
        moduleNameFlags = ModuleNameFlags.Library;
      }
      // The "32" must come first in the matched suffix. Because the pattern is greedy at the end,
      // a name ending in digits such as "Lib32" is read as "Lib" with the CPU flag.
      if (!String.IsNullOrEmpty(Regex.Match(indicators, @"^32").Value))
      {
        moduleNameFlags |= ModuleNameFlags.CpuArchitecture;
      }
      if (!String.IsNullOrEmpty(Regex.Match(indicators, @"(?i)(UD|U)").Value))
      {
        moduleNameFlags |= ModuleNameFlags.Attachment;
      }

      return moduleNameFlags;
    }
    #endregion

    #region Private Fields

    private ModuleNameFlags m_Flags;
    private String          m_Name  = String.Empty;

    #endregion

    #region ICloneable Members

    /// <summary>
    /// Clones the current instance of <see cref="ModuleName"/>.
    /// </summary>
    public Object Clone()
    {
      return new ModuleName(this);
    }

    #endregion
  }
}
