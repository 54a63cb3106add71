using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Business;
using Frame;
using Newtonsoft.Json.Linq;
using StandIn;
using Stock;
using Stubs;
using Xamarin.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Works the app as a user would: the server stand-in with a fresh copy of its data, the phone stand-in, App.
    /// </summary>
    public sealed class AppDriver : IDisposable
    {
        public const string Card = "TEST-CARD";
        public const string ZhangTao = "帐套1";
        static readonly string DataFile = Path.Combine(AppContext.BaseDirectory, "data.json");

        public StandInServer Server { get; }
        public App App { get; private set; }

        static AppDriver()
        {
            var home = Path.Combine(Path.GetTempPath(), "stock-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(home, "data"));
            Environment.SetEnvironmentVariable("STOCK_HOME", Path.Combine(home, "phone"));
            Phone.Folder = Path.Combine(home, "phone");
            Phone.Install();
        }

        AppDriver()
        {
            Server = StandInServer.Start(0, DataFile);
            global_Set.Instance.ServiceUrl = Server.Url;
            lock (Phone.Shown) Phone.Shown.Clear();
            lock (Acr.UserDialogs.UserDialogs.Shown) Acr.UserDialogs.UserDialogs.Shown.Clear();
        }

        /// <summary>The program's start with no card stored.</summary>
        public static AppDriver Start()
        {
            var d = new AppDriver();
            global_Set.Instance.NowUserCardID = null;
            d.App = new App();
            Phone.Load(d.App);
            return d;
        }

        /// <summary>
        /// Behind the card check: what a passing check hands on (card fields, init_安卓服务器, the operator list),
        /// then the sign-in screen as the start shows it for a stored card, and signing in as the given operator.
        /// </summary>
        public static AppDriver SignIn(string operatorName = "管理员", string password = "")
        {
            var d = OnLoginView();
            d.Login(operatorName, password);
            if (!d.WaitUntil(() => Application.Current.MainPage is MainView))
                throw new Exception("not signed in: " + string.Join(" | ", d.Shown));
            return d;
        }

        /// <summary>Behind the card check, on the sign-in screen.</summary>
        public static AppDriver OnLoginView()
        {
            var d = new AppDriver();
            var set = global_Set.Instance;
            set.NowUserCardID = Card;
            set.NowUserPassWord = "card-password";
            set.NowDatabaseName = ZhangTao;
            set.IsRemenberPass = false;
            set.LastLoginOperatorID = null;
            set.ChainModeLibID = 0;
            Biz_操作员和权限.Instance.operators = d.Server.Store.Records("Operator").ToObject<List<Operator>>();
            d.App = new App();
            Phone.Load(d.App);
            // The licence stand-in refuses the account set, so the card screen opens over the sign-in screen: go back.
            d.WaitUntil(() => d.Top is RegisterView);
            if (d.Top is RegisterView) Service_界面跳转.CloseWindows().Wait();
            Biz_所有业务.sys_登录验证.init_安卓服务器(d.Server.Url, Card, set.HardwareNumber, "token", ZhangTao);
            return d;
        }

        /// <summary>Picks the operator, types the password and taps 登录 on LoginView.</summary>
        public void Login(string operatorName, string password)
        {
            var picker = Find<Picker>(p => p.StyleId == "operPicker" || p.ItemsSource != null);
            var names = picker.ItemsSource.Cast<Operator>().Select(o => o.姓名).ToList();
            picker.SelectedIndex = names.IndexOf(operatorName);
            Find<Entry>(e => e.IsPassword).Text = password;
            Click("登录");
        }

        /// <summary>The page the user sees: the top modal page, else the main page.</summary>
        public Page Top
        {
            get
            {
                var main = Application.Current.MainPage;
                var stack = main.Navigation.ModalStack;
                return stack.Count > 0 ? stack[stack.Count - 1] : main;
            }
        }

        /// <summary>Everything shown: toasts, alerts, confirms and action sheets.</summary>
        public List<string> Shown
        {
            get
            {
                lock (Phone.Shown) lock (Acr.UserDialogs.UserDialogs.Shown)
                        return Phone.Shown.Concat(Acr.UserDialogs.UserDialogs.Shown).ToList();
            }
        }

        public bool Showed(string text) => WaitUntil(() => Shown.Any(s => s.Contains(text)));

        public static IEnumerable<Element> Descendants(Element root)
        {
            foreach (var child in ((IElementController)root).LogicalChildren)
            {
                yield return child;
                foreach (var d in Descendants(child)) yield return d;
            }
        }

        /// <summary>The first element of type T on the top page (or under root) that matches.</summary>
        public T Find<T>(Func<T, bool> match = null, Element root = null) where T : Element
        {
            return Descendants(root ?? Top).OfType<T>().FirstOrDefault(e => match == null || match(e))
                ?? throw new Exception("no " + typeof(T).Name + " on " + (root ?? Top).GetType().Name);
        }

        public T Named<T>(string name, Element root = null) where T : Element
        {
            return Find<T>(e => e.StyleId == name, root);
        }

        /// <summary>Taps the visible button with this text.</summary>
        public void Click(string text, Element root = null)
        {
            ((IButtonController)Find<Button>(b => b.Text == text && b.IsVisible, root)).SendClicked();
        }

        /// <summary>Runs the tap gestures of a view.</summary>
        public static void Tap(View view)
        {
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                tap.SendTapped(view);
        }

        public bool WaitUntil(Func<bool> condition, int milliseconds = 5000)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                try { if (condition()) return true; } catch (Exception) { }
                Thread.Sleep(20);
            }
            return false;
        }

        /// <summary>Opens a menu entry from a MainView tab as the user taps it.</summary>
        public Page Open<TTab>(string title) where TTab : MenuTabView
        {
            var main = (MainView)Application.Current.MainPage;
            var tab = main.Children.OfType<TTab>().First();
            main.CurrentPage = tab;
            tab.SendAppearing();
            var list = Find<ListView>(root: tab);
            var items = ((System.Collections.IEnumerable)list.ItemsSource).Cast<MenuButtonRight>().ToList();
            return Window(() => list.NotifyRowTapped(items.FindIndex(m => m.Title == title), null));
        }

        /// <summary>Does what opens a window (windows open at most one a second) and waits for it on top.</summary>
        public Page Window(Action open)
        {
            var before = Top;
            Thread.Sleep(1100);
            open();
            Xunit.Assert.True(WaitUntil(() => Top != before), "no window opened: " + string.Join(" | ", Shown));
            return Top;
        }

        public JArray Records(string collection) => Server.Store.Records(collection);

        /// <summary>The stock (NowLib) the server holds of a goods, in one warehouse or (0) in all.</summary>
        public decimal Stock(int goods, int lib = 0) =>
            Records("NowLib").Where(r => (int)r["商品ID"] == goods && (lib == 0 || (int)r["仓库ID"] == lib)).Sum(r => (decimal)r["数量"]);

        /// <summary>Closes the open windows down to MainView.</summary>
        public void Home()
        {
            for (int i = 0; !(Top is MainView) && i < 20; i++)
                Service_界面跳转.CloseWindows().Wait();
        }

        /// <summary>Closes the windows left open (their view models stop listening), then stops the server.</summary>
        public void Dispose()
        {
            var main = Application.Current?.MainPage;
            for (int i = 0; main != null && main.Navigation.ModalStack.Count > 0 && i < 20; i++)
                Service_界面跳转.CloseWindows().Wait();
            Server.Dispose();
        }
    }
}
