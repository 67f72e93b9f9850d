/*
 * Runs the WPF application's lifecycle, from startup through window switching to error handling.
 * On startup, library checks, the theme and host initialization run on a background worker behind
 * a progress dialog. When the worker finishes, the UI thread sets the thread culture, registers
 * handlers, and shows either the start form or a main form. The start form and the main form
 * replace each other through their events, and _startForm and _mainForm each hold the current
 * window of that kind. Global exception handlers send failures to doHandleException. A
 * ValidationException becomes a warning box; any other exception is logged and shown in an error
 * form.
 */
namespace Caldedex.Vap.Main
{
    using System;
    using System.Linq;
    using System.Threading;
    using System.Reflection;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Markup;
    using System.Windows.Threading;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Editors;
    using Zeta.EnterpriseLibrary.Logging;
    using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;
    using Caldedex.Vap.Runtime.Base.Windows;
    using Caldedex.Vap.Runtime.BLL.Exceptions;
    using Caldedex.Vap.Main.Properties;
    using Caldedex.Vap.Main.Forms.Helper;
    using Caldedex.Vap.Main.Code.Interfaces;
    using Caldedex.Vap.Runtime.BLL.Helper;
    using Caldedex.Vap.Runtime.Windows.AppHost;
    using Aspose.Words;

    public partial class App : ApplicationBase
    {
        private Forms.MainForm _mainForm;
        private Forms.StartForm _startForm;

        private void applicationStartup(object sender, StartupEventArgs e)
        {
            initialize();
        }

        private void applicationExit(object sender, ExitEventArgs e)
        {
            // Stops the dispatcher's message loop once the application has exited.
            Current.Dispatcher.InvokeShutdown();
        }

        private void unhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            doHandleException((Exception)e.ExceptionObject);
        }

        private void dispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // registerEvents attaches this handler to both the dispatcher and the application
            // event, so one exception can arrive twice; the first call sets Handled, and this
            // check keeps the second call from reporting it again.
            if (!e.Handled)
            {
                doHandleException(e.Exception);
            }

