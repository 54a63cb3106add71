// Stand-in for the Android platform project's start (Forms.Init): lets Xamarin.Forms' core run headless.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Stubs
{
    public static class Phone
    {
        /// <summary>What was shown, in order ("toast: …", "alert: …", "sheet: …", "loading: …").</summary>
        public static readonly List<string> Shown = new List<string>();
        /// <summary>Buttons to pick in the next Page.DisplayActionSheet calls; empty → the cancel button.</summary>
        public static readonly Queue<string> Choices = new Queue<string>();
        /// <summary>Texts sent to the Bluetooth printer, in order.</summary>
        public static readonly List<string> Printed = new List<string>();
        /// <summary>The phone's folder ($STOCK_HOME, else a temp folder).</summary>
        public static string Folder = Environment.GetEnvironmentVariable("STOCK_HOME") ?? Path.Combine(Path.GetTempPath(), "stock-phone");
        /// <summary>The device id ($STOCK_DEVICE_ID, else a new GUID).</summary>
        public static string DeviceId = Environment.GetEnvironmentVariable("STOCK_DEVICE_ID") ?? Guid.NewGuid().ToString();

        static bool installed;

        public static void Show(string line)
        {
            lock (Shown) Shown.Add(line);
            Console.WriteLine("[" + line + "]");
        }

        /// <summary>Installs the platform services and the device side, as the phone project does at start.</summary>
        public static void Install()
        {
            if (installed) return;
            installed = true;
            Directory.CreateDirectory(Folder);
            Device.PlatformServices = new PlatformServices();
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<SystemResources>();
            DependencyService.Register<PhoneDevice>();
            // Every alert is answered true (its accept button) at once, and an action sheet takes
            // the next queued choice or its cancel button, unlike Android, which shows a dialog
            // and waits for a tap.
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Phone), Page.AlertSignalName, (p, a) =>
            {
                Show("alert: " + a.Title + " " + a.Message);
                a.SetResult(true);
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(typeof(Phone), Page.ActionSheetSignalName, (p, a) =>
            {
                Show("sheet: " + a.Title + " [" + string.Join(", ", a.Buttons ?? new string[0]) + "]");
                lock (Choices) a.SetResult(Choices.Count > 0 ? Choices.Dequeue() : a.Cancel);
            });
        }

        /// <summary>Starts the app as the phone project's LoadApplication does: shows its pages (Appearing,
        /// Disappearing, alerts) as they come and go, then sends Start.</summary>
        public static void Load(Application app)
        {
            app.PropertyChanging += (s, e) => { if (e.PropertyName == "MainPage") Hide(app.MainPage); };
            app.PropertyChanged += (s, e) => { if (e.PropertyName == "MainPage") Appear(app.MainPage); };
            app.ModalPushing += (s, e) => Hide(Top(app));
            app.ModalPushed += (s, e) => Appear(e.Modal);
            app.ModalPopped += (s, e) => { Hide(e.Modal); Appear(Top(app)); };
            Appear(Top(app));
            app.SendStart();
        }

        static Page Top(Application app) => app.MainPage?.Navigation.ModalStack.LastOrDefault() ?? app.MainPage;

        static void Appear(Page page)
        {
            if (page == null) return;
            if (page is MultiPage<Page> tabs && !tabs.IsPlatformEnabled)
            {
                foreach (var child in tabs.Children) child.IsPlatformEnabled = true;
                tabs.CurrentPageChanged += (s, e) => Appear(tabs.CurrentPage);
            }
            page.IsPlatformEnabled = true;
            Show("page: " + (string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title));
            ((IPageController)page).SendAppearing();
        }

        static void Hide(Page page)
        {
            if (page != null) ((IPageController)page).SendDisappearing();
        }

        class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;
            public string RuntimePlatform => Device.Android;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            /// <summary>
            /// Runs the action at once on the calling thread, unlike Android, which posts it to the
            /// main looper; IsInvokeRequired is false for the same reason.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) => action();
            public Ticker CreateTicker() => new PhoneTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                    return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "").ToLowerInvariant();
            }
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 12;
                    case NamedSize.Large: return 22;
                    case NamedSize.Header: return 96;
                    case NamedSize.Title: return 24;
                    case NamedSize.Subtitle: return 16;
                    case NamedSize.Caption: return 12;
                    default: return 14;
                }
            }
            public Color GetNamedColor(string name) => Color.Default;
            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                var response = await new HttpClient().GetAsync(uri, cancellationToken);
                return await response.Content.ReadAsStreamAsync();
            }
            public IIsolatedStorageFile GetUserStoreForApplication() => new Store();
            /// <summary>
            /// Only recorded, unlike Android, which starts an activity to view the URI.
            /// </summary>
            public void OpenUriAction(Uri uri) => Show("open: " + uri);
            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                // The callback runs on a thread-pool thread, unlike Android, which runs it on the
                // main thread.
                timer = new Timer(_ =>
                {
                    if (callback()) timer.Change(interval, Timeout.InfiniteTimeSpan);
                    else timer.Dispose();
                }, null, interval, Timeout.InfiniteTimeSpan);
            }
            public void QuitApplication() => Show("quit");
            /// <summary>
            /// Every view measures 0 × 0 here, unlike Android, which measures the native view.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
        }

        // The app's own storage (image cache) in a folder under Folder.
        class Store : IIsolatedStorageFile
        {
            static string P(string path) => Path.Combine(Folder, "store", path);
            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(P(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(P(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(P(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(P(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(P(path), mode, access, share));
        }

        // Animations run to their end at once: each tick moves them on 16 ms until none is left.
        class PhoneTicker : Ticker
        {
            bool enabled;
            /// <summary>
            /// Animations run to their end inside this call, 16 ms per step, unlike Android, whose
            /// ticker signals with the display's frames.
            /// </summary>
            protected override void EnableTimer()
            {
                enabled = true;
                while (enabled) SendSignals(16);
            }
            protected override void DisableTimer() => enabled = false;
        }

        class PhoneInfo : DeviceInfo
        {
            /// <summary>
            /// A fixed screen, unlike Android, which reads the device's display.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                var d = new ResourceDictionary();
                foreach (var key in new[] { Device.Styles.TitleStyleKey, Device.Styles.SubtitleStyleKey, Device.Styles.BodyStyleKey,
                    Device.Styles.CaptionStyleKey, Device.Styles.ListItemTextStyleKey, Device.Styles.ListItemDetailTextStyleKey })
                    d[key] = new Style(typeof(Label));
                return d;
            }
        }
    }
}
