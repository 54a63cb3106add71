using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Business;
using Frame;
using Newtonsoft.Json.Linq;
using StandIn;
using Stock;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    /// <summary>The start, sign-in and home (J1–J6, J9–J11 and the main tabs).</summary>
    public class StartTests
    {
        /// <summary>
        /// These are the right IDs of the default home tiles, in order; tests that change the tiles
        /// restore this set, and its length is the tile count expected for the administrator.
        /// </summary>
        static readonly int[] 默认首页 = { 8, 9, 22, 20, 1, 3, 5, 18, 43 };

        /// <summary>The platform shows a page again (tab shown, window above it closed).</summary>
        static void Appear(Page page)
        {
            // Marks the page as attached to a platform, since no renderer does that here; firing
            // disappearing and then appearing runs the page's appearing handlers as a real reshow
            // would.
            page.IsPlatformEnabled = true;
            page.SendDisappearing();
            page.SendAppearing();
        }

        /// <summary>A window opens only a second after the last one (Service_界面跳转).</summary>
        static void Pause() => Thread.Sleep(1100);

        /// <summary>
        /// The cast throws InvalidCastException if MainPage is still the login or register page, so
        /// this is only used after sign-in.
        /// </summary>
        static MainView Main => (MainView)Application.Current.MainPage;

        static Page Tab(string title)
        {
            // First throws if no tab carries the given title.
            var page = Main.Children.First(p => p.Title == title);
            Main.CurrentPage = page;
            Appear(page);
            return page;
        }

        /// <summary>The home tiles, as the home tab shows them when it appears.</summary>
        static List<Menubutton> Tiles(AppDriver d)
        {
            // The home tab is taken to be MainView's first child.
            var home = Main.Children[0];
            var wrap = d.Named<WrapLayout>("wrapLayout", home);
            // No renderer lays the page out: the tile area gets a phone's width, and its first fill is awaited.
            if (wrap.Width <= 0)
            {
                // A 360 by 640 rectangle stands for a phone screen; the fill counts as started
                // once nine children exist.
                wrap.Layout(new Rectangle(0, 0, 360, 640));
                d.WaitUntil(() => wrap.Children.Count >= 9);
            }
            // A fill still running from an earlier appearing may hold the collection: clear again until it lets go.
            d.WaitUntil(() => { wrap.Children.Clear(); return true; });
            // Showing the home tab runs its appearing handler, which refills the tiles from the
            // current rights.
            Tab("首页");
            d.WaitUntil(() => wrap.Children.Count >= 9);
            // A short sleep lets the fill add any children beyond the ninth before the list is
            // read.
            Thread.Sleep(100);
            // Buttons with an empty title are left out, so the counts and titles cover real tiles
            // only.
            return wrap.Children.OfType<Menubutton>().Where(m => m.Title != "").ToList();
        }

        static List<string> TileTitles(AppDriver d) => Tiles(d).Select(m => m.Title).ToList();

        /// <summary>
        /// Replaces the home tile rights with the given IDs, in the given order; First throws for
        /// an ID that is not in AllMenuButtonRight.
        /// </summary>
        static void SetHomeTiles(params int[] ids) =>
            Biz_操作员和权限.Instance.Set_ShouYe_MenubuttonRight(ids.Select(id => Biz_操作员和权限.Instance.AllMenuButtonRight.First(m => m.MenubuttonRightID == id)).ToList());

        /// <summary>A restart: the app's memory starts afresh, what the phone keeps in its files stays.</summary>
        static void Restart()
        {
            // A newly constructed object supplies every field's starting value.
            var fresh = new Biz_操作员和权限();
            // Every instance field, public or not, is copied onto the existing singleton, so
            // references to Instance held elsewhere stay valid while its state starts afresh.
            foreach (var field in typeof(Biz_操作员和权限).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                field.SetValue(Biz_操作员和权限.Instance, field.GetValue(fresh));
            // Base_GlobalSet's constructor is non-public, so Activator is told to allow non-public
            // constructors; replacing _instant discards the cached global settings.
            Base_GlobalSet._instant = (Base_GlobalSet)Activator.CreateInstance(typeof(Base_GlobalSet), true);
        }

        [Fact]
        public void J1_SignIn_RemembersThePassword()
        {
            using (var d = AppDriver.OnLoginView())
            {
                // The box is ticked before signing in, so the password is kept for the session
                // after the restart.
                AppDriver.Tap(d.Named<Frame.CheckBox>("Check_记住密码"));
                d.Login("营业员", "123");
                Assert.True(d.WaitUntil(() => Application.Current.MainPage is MainView));
                Assert.Equal("营业员", Biz_操作员和权限.Instance.nowOperator.姓名);
            }

            // After a restart, picking 营业员 fills the remembered password.
            Restart();
            using (var d = AppDriver.OnLoginView())
            {
                AppDriver.Tap(d.Named<Frame.CheckBox>("Check_记住密码"));
                var picker = d.Named<Picker>("operPicker");
                // Choosing the operator is what fills the password field; Single requires exactly
                // one operator named 营业员.
                picker.SelectedItem = picker.ItemsSource.Cast<Operator>().Single(o => o.姓名 == "营业员");
                Assert.Equal("123", d.Find<Entry>(e => e.IsPassword).Text);
            }
        }

        [Fact]
        public void SignIn_NeedsAnOperatorAndTheRightPassword()
        {
            using var d = AppDriver.OnLoginView();
            // An index of -1 clears the operator choice, so the first failure is the missing
            // operator.
            d.Find<Picker>().SelectedIndex = -1;
            d.Click("登录");
            Assert.True(d.Showed("选择操作员"));

            // 999 is wrong for 营业员, whose password is 123.
            d.Login("营业员", "999");
            Assert.True(d.Showed("操作员密码错误"));
            // Both failures leave the app on the login page.
            Assert.IsType<LoginView>(Application.Current.MainPage);
        }

        [Fact]
        public void J2_SwitchCard_EndsAtTheLicenceRefusal()
        {
            using var d = AppDriver.OnLoginView();
            // The label shows the current card; tapping it switches to RegisterView with that card
            // already filled in.
            AppDriver.Tap(d.Find<Label>(l => l.Text == "卡号:" + AppDriver.Card));
            Assert.True(d.WaitUntil(() => Application.Current.MainPage is RegisterView));
            Assert.Equal(AppDriver.Card, d.Named<Entry>("Entry_卡号").Text);

            d.Named<Entry>("Entry_卡号").Text = "13900001111";
            d.Named<Entry>("Entry_密码").Text = "abc";
            d.Click("登录");

            Assert.True(d.Showed(Store.CardRefusal));
            Assert.IsType<RegisterView>(d.Top);
        }

        [Fact]
        public void J3_RegisterByPhone_EndsAtTheLicenceRefusal()
        {
            using var d = AppDriver.Start();
            // A plain start, without a signed-in account, lands on RegisterView.
            Assert.True(d.WaitUntil(() => Application.Current.MainPage is RegisterView));
            d.Click("获取验证码");
            // The empty phone number is caught before any request is sent.
            Assert.True(d.Showed("手机号为空"));

            d.Named<Entry>("Entry_卡号").Text = "13900001111";
            d.Click("获取验证码");
            Assert.True(d.Showed(Store.CardRefusal));
            d.Click("注册");
            Assert.True(d.Showed("验证码为空"));

            d.Named<Entry>("Entry_验证码").Text = "1234";
            d.Named<Entry>("Entry_密码").Text = "abc";
            d.Click("注册");
            // The refusal is expected twice, once for the code request and once for the
            // registration, so counting occurrences tells the second from the first.
            Assert.True(d.WaitUntil(() => d.Shown.Count(s => s.Contains(Store.CardRefusal)) == 2));
            Assert.IsType<RegisterView>(d.Top);
        }

        [Fact]
        public void J4_Trial_EndsAtTheRefusedStartParameters()
        {
            using var d = AppDriver.Start();
            Assert.True(d.WaitUntil(() => Application.Current.MainPage is RegisterView));
            AppDriver.Tap(d.Named<Label>("Label_试用"));

            // The trial's reply carries no start parameters, so the app reports them empty and
            // stays on RegisterView.
            Assert.True(d.Showed("获取实始化参数为空"));
            Assert.IsType<RegisterView>(Application.Current.MainPage);
        }

        [Fact]
        public void J5_ChainMode_PicksTheWarehouseAtSignIn()
        {
            using var d = AppDriver.OnLoginView();
            d.Server.Store.Handle("save_SysSetting", new JObject { ["set"] = new JObject { ["is连锁模式"] = true } });
            Pause();
            d.Login("管理员", "");

            Assert.True(d.WaitUntil(() => d.Top is SelectLibView));
            var list = d.Find<ListView>();
            Assert.True(d.WaitUntil(() => list.ItemsSource != null));
            // Choosing 门店仓 finishes the sign-in, and its ID must come out as ChainModeLibID 2.
            list.SelectedItem = list.ItemsSource.Cast<Lib>().Single(l => l.仓库名称 == "门店仓");

            Assert.True(d.WaitUntil(() => Application.Current.MainPage is MainView));
            Assert.Equal(2, global_Set.Instance.ChainModeLibID);
        }

        [Fact]
        public void J6_DoubleBackClearsLocks_AndSignOutReturnsToLogin()
        {
            using var d = AppDriver.SignIn();
            // Stores a ticket lock for this device, so the double back press has a lock to clear.
            d.Server.Store.Handle("set_piao", new JObject { ["piaoID"] = 7, ["piaoleixing"] = "销售票", ["bjh"] = global_Set.Instance.benJiHao });

            // The first press returns true: it is consumed and shows the hint instead of leaving.
            Assert.True(Main.SendBackButtonPressed());
            Assert.True(d.Showed("连续按下两次返回进行退出"));
            // The second press returns false, which lets the platform exit, and by then no busy
            // record is left.
            Assert.False(Main.SendBackButtonPressed());
            Assert.Empty(d.Records("Busy"));

            // Tab shows 设置 first, and Click looks for the button inside it.
            d.Click("退出登录", Tab("设置"));
            Assert.True(d.WaitUntil(() => Application.Current.MainPage is LoginView));
        }

        [Fact]
        public void J9_Home_ShowsHidesAndRefreshesTheFigures()
        {
            using var d = AppDriver.SignIn();
            var home = Tab("首页");
            // The figures load asynchronously, so the first label is awaited; the fresh data has
            // no sales today.
            Assert.True(d.WaitUntil(() => d.Find<Label>(l => l.Text == "今日销售额:0元", home) != null));
            Assert.True(d.Find<Label>(l => l.Text == "商品数:1", home).IsVisible);
            Assert.Equal(默认首页.Length, Tiles(d).Count);

            // 4 绿茶 sold at 3 (cost 2 each): the swipe refreshes the figures.
            SalesTests.Sell(d, "LC", "4");
            var main = d.Named<StackLayout>("MainLayout", home);
            // Single requires exactly one swipe recognizer on MainLayout, and a downward swipe is
            // the refresh.
            main.GestureRecognizers.OfType<SwipeGestureRecognizer>().Single().SendSwiped(main, SwipeDirection.Down);
            // 4 × 3 gives sales of 12, and 4 × (3 − 2) gives a profit of 4.
            Assert.True(d.WaitUntil(() => d.Find<Label>(l => l.Text == "今日销售额:12元", home) != null));
            Assert.NotNull(d.Find<Label>(l => l.Text == "今日利润:4元", home));

            // The eye image toggles the figures to asterisks.
            AppDriver.Tap(d.Named<Image>("Image_眼睛", home));
            Assert.NotNull(d.Find<Label>(l => l.Text == "今日销售额:******", home));
        }

        [Fact]
        public void Home_WithoutRights_HidesFiguresWarningsAndTiles()
        {
            // Home tiles are set before signing in, so the home page builds from them; finally
            // restores the defaults for the other tests.
            SetHomeTiles(20, 21, 43);
            try
            {
                using var d = AppDriver.SignIn("营业员", "123");
                // Only two titled tiles remain for 营业员.
                Assert.Equal(new[] { "库存查询", "更多功能" }, TileTitles(d));
                var home = Tab("首页");
                // Without the rights, the warning block is hidden and the sales label carries no
                // value.
                Assert.False(d.Named<StackLayout>("Layout_库存预警", home).IsVisible);
                Assert.NotNull(d.Find<Label>(l => l.Text == "今日销售额:", home));
            }
            finally { SetHomeTiles(默认首页); }
        }

        [Fact]
        public void J9_ScanButton_OpensGoodsByTheScannedCode()
        {
            using var d = AppDriver.SignIn();
            // The scan icon is picked out by its image file name.
            AppDriver.Tap(d.Find<Image>(i => i.Source is FileImageSource f && f.File == "saoma.png", Tab("首页")));
            Assert.True(d.WaitUntil(() => d.Top is CustomScanPage));

            Pause();
            // ZXing encodes the code as a CODE_128 image, and its raw pixels are fed to the scan
            // page's analyser as a camera frame would be.
            var pixels = new ZXing.BarcodeWriterPixelData { Format = ZXing.BarcodeFormat.CODE_128, Options = { Width = 300, Height = 100 } }.Write("6900000000011");
            ((CustomScanPage)d.Top).zxing.Analyze(pixels.Pixels, pixels.Width, pixels.Height);
            Assert.True(d.WaitUntil(() => d.Top.BindingContext is GoodsManagerViewModel));
        }

        [Fact]
        public void J10_GlobalSearch_FindsGoodsCustomersAndFunctions()
        {
            using var d = AppDriver.SignIn();
            Pause();
            AppDriver.Tap(d.Find<Label>(l => l.Text == "搜索商品、顾客、供应商、功能", Tab("首页")));
            Assert.True(d.WaitUntil(() => d.Top is QueryAllView));
            // Results are read from the view model, not from rendered rows.
            var vm = (QueryAllViewModel)d.Top.BindingContext;
            var entry = d.Find<Entry>();
            var query = d.Find<Image>(i => i.Source is FileImageSource f && f.File == "query.png");

            entry.Text = "矿泉";
            AppDriver.Tap(query);
            // The keyword 矿泉 matches only 矿泉水.
            Assert.Equal(new[] { "矿泉水" }, vm.GoodsQueries.Select(g => g.品名));

            // Each category tab is a StackLayout holding an inner one with its label; tapping the
            // outer one switches the search to customers.
            AppDriver.Tap(d.Find<StackLayout>(s => s.Children.OfType<StackLayout>().Any(i => i.Children.OfType<Label>().Any(l => l.Text == "客户"))));
            entry.Text = "张三";
            AppDriver.Tap(query);
            Assert.Equal(new[] { "张三超市" }, vm.CustomersQueries.Select(c => c.顾客名称));

            AppDriver.Tap(d.Find<StackLayout>(s => s.Children.OfType<StackLayout>().Any(i => i.Children.OfType<Label>().Any(l => l.Text == "功能"))));
            entry.Text = "库存";
            AppDriver.Tap(query);
            Assert.Contains("库存查询", vm.MenuButtons.Select(m => m.Title));

            // Selecting a function opens a window, so the throttle is waited out first.
            Pause();
            var functions = d.Find<ListView>(l => l.ItemsSource == vm.MenuButtons);
            functions.SelectedItem = vm.MenuButtons.First(m => m.Title == "库存查询");
            Assert.True(d.WaitUntil(() => d.Top.BindingContext is QueryNowLibViewModel));
        }

        [Fact]
        public void J11_CustomiseHomeTiles_AndTheirOrder()
        {
            try
            {
                using var d = AppDriver.SignIn();
                Pause();
                // The last tile opens the menu customisation page.
                AppDriver.Tap(Tiles(d).Last());
                Assert.True(d.WaitUntil(() => d.Top is CustomerMenuView));
                // The check box is found through its binding to the 销售订单 right.
                var box = d.Find<Frame.CheckBox>(c => ((MenuButtonRight)c.BindingContext).Title == "销售订单");
                AppDriver.Tap(box);
                d.Click("<");
                Assert.True(d.WaitUntil(() => d.Top is MainView));
                var titles = TileTitles(d);
                // A newly ticked entry goes after the existing tiles, just before 更多功能, which
                // stays last.
                Assert.Equal("销售订单", titles[默认首页.Length - 1]);
                Assert.Equal("更多功能", titles.Last());

                Pause();
                AppDriver.Tap(Tiles(d).Last());
                Assert.True(d.WaitUntil(() => d.Top is CustomerMenuView));
                Pause();
                d.Click("菜单");
                Assert.True(d.WaitUntil(() => d.Top is ReorderView));
                // Move(0, 1) swaps the first two entries, so after saving the home shows 销售退货
                // ahead of 销售出库.
                d.Find<DraggableListView>().Move(0, 1);
                d.Click("保存排序");
                Assert.True(d.WaitUntil(() => d.Top is CustomerMenuView));
                d.Click("<");
                Assert.True(d.WaitUntil(() => d.Top is MainView));
                Assert.Equal(new[] { "销售退货", "销售出库" }, TileTitles(d).Take(2));
            }
            finally { SetHomeTiles(默认首页); }
        }

        [Fact]
        public void Tabs_ListTheOperatorsEntries_AndOpenThem()
        {
            // A 设置 entry whose view model type name resolves to nothing, used to see how an entry
            // that cannot open is reported.
            var 未实现 = new MenuButtonRight { MenubuttonRightID = 99, Title = "未实现", ViewModel = "Stock.NoSuchViewModel, Stock", ButtonType = MenuButtonType.设置, MenuButton_菜单或业务 = MenuButton_菜单或业务.菜单 };
            // It is added to the shared singleton before sign-in, so the settings tab lists it,
            // and finally removes it.
            Biz_操作员和权限.Instance.AllMenuButtonRight.Add(未实现);
            try
            {
                using var d = AppDriver.SignIn();
                var list = d.Find<ListView>(root: Tab("资料"));
                // For the administrator, the 资料 tab lists exactly these seven entries, in this
                // order.
                Assert.Equal(new[] { "商品资料", "商品分类", "顾客", "顾客类型", "供应商", "仓库资料", "员工资料" },
                    list.ItemsSource.Cast<MenuButtonRight>().Select(m => m.Title));

                var settings = d.Find<ListView>(root: Tab("设置"));
                // The row tapped is the one at the added entry's index.
                settings.NotifyRowTapped(settings.ItemsSource.Cast<MenuButtonRight>().ToList().IndexOf(未实现));
                Assert.True(d.Showed("暂未实现该功能：未实现"));

                Pause();
                list = d.Find<ListView>(root: Tab("资料"));
                // Row 2 is 顾客, which opens the customer view model.
                list.NotifyRowTapped(2);
                Assert.True(d.WaitUntil(() => d.Top.BindingContext is CustomerViewModel));
            }
            finally { Biz_操作员和权限.Instance.AllMenuButtonRight.Remove(未实现); }
        }
    }
}