            // Marking the exception handled keeps WPF from ending the process after it has been
            // reported.
            e.Handled = true;
        }

        private string logCentralOnFindConfigurationFilePath(object sender)
        {
            // LogCentral calls this to find its configuration, and it points to the application's
            // own config file.
            return AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
        }

        private void settingsOnCultureChanged(object sender, EventArgs e)
        {
            // Passes false because the FrameworkElement language metadata is overridden once at
            // startup, and WPF throws if OverrideMetadata is called again for the same type.
            setCulture(false);
        }

        private void startFormClosed(object sender, EventArgs e)
        {
            Shutdown();
        }

        private void startFormApplicationSelected(object sender, ApplicationSelectedEventArgs e)
        {
            // closeStartForm detaches startFormClosed before closing the window, so switching to
            // the main form does not trigger Shutdown.
            closeStartForm();
            showMainForm(e.ApplicationVersion);
        }

        private void mainFormApplicationSelected(object sender, ApplicationSelectedEventArgs e)
        {
            // closeMainForm detaches its close handlers first, so closing the old window here does
            // not shut the application down.
            closeMainForm();
            showMainForm(e.ApplicationVersion);
        }

        private void mainFormShowStartCenter(object sender, EventArgs e)
        {
            closeMainForm();
            // Passing true forces the start form even when the user has a default version stored.
            startUp(true);
        }

        private void mainFormCloseWindow(object sender, EventArgs e)
        {
            Shutdown();
        }

        private void initialize()
        {
            BackgroundWorker worker = new BackgroundWorker();
            ProgressDialog pd = new ProgressDialog(
                Caldedex.Vap.Main.Properties.Resources.InitializationTitle,
                Caldedex.Vap.Main.Properties.Resources.InitializationMsg,
                worker
                );

            // DoWork runs off the UI thread; it holds only the checks and initializations that
            // create no windows.
            worker.DoWork += (a, d) =>
            {
                checkDevexpressVersion();
                applyDevexpressTheme();
                initializeAspose();
                initializeHost();
            };

            // Runs on the UI thread that started the worker, so forms can be created here. Culture
            // and event handlers are set before startUp builds the first window, and the update
            // check comes last.
            worker.RunWorkerCompleted += (a, d) =>
            {
                setCulture(true);
                registerEvents();
                pd.CloseDelayedDialog();
                startUp(false);
                checkForUpdates();
            };

            worker.RunWorkerAsync();
            // Called after RunWorkerAsync so the work is already running while the dialog waits;
            // CloseDelayedDialog in the completion handler closes it.
            pd.ShowDialogDelay(800);
        }

        private void initializeHost()
        {
            Runtime.Windows.AppHost.Host.Initialize();
        }

        private void initializeAspose()
        {
            AsposeLicenseHelper.SetLicenses();

            // Dummy initialisieren, damit aspose.words komplett initialisiert wird
            Document doc = new Document();
            doc.UpdatePageLayout();
        }

        private void showMainForm(string version)
        {
            // The selected version is given to the settings before MainForm is constructed.
            Runtime.BLL.Base.AppHost.Host.Current.Settings.InitializeVersion(version);
            _mainForm = new Forms.MainForm();
            _mainForm.CloseWindow += mainFormCloseWindow;
            // Both the form's own CloseWindow event and the window actually closing end the
            // application.
            _mainForm.Closed += mainFormCloseWindow;
            _mainForm.ShowStartCenter += mainFormShowStartCenter;
            _mainForm.ApplicationSelected += mainFormApplicationSelected;
            _mainForm.Show();
            _mainForm.Activate();
        }

        private void closeMainForm()
        {
            _mainForm.CloseWindow -= mainFormCloseWindow;
            _mainForm.Closed -= mainFormCloseWindow;
            _mainForm.ShowStartCenter -= mainFormShowStartCenter;
            _mainForm.Close();
            _mainForm.Dispose();
            _mainForm = null;
        }

        private void showStartForm()
        {
            _startForm = new Forms.StartForm();
            // Topmost is switched on only around Show and Activate, which brings the start form to
            // the front without keeping it above other windows.
            _startForm.Topmost = true;
            _startForm.Closed += startFormClosed;
            _startForm.ApplicationSelected += startFormApplicationSelected;
            _startForm.Show();
            _startForm.Activate();
            _startForm.Topmost = false;
        }

        private void closeStartForm()
        {
            _startForm.Closed -= startFormClosed;
            _startForm.ApplicationSelected -= startFormApplicationSelected;
            _startForm.Close();
            _startForm.Dispose();
            _startForm = null;
        }

        private void checkDevexpressVersion()
        {
            string dxVersion = Assembly.GetAssembly(typeof(SpinEdit)).GetName().Version.ToString();
            // An exact string comparison, so any other assembly version, higher or lower, throws.
            if (dxVersion != "11.1.4.0")
            {
                throw new Exception(String.Format(
                    @"DevExpress assembly should be 11.1.4.0, but is {0}. 
                        VAP will not work properly with DevExpress versions greater than 11.1.4.0.", dxVersion));
            }
        }

        private void startUp(bool overrideUserDefault)
        {
            // Shows the start form when no default version is stored or the caller forces it;
            // otherwise it opens the main form directly with the stored version.
            if (Runtime.BLL.Base.AppHost.Host.Current.Settings.UserStartDefault == null || overrideUserDefault)
            {
                showStartForm();
            }
            else
            {
                showMainForm(Runtime.BLL.Base.AppHost.Host.Current.Settings.UserStartDefault);
            }
        }

        private void registerEvents()
        {
            LogCentral.FindConfigurationFilePath += logCentralOnFindConfigurationFilePath;
            Runtime.BLL.Base.AppHost.Host.Current.Settings.CultureChanged += settingsOnCultureChanged;
            // In the development environment the global exception handlers are not attached, so
            // exceptions keep their default behavior.
            if (ApplicationHelper.IsDevelopmentEnvironment)
            {
                return;
            }

            AppDomain.CurrentDomain.UnhandledException += unhandledException;
            Current.Dispatcher.UnhandledException += dispatcherUnhandledException;
            Current.DispatcherUnhandledException += dispatcherUnhandledException;
        }

        private static void applyDevexpressTheme()
        {
            ThemeManager.ApplicationThemeName = "Office2007Silver";
        }

        private static void doHandleException(Exception e)
        {
            if (e is ValidationException)
            {
                // Uses the currently active window as owner, or no owner if none is active.
                MessageBox.Show(
                    Current.Windows.OfType<Window>().FirstOrDefault(window => window.IsActive),
                    e.Message,
                    "BRINEBEX Caldedex VAP",
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning,
                    MessageBoxResult.OK
                    );
                return;
            }

            LogCentral.Current.LogError(e);

            // If the user closes the error form with a true result, the application shuts down; a
            // false or missing result lets it keep running.
            using (ErrorForm errorForm = new ErrorForm(Current.MainWindow, e))
            {
                errorForm.ShowDialog();
                if (errorForm.DialogResult.HasValue)
                {
                    if (errorForm.DialogResult.Value)
                    {
                        Current.Shutdown();
                    }
                }
            }
        }

        private void checkForUpdates()
        {
            // Nothing handles completion, so the update check runs in the background without
            // affecting startup.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += doCheckForUpdates;
            worker.RunWorkerAsync();
        }

        private static void doCheckForUpdates(object sender, DoWorkEventArgs e)
        {
            if (Runtime.Windows.AppHost.Host.CheckForUpdatesIsDue)
            {
                Runtime.Windows.AppHost.Host.DoCheckForUpdates(false);
            }
        }

        private static void setCulture(bool setXamlLanguageProperty)
        {
            // The UI culture may be neutral, while CreateSpecificCulture turns a neutral name into
            // a specific culture (for example "de" into "de-DE") so that number and date
            // formatting have full data.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Runtime.BLL.Base.AppHost.Host.Current.Settings.UserLanguage);
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(Runtime.BLL.Base.AppHost.Host.Current.Settings.UserLanguage);

            if (setXamlLanguageProperty)
            {
                FrameworkElement.LanguageProperty.OverrideMetadata(
                    typeof(FrameworkElement),
                    new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
            }

            // An empty group separator removes thousands grouping, so 1234567.5 formatted with
            // "N1" under de-DE gives "1234567,5" instead of "1.234.567,5".
            Thread.CurrentThread.CurrentUICulture.NumberFormat.NumberGroupSeparator = "";
            Thread.CurrentThread.CurrentCulture.NumberFormat.NumberGroupSeparator = "";
        }
    }
}
