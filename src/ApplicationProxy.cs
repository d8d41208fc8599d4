using System;
using System.Threading;
using System.Windows;
using System.Globalization;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Windows.Forms;

using SWF = System.Windows.Forms;
using WIN32 = Telbetra.Framework.Interop.Win32;

using Telbetra.Framework.Diagnostics;
using Telbetra.Framework.ApplicationServices.Resources;
using Telbetra.Framework.ApplicationServices.Windows;
using Telbetra.Framework.ApplicationServices.Configuration;
using Telbetra.Framework.ApplicationServices.Globalization;

namespace Telbetra.Framework.ApplicationServices
{
  /// <summary>
  /// Provides application context for environments without defined application start-up method.
  /// Implements singleton pattern.
  /// </summary>
  public class ApplicationProxy : Disposable
  {
    #region Public Events

    /// <summary>
    /// Occurs when the application is started.
    /// </summary>
    public event EventHandler<EventArgs>  Startup;

    /// <summary>
    /// Occurs when the application is exited.
    /// </summary>
    public event EventHandler<EventArgs>  Exit;

    #endregion

    #region Private Members

    private Boolean m_IsStandalone               = false;
    private IDataSettings m_DataSettings         = null;                  
    private ModuleKey m_ModuleKey                = ModuleKey.Empty;
    private ModuleName m_ModuleName              = ModuleName.Empty;
    private String m_ModuleDescription           = String.Empty;
    private ApplicationProxyType m_ApplicationProxyType = ApplicationProxyType.Wpf;

    /// <summary>
    /// Provides access to the singleton instance.
    /// </summary>
    private static ApplicationProxy s_Current    = null;                  
    
    #endregion

    #region Static Public Accessors

    /// <summary>
    /// Gets the singleton instance.
    /// </summary>
    public static ApplicationProxy Current
    {
      get
      {
        return s_Current; 
      }
      private set
      {
        s_Current = value;
      }
    }
    
    #endregion

    #region Constructor and Destructor

    /// <summary>
    /// Initializes an application.
    /// </summary>
    /// <param name="moduleKey">The key (product-group) of the application.</param>
    /// <exception cref="ArgumentNullException"><paramref name="moduleKey"/> is <c>null</c>.</exception>
    public ApplicationProxy(String moduleKey)
      : this(ApplicationProxyType.Wpf, moduleKey, false)
    {
    }

    /// <summary>
    /// Initializes an application.
    /// </summary>
    /// <param name="moduleKey">The key (product-group) of the application.</param>
    /// <param name="isStandalone">Indicator, whether current application is a standalone application.</param>
    /// <exception cref="ArgumentNullException"><paramref name="moduleKey"/> is <c>null</c>.</exception>
    public ApplicationProxy(String moduleKey, Boolean isStandalone)
      : this(ApplicationProxyType.Wpf, moduleKey, isStandalone)
    {
    }

    /// <summary>
    /// Initializes an application.
    /// </summary>
    /// <param name="applicationProxyType">Provides an instance of type Forms or WPF <see cref="ApplicationProxyType"/> to act useful.</param>
    /// <param name="moduleKey">The key (product-group) of the application.</param>
    /// <exception cref="ArgumentNullException"><paramref name="moduleKey"/> is <c>null</c>.</exception>
    public ApplicationProxy(ApplicationProxyType applicationProxyType, String moduleKey)
      : this(applicationProxyType, moduleKey, false)
    {
    }

