/*
 * Starts the application, choosing from the command line between four headless service modes and
 * the normal interactive start. Each service mode sets DemoMode, does its work synchronously
 * inside OnStartup and ends through Shutdown with an exit code, so it never reaches the exception
 * handler or the single-instance mutex. The normal path loads the saved config, can override and
 * persist the language from a "--lang:" argument, and initializes localization. It then opens
 * MainWindow only if this process created the named mutex. The helpers render a window's content
 * offscreen to PNG or print a PASS/FAIL report of UI checks.
 */
using FileScanning;
using PathPick.Core;
using PathPick.Localization;
using PathPick.UI;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace PathPick
{
    public partial class App : Application
    {
        /// <summary>
        /// Any later process in the session that creates a mutex with this name gets created ==
        /// false while this process still holds its handle.
        /// </summary>
        private const string MutexName = "WELVIZA.PathPick.SingleInstance";
        /// <summary>
        /// Kept in a static field so the mutex stays referenced, and the instance claim lasts, for
        /// the life of the process.
        /// </summary>
        private static System.Threading.Mutex _mutex;

        /// <summary>
        /// Set only inside OnStartup, and only on the service-mode branches.
        /// </summary>
        internal static bool DemoMode { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // The flags are tested in this order and must match an argument exactly, so only the
            // first matching branch runs; for example "--demo --shot out" runs SelfTest and
            // ignores --shot.
            if (e.Args != null && Array.IndexOf(e.Args, "--demo") >= 0)
            {
                // Внутренний режим: без единственного экземпляра и без журнала.
                DemoMode = true;
                ShutdownMode = ShutdownMode.OnMainWindowClose;
                // The value returned by SelfTest.Run becomes the process exit code.
                int code = SelfTest.Run(e.Args);
                Shutdown(code); // консольный результат автоматической проверки
                return;
            }
            else if (e.Args != null && Array.IndexOf(e.Args, "--uicheck") >= 0)
            {
                DemoMode = true; // без единственного экземпляра и журнала
                ShutdownMode = ShutdownMode.OnMainWindowClose;
                Shutdown(RunUiCheck());
                return;
            }
            else if (e.Args != null && Array.IndexOf(e.Args, "--shot") >= 0)
            {
                DemoMode = true;
                ShutdownMode = ShutdownMode.OnMainWindowClose;
                // The target is the argument right after the flag; if the flag is the last
                // argument nothing is rendered, yet the exit code is still 0.
                int i = Array.IndexOf(e.Args, "--shot");
                if (i + 1 < e.Args.Length) RunShot(e.Args[i + 1]);
                Shutdown(0);
                return;
            }
            else if (e.Args != null && Array.IndexOf(e.Args, "--shotActivate") >= 0)
            {
                DemoMode = true;
                ShutdownMode = ShutdownMode.OnMainWindowClose;
                int i = Array.IndexOf(e.Args, "--shotActivate");
                if (i + 1 < e.Args.Length) RunShotActivate(e.Args[i + 1]);
                Shutdown(0);
                return;
            }

            // Registered only on the interactive path, after every service-mode branch has
            // returned.
            DispatcherUnhandledException += OnUnhandledException;

            var config = ConfigStore.LoadConfig();

            // For "--lang:en" the value "en" is normalized and saved, so the choice also applies
            // to later starts; without the argument the stored language is used.
            var langArg = ArgValue(e.Args, "--lang");
            if (!string.IsNullOrWhiteSpace(langArg))
            {
                config.Language = Lang.Normalize(langArg);
                ConfigStore.SaveConfig(config);
            }
            Lang.Initialize(config.Language);

            // Runs after localization so the "already running" message is translated, and before
            // any window is created.
            if (!ClaimSingleInstance())
            {
                MessageBox.Show(Lang.Get("App_AlreadyRunning"), Lang.Get("App_Name"),
                    MessageBoxButton.OK, MessageBoxImage.Information);
                Shutdown(0);
                return;
            }

            var window = new MainWindow(config);
            MainWindow = window;
            window.Show();
        }

        // ---------- Служебные режимы: скриншоты / визуальный аудит ----------

        private static bool ClaimSingleInstance()
        {
            bool created;
            // initiallyOwned is true, so the process that creates the mutex also owns it; created
            // reports whether this call made it.
            _mutex = new System.Threading.Mutex(true, MutexName, out created);
            return created;
        }

        /// <summary>
        /// Returns the text after the first argument that starts with name + ":"
        /// (case-insensitive), with quotes trimmed from both ends; e.g. name "--lang" and argument
        /// --LANG:"ru" give ru. Returns null when args is null or nothing matches, and an empty
        /// string for a bare "--lang:".
        /// </summary>
        private static string ArgValue(string[] args, string name)
        {
            if (args == null) return null;
            string prefix = name + ":";
            foreach (var a in args)
            {
                if (a != null && a.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                    return a.Substring(prefix.Length).Trim('"');
            }
            return null;
        }

        /// <summary>Снять главное окно (пустое и с демонстрационными строками) в заданный каталог.</summary>
        private static void RunShot(string dir)
        {
            // Errors go to the console instead of being thrown, and the caller exits with 0 either
            // way.
            try
            {
                System.IO.Directory.CreateDirectory(dir);
                var config = ConfigStore.LoadConfig();
                Lang.Initialize(config.Language);
                var win = new MainWindow(config);
                // The same window is rendered twice at a fixed 1366x768, before and after
                // FillDemoRows, so the second image shows the filled state.
                Render(win, System.IO.Path.Combine(dir, "app-normal.png"), 1366, 768);
                win.FillDemoRows();
                Render(win, System.IO.Path.Combine(dir, "app-normal-filled.png"), 1366, 768);
                win.Close();
                Console.WriteLine("." + dir);
            }
            catch (Exception ex)
            {
                Console.WriteLine("shot failed: " + ex.Message);
            }
        }

        private static void RunShotActivate(string file)
        {
            try
            {
                // A fresh directory name with an 8-character random hex suffix is put into
                // PATHPICK_DATA_DIR before the config is loaded and the window is built; the
                // finally block deletes it.
                string dataDir = System.IO.Path.Combine(System.IO.Path.GetTempPath(),
                    "PathPick_shot_" + Guid.NewGuid().ToString("N").Substring(0, 8));
                Environment.SetEnvironmentVariable("PATHPICK_DATA_DIR", dataDir);
                var config = ConfigStore.LoadConfig();
                Lang.Initialize(config.Language);
                var w = new ActivateWindow(config);
                // The window's own Width and Height are truncated to whole pixels for the bitmap
                // size.
                Render(w, file, (int)w.Width, (int)w.Height);
                w.Close();
                Console.WriteLine("." + file);
            }
            catch (Exception ex)
            {
                Console.WriteLine("shot failed: " + ex.Message);
            }
            finally
            {
                try
                {
                    // Read back from the environment because dataDir is scoped to the try block;
                    // deletion errors are ignored so cleanup cannot replace the outcome already
                    // printed.
                    string d = Environment.GetEnvironmentVariable("PATHPICK_DATA_DIR");
                    if (!string.IsNullOrEmpty(d) && System.IO.Directory.Exists(d))
                        System.IO.Directory.Delete(d, recursive: true);
                }
                catch { }
            }
        }

        /// <summary>
        /// Lays out the window's content element without showing the window by measuring and
        /// arranging it at the given size, then draws it into a 96-DPI Pbgra32 bitmap, so one
        /// layout unit equals one pixel. The result is saved as a single-frame PNG, replacing any
        /// existing file. The cast throws if Content is not a FrameworkElement.
        /// </summary>
        private static void Render(Window window, string path, int width, int height)
        {
            var element = (FrameworkElement)window.Content;
            element.Measure(new Size(width, height));
            element.Arrange(new Rect(0, 0, width, height));
            element.UpdateLayout();

            var bmp = new RenderTargetBitmap(width, height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
            bmp.Render(element);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bmp));
            using (var fs = System.IO.File.Create(path))
                encoder.Save(fs);
        }

        /// <summary>
        /// Автоматическая UI-проверка (--uicheck): создаёт все окна приложения внутри
        /// реального WPF-стека, проверяет локализацию и сборку каркаса, печатает отчёт
        /// в консоль и возвращает код выхода.
        /// </summary>
        private static int RunUiCheck()
        {
            // The data directory variable is set before any config load or window creation and is
            // deleted after the report is printed.
            string dataDir = System.IO.Path.Combine(System.IO.Path.GetTempPath(),
                "PathPick_uicheck_" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Environment.SetEnvironmentVariable("PATHPICK_DATA_DIR", dataDir);

            var results = new System.Collections.Generic.List<string>();
            int failures = 0;
            // Records one report line and counts failures; the detail follows a dash only when
            // non-empty, e.g. add("x", false, "") yields "FAIL  x" and raises failures by one.
            Action<string, bool, string> add = (name, ok, detail) =>
            {
                results.Add((ok ? "PASS  " : "FAIL  ") + name + (string.IsNullOrEmpty(detail) ? "" : "  — " + detail));
                if (!ok) failures++;
            };
            try
            {
                var config = ConfigStore.LoadConfig();
                Lang.Initialize(config.Language);

                var win = new MainWindow(config);
                add("window.create", win != null, "");
                // Passes only when the version text starts with a lowercase "v" under ordinal
                // comparison.
                add("version.label", win.VersionText.Text.StartsWith("v", StringComparison.Ordinal), win.VersionText.Text);
                add("license.label", !string.IsNullOrEmpty(win.LicenseText.Text), win.LicenseText.Text);
                add("output.options", win.OutFullCheck != null && win.OutNameCheck != null
                    && win.OutNameNoExtCheck != null && win.OutParentCheck != null
                    && win.OutRelativeCheck != null, "");
                add("result.list", win.ResultList != null, "");
                win.Close();

                var sw = new SettingsWindow(config);
                add("settings.window.create", sw != null, "");
                sw.Close();

                var act = new ActivateWindow(config);
                add("activate.window.create", act != null, "");
                add("activate.machine", !string.IsNullOrWhiteSpace(act.MachineBox.Text), act.MachineBox.Text);
                // Content that is not a string becomes null and fails the check.
                add("activate.cta", !string.IsNullOrWhiteSpace(act.ActivateButton.Content as string), act.ActivateButton.Content as string);
                // RefreshStatus shows BuyCard only when the license is not active, so this passes
                // only for an inactive license.
                add("activate.buy", act.BuyCard.Visibility == Visibility.Visible, "");
                act.Close();
            }
            catch (Exception ex)
            {
                // An exception stops the remaining checks, counts as one failure, and adds both
                // its message and its full text with the stack trace.
                failures++;
                results.Add("FAIL  uiCheck.exception  — " + ex.Message);
                results.Add(ex.ToString());
            }

            results.Add("");
            results.Add(failures == 0 ? "ИТОГ: ВСЕ UI-ПРОВЕРКИ ПРОШЛИ" : failures + " ПРОВЕРОК НЕ ПРОЙДЕНО");
            Console.WriteLine();
            Console.WriteLine("=== PathPick WPF uicheck ===");
            Console.WriteLine();
            foreach (var r in results) Console.WriteLine(r);
            // Cleanup errors are ignored; the exit code is 0 only when no check failed, otherwise
            // 1.
            try { System.IO.Directory.Delete(dataDir, recursive: true); } catch { }
            return failures == 0 ? 0 : 1;
        }

        /// <summary>
        /// Logs the exception and shows its message; setting Handled keeps the dispatcher running,
        /// so the application continues after any UI-thread exception.
        /// </summary>
        private void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            ErrorLogger.LogException("Необработанное исключение", e.Exception);
            MessageBox.Show(e.Exception.Message, Lang.Get("App_Name"),
                MessageBoxButton.OK, MessageBoxImage.Error);
            e.Handled = true;
        }
    }
}