    /// <summary>
    /// Initializes an application.
    /// </summary>
    /// <param name="applicationProxyType">Provides an instance of type Forms or WPF <see cref="ApplicationProxyType"/> to act useful.</param>
    /// <param name="moduleKey">The key (product-group) of the application.</param>
    /// <param name="isStandalone">Indicator, whether current application is a standalone application.</param>
    /// <exception cref="ArgumentNullException"><paramref name="moduleKey"/> is <c>null</c>.</exception>
    public ApplicationProxy(ApplicationProxyType applicationProxyType, String moduleKey, Boolean isStandalone)
    {
      // The singleton is claimed before any framework hook is attached, so a second construction
      // fails here without registering handlers twice. Disposing the instance clears Current and
      // allows a new one.
      if (Current != null)
      {
        throw new InvalidOperationException("More than one instance of an application isn't allowed.");
      }

      // Cache current instance in singleton.
      Current = this;

      // Init application with selected proxy.
      this.ApplicationProxyType = applicationProxyType; 
      // Only the Wpf and Forms members are handled. Any other value attaches no framework
      // handlers, though the domain-wide handler below is still added.
      switch(applicationProxyType)
      {
        case ApplicationProxyType.Wpf:

          this.InitializeWpf();

          break;

        case ApplicationProxyType.Forms:

          // Initialize instance of forms application in current app domain.
          SWF.Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

          // Handle exceptions of forms application and notify user.
          SWF.Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(OnThreadException);

          // Call Exit-Event of current instance. 
          SWF.Application.ApplicationExit += new EventHandler(OnApplicationExit);

          // Activate the winxp visual theme (list view etc.).
          SWF.Application.EnableVisualStyles();
          // WinForms allows this call only before the first window is created. The proxy therefore
          // has to be constructed before any form is shown.
          SWF.Application.SetCompatibleTextRenderingDefault(false);
          break;

      }

      // Always handle exceptions of current application domain and notify user.
      AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);

      // Set properties for current application.
      this.ModuleKey         = new ModuleKey(moduleKey);
      // Falls back to the process main module when there is no entry assembly, as in some hosted
      // or unmanaged starts. See ModuleName.GetEntryModule.
      this.ModuleName        = ModuleName.GetEntryModule();
      this.ModuleDescription = this.ModuleName.ToString();
      this.IsStandalone      = isStandalone;

      // Load basic application context data like resources, right-to-left and current culture settings.
      this.Initialize();

      // Initialize the performance class.
      this.InitPerformanceStatistics();
    }
    
    #endregion

    #region Private Methods

    /// <summary>
    /// Attaches the WPF application. Kept apart so that a runtime without WPF can run the other proxy types.
    /// </summary>
    private void InitializeWpf()
    {
      // Initialize instance of WPF application in current app domain.
      if (System.Windows.Application.Current == null)
      {
        // The constructed WPF Application registers itself as Application.Current, so the
        // instance needs no local reference. An existing Application is reused rather than
        // replaced.
        new System.Windows.Application();
      }

      // Handle exceptions of WPF application and notify user.
      System.Windows.Application.Current.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(OnDispatcherUnhandledException);

      // Call Exit-Event of current instance. 
      System.Windows.Application.Current.Exit += new ExitEventHandler(OnExit);
    }

    /// <summary>
    /// Detaches the proxy from the WPF application.
    /// </summary>
    private void DetachWpf()
    {
      System.Windows.Application.Current.DispatcherUnhandledException -= new DispatcherUnhandledExceptionEventHandler(OnDispatcherUnhandledException);
      System.Windows.Application.Current.Exit -= new ExitEventHandler(OnExit);
    }

    /// <summary>
    /// Runs the WPF message loop.
    /// </summary>
    private void RunWpf()
    {
      System.Windows.Application.Current.Run();
    }

    /// <summary>
    /// Shuts the WPF application down.
    /// </summary>
    private void ShutdownWpf()
    {
      System.Windows.Application.Current.Shutdown();
    }

    /// <summary>
    /// Shows the exception in the WPF message box.
    /// </summary>
    private void ShowWpfMessage(Exception exception)
    {
      // Use WPF MessageBox() as fallback
      System.Windows.MessageBox.Show(exception.ToString(), this.ModuleDescription);
    }

    /// <summary>
    /// Statistics are switched on only when the Settings/StatisticsActive key in Statistics.ini
    /// next to the executable is exactly 1. A missing file or key yields 0.
    /// </summary>
    private void InitPerformanceStatistics()
    {
      Int32 activeFlag;
      String initFile;


      // Read initial file name.
      initFile = AppDomain.CurrentDomain.BaseDirectory;
      // BaseDirectory ends with a directory separator, so plain concatenation gives a valid path,
      // for example "C:\App\" + "Statistics.ini".
      initFile += @"Statistics.ini";

      // Read active flag.
      activeFlag = WIN32.Kernel32.GetPrivateProfileInt("Settings", "StatisticsActive", 0, initFile);

      // Initialize the performance class.
      if (activeFlag == 1)
      {
        PerformanceStatistics.Init(this.ModuleName.ToString());
      }
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Indicates whether the application is standalone.
    /// </summary>
    public Boolean IsStandalone 
    {
      get { return this.m_IsStandalone; }
      private set { this.m_IsStandalone = value; }
    }

    /// <summary>
    /// Provides access to the key (product-group) of the application.
    /// </summary>
    /// <exception cref="ArgumentNullException"><paramref name="value"/> is <c>null</c>.</exception>
    public ModuleKey ModuleKey
    {
      get { return m_ModuleKey; }
      private set 
      {
        if (value == null)
        {
          throw new ArgumentNullException("value");
        }
        m_ModuleKey = value; 
      }
    }

    /// <summary>
    /// Provides access to the name of the application.
    /// </summary>
    /// <exception cref="ArgumentNullException"><paramref name="value"/> is <c>null</c>.</exception>
    public ModuleName ModuleName
    {
      get { return m_ModuleName; }
      private set 
      {
        if (value == null)
        {
          throw new ArgumentNullException("value");
        }
        m_ModuleName = value; 
      }
    }

    /// <summary>
    /// Provides access to the description of the application.
    /// </summary>
    /// <exception cref="ArgumentNullException"><paramref name="value"/> is <c>null</c>.</exception>
    public String ModuleDescription
    {
      get { return m_ModuleDescription; }
      set 
      {
        if (value == null)
        {
          throw new ArgumentNullException("value");
        }
        m_ModuleDescription = value; 
      }
    }
    
    /// <summary>
    /// Provides access to the data settings of the application.
    /// </summary>
    /// <exception cref="ArgumentNullException"><paramref name="value"/> is <c>null</c>.</exception>
    public IDataSettings DataSettings
    {
      get { return m_DataSettings; }
      private set 
      {
        if (value == null)
        {
          throw new ArgumentNullException("value");
        }
        m_DataSettings = value;
      }
    }

    /// <summary>
    /// Indicates which application type (WPF, Forms) is initialized.
    /// </summary>
    public ApplicationProxyType ApplicationProxyType
    {
      get { return this.m_ApplicationProxyType; }
      private set { this.m_ApplicationProxyType = value; }
    }

    #endregion

    #region Initialization

    /// <summary>
    /// Initializes application context data.
    /// </summary>
    private void Initialize()
    {
      // Order matters here. The resource manager needs ModuleKey, and the culture steps need
      // DataSettings and StartInfo, so this runs after the properties are set in the constructor.
      StartInfo startInfo;


      //Init default resource manager.
      ResourceManager.Default = new ResourceManager(this.ModuleKey);

      // Read data settings.
      this.DataSettings = DataConfiguration.GetSettings();

      // Read start info object.
      startInfo = SingletonBase<StartInfo, Lazy<StartInfo>>.Instance;

      // User-interface culture defines language, which is displayed in dialog elements.
      System.Threading.Thread.CurrentThread.CurrentUICulture = SpecialCulture.GetSpecialCulture(startInfo.Language);

      // Culture defines all other text attributes like decimals, dates and times.
      System.Threading.Thread.CurrentThread.CurrentCulture   = SpecialCulture.GetSpecialCulture(this.DataSettings.Culture);
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Proccesses Forms application exit.
    /// </summary>
    private void OnApplicationExit(Object sender, EventArgs e)
    {
      // Remove performance class.
      PerformanceStatistics.Finish();

      if (this.Exit != null)
      {
        this.Exit(this, e);
      }
    }

    /// <summary>
    /// Proccesses WPF application exit.
    /// </summary>
    private void OnExit(Object sender, ExitEventArgs e)
    {
      // Remove performance class.
      PerformanceStatistics.Finish();

      if (this.Exit != null)
      {
        this.Exit(this, e);
      }
    }

    /// <summary>
    /// Processes unhandled dispatcher exceptions (WPF).
    /// </summary>
    private void OnDispatcherUnhandledException(Object sender, DispatcherUnhandledExceptionEventArgs e)
    {
      // Marking the exception handled keeps the WPF dispatcher running, so the application
      // continues after the dialog closes.
      e.Handled = true; // otherwise the buildin MessageBox comes up

      this.HandleException(e.Exception);
    }

    /// <summary>
    /// Processes unhandled application exceptions.
    /// </summary>
    private void OnUnhandledException(Object sender, UnhandledExceptionEventArgs e)
    {
      // This handler cannot prevent termination. With a non-exception object the cast throws, and
      // it always runs alongside the UI-specific handlers.
      this.HandleException((Exception)e.ExceptionObject);
    }

    /// <summary>
    /// Processes unhandled thread exceptions (Forms).
    /// </summary>
    private void OnThreadException(Object sender, ThreadExceptionEventArgs e)
    {
      this.HandleException(e.Exception);
    }
    
    #endregion

    #region User Pathways

    /// <summary>
    /// Processes uncaught exceptions and displays them in a message.
    /// </summary>
    /// <param name="exception">The exception to handle.</param>
    public virtual void HandleException(Exception exception)
    {
      // At least log exception
      if (exception != null)
      {
        // A null exception is skipped, so nothing is shown.
        var exceptions = new List<String>();
        exceptions.Add(exception.ToString());

        // If the detail dialog itself fails, the plain WPF message box shows the full text
        // instead. Exceptions from the fallback are not caught.
        try
        {
          DetailMessageBox.Show(this.ModuleDescription, exception.Message, exceptions.ToArray(), System.Windows.Forms.MessageBoxIcon.Hand);
        }
        catch
        {
          this.ShowWpfMessage(exception);
        }
      }
    }

    #endregion

    #region Operations

    /// <summary>
    /// Startup is raised before the message loop begins and before any window exists. Run blocks
    /// until the loop ends.
    /// </summary>
    public void Run()
    {
      // Raise an event to indicate that the application has started.
      if (this.Startup != null)
      {
        this.Startup(this, EventArgs.Empty);
      }

      // With any proxy type other than Wpf or Forms, Startup is raised but no loop runs and Run
      // returns at once.
      switch (this.ApplicationProxyType)
      {
        case ApplicationProxyType.Wpf:

            this.RunWpf();
          
          break;

        case ApplicationProxyType.Forms:

            SWF.Application.Run();
          
          break;
      }
    }
    
    /// <summary>
    /// Specifies the <see cref="Form"/> which should be used as the main application window.
    /// </summary>
    /// <remarks>The main form defines application lifetime.</remarks>
    public void Run(Form mainForm)
    {
      //Check on correct startup type.
      if (this.ApplicationProxyType != ApplicationProxyType.Forms)
      {
        throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "A windows form cannot be run by this application type '{0}'.", this.ApplicationProxyType.ToString()));
      }

      SWF.Application.Run(mainForm);
    }
    
    /// <summary>
    /// Specifies the <see cref="Window"/> which should be used as the main application window.
    /// </summary>
    /// <remarks>The main window defines application lifetime.</remarks>
    public void Run(Window window)
    {
      //Check on correct startup type.
      if (this.ApplicationProxyType != ApplicationProxyType.Wpf)
      {
        throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "A WPF window cannot be run by this application type '{0}'.", this.ApplicationProxyType.ToString()));
      }

      System.Windows.Application.Current.Run(window);
    }
    
    /// <summary>
    /// Stops the message loop running on the current thread, and handle explicit shutdowns for every possible application proxy.
    /// </summary>
    public void Shutdown()
    {
      // Each known type returns directly. The explicit exit processing at the end runs only for
      // other proxy types, because the frameworks raise their own exit events.
      switch (this.ApplicationProxyType)
      {
        case ApplicationProxyType.Wpf:
          this.ShutdownWpf();
          return;

        case ApplicationProxyType.Forms:
          SWF.Application.Exit();
          return;
      }

      // Process explicit shutdown.
      this.OnApplicationExit(this, EventArgs.Empty);
    }

    #endregion

    #region Dispose / Finalize

    /// <summary>
    /// Releases all resources that are managed by this class.
    /// </summary>
    protected override void OnDispose(Boolean disposing)
    {
      // Detach the handlers and dereference the single instance of this class, so a later
      // instance handles errors alone. A second instance, refused in its constructor and
      // finalized later, attached nothing and leaves the single instance alone.
      if (Current == this)
      {
        SWF.Application.ThreadException -= new System.Threading.ThreadExceptionEventHandler(OnThreadException);
        SWF.Application.ApplicationExit -= new EventHandler(OnApplicationExit);
        AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler(OnUnhandledException);
        if (this.ApplicationProxyType == ApplicationProxyType.Wpf)
        {
          this.DetachWpf();
        }

        Current = null;
      }
    }
    
    #endregion
  }
}
