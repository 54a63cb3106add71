/*
 * Xunit tests that drive the app's Xamarin.Forms pages through an AppDriver as a user would: they
 * sign in (or stop at the login page), open an entry of the 设置 tab or the home side menu, fill
 * entries, pickers and switches, click buttons, and then check the messages the driver saw shown.
 * They also read the stored records back as JObjects keyed by field name, so each rule is checked
 * in storage and not only on screen. The helpers at the top share the navigation steps: each one
 * pauses first, then waits until the top page's view model carries the expected title. Every test
 * disposes its driver with using, and the printer test restores the process-wide printer config in
 * finally.
 */
using System.Collections;
using System.Linq;
using System.Threading;
using Business;
using Frame;
using Newtonsoft.Json.Linq;
using Stock;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Operators and rights, own password, system and printer settings, card deregistration, about/buy/contact pages, expiry reminder.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>Opens an entry of the 设置 tab as the user taps it.</summary>
        static void OpenSetting(AppDriver d, string title)
        {
            // Pausing before the tab switch keeps this open from being dropped as a double tap
            // when the previous window opened under a second ago.
            Pause();
            var main = (MainView)Application.Current.MainPage;
            // First throws if no tab is titled 设置, so a renamed tab fails here rather than at the
            // tap.
            var page = main.Children.First(p => p.Title == "设置");
            main.CurrentPage = page;
            ((IPageController)page).SendAppearing();
            var list = d.Find<ListView>(root: page);
            // The tapped row is the title's position among the menu rows; if 系统设置 is the third
            // row, row 2 is tapped.
            list.NotifyRowTapped(list.ItemsSource.Cast<MenuButtonRight>().ToList().FindIndex(m => m.Title == title), null);
            // Opening is asynchronous, so this polls until the new top page's view model has the
            // tapped title; otherwise the test fails with a message naming the entry.
            Assert.True(d.WaitUntil(() => d.Top.BindingContext is ViewModelBase vm && vm.Title == title), "not opened: " + title);
        }

        /// <summary>Taps an entry of the home page's side menu.</summary>
        static void OpenSideMenu(AppDriver d, string text)
        {
            Pause();
            AppDriver.Tap(d.Find<MyImageButton>(b => b.Text == text));
            Assert.True(d.WaitUntil(() => d.Top.BindingContext is ViewModelBase vm && vm.Title == text), "not opened: " + text);
        }

        /// <summary>A new window opens at most once a second (quicker ones are dropped as double taps).</summary>
        static void Pause() => Thread.Sleep(1100);

        /// <summary>
        /// A list that has not loaded yet has a null ItemsSource and counts as empty, so a wait
        /// such as Count == 2 keeps polling instead of throwing.
        /// </summary>
        static IList Items(ListView list) => (IList)list.ItemsSource ?? new object[0];

        /// <summary>
        /// Taps the first row whose item satisfies match, through the same row-tapped path a user's
        /// tap takes.
        /// </summary>
        static void Tap(ListView list, System.Func<object, bool> match) =>
            list.NotifyRowTapped(Items(list).Cast<object>().ToList().FindIndex(x => match(x)), null);

        static Entry Entry(AppDriver d, string placeholder, Element root = null) => d.Find<Entry>(e => e.Placeholder == placeholder, root);

        /// <summary>The small dialog open on the top page.</summary>
        static View Dialog(AppDriver d)
        {
            // A small dialog is shown inside the top page's title control.
            var title = d.Find<TopTitleButtonView>();
            // The dialog body is the Content of the ContentView whose grandparent is the title
            // control; First throws when no dialog is open.
            return AppDriver.Descendants(title).OfType<ContentView>().First(c => c.Parent?.Parent == title).Content;
        }

        /// <summary>
        /// Single throws on zero or several operators with the name, so a duplicate name fails the
        /// test.
        /// </summary>
        static JObject Operator(AppDriver d, string name) => d.Records("Operator").Cast<JObject>().Single(o => (string)o["姓名"] == name);

        /// <summary>
        /// A right is held when an OperatorRight row pairs the two IDs.
        /// </summary>
        static bool Holds(AppDriver d, int operatorId, int rightId) =>
            d.Records("OperatorRight").Any(r => (int)r["操作员ID"] == operatorId && (int)r["权限ID"] == rightId);

        /// <summary>Opens the operator list and the editor of one operator.</summary>
        static EditOperatorViewModel EditOperator(AppDriver d, string name)
        {
            OpenSetting(d, "操作员维护");
            var list = d.Find<ListView>();
            // The operator list starts with two operators.
            Assert.True(d.WaitUntil(() => Items(list).Count == 2));
            // The list window has just opened, so this pause keeps the row tap from counting as a
            // double tap.
            Pause();
            Tap(list, o => ((Operator)o).姓名 == name);
            Assert.True(d.WaitUntil(() => d.Top is EditOperatorView));
            var vm = (EditOperatorViewModel)d.Top.BindingContext;
            // The operator's rights load as the editor opens (营业员 holds some).
            Assert.True(d.WaitUntil(() => vm.List初始数据.Any(m => m.IsShowMain)));
            // The returned view model gives callers the right groups to inspect or toggle.
            return vm;
        }

        [Fact]
        public void J21_操作员_新增与停用()
        {
            using (var d = AppDriver.SignIn())
            {
                OpenSetting(d, "操作员维护");
                var list = d.Find<ListView>();
                Assert.True(d.WaitUntil(() => Items(list).Count == 2));
                Pause();
                d.Click("新增");
                Assert.True(d.WaitUntil(() => d.Top is EditOperatorView));
                Entry(d, "姓名").Text = "收银员";
                d.Click("保存");
                Assert.True(d.Showed("保存成功!"));
                // Saving closes the editor back to the list, which then holds the new third
                // operator.
                Assert.True(d.WaitUntil(() => d.Top is OperatorView && Items(list).Count == 3));
                // A new operator is stored as not disabled.
                Assert.Equal("否", (string)Operator(d, "收银员")["是否停用"]);

                // Added without 联系方式 or 备注, it can be edited.
                Pause();
                Tap(list, o => ((Operator)o).姓名 == "收银员");
                // A new operator holds no rights, so this waits for the rights rows to load rather
                // than for a right that is switched on.
                Assert.True(d.WaitUntil(() => d.Top is EditOperatorView && ((EditOperatorViewModel)d.Top.BindingContext).List初始数据.Count > 0));
                Entry(d, "备注").Text = "新来的";
                d.Click("保存");
                Assert.True(d.WaitUntil(() => d.Top is OperatorView));
                Assert.Equal("新来的", (string)Operator(d, "收银员")["备注"]);

                Pause();
                Tap(list, o => ((Operator)o).姓名 == "营业员");
                Assert.True(d.WaitUntil(() => d.Top is EditOperatorView));
                Assert.True(d.WaitUntil(() => ((EditOperatorViewModel)d.Top.BindingContext).List初始数据.Any(m => m.IsShowMain)));
                // The picker's value sets 是否停用, the field that disables the operator.
                d.Named<Picker>("picker_是否停用").SelectedItem = "是";
                d.Click("保存");
                Assert.True(d.WaitUntil(() => d.Top is OperatorView));
                Assert.Equal("是", (string)Operator(d, "营业员")["是否停用"]);
                // Disabled operators are listed last.
                Assert.True(d.WaitUntil(() => ((Operator)Items(list)[2]).姓名 == "营业员"));
            }
        }

        [Fact]
        public void J21_操作员_密码置空与权限()
        {
            using (var d = AppDriver.SignIn())
            {
                EditOperator(d, "营业员");
                d.Click("菜单");
                // 密码置空 is clicked inside the dialog that 菜单 opened, so only a button in that
                // dialog matches.
                d.Click("密码置空", Dialog(d));
                Assert.True(d.Showed("置空成功"));
                // The stored password becomes the empty string.
                Assert.Equal("", (string)Operator(d, "营业员")["密码"]);

                // After clearing the password the editor closes, so the operator is reopened to
                // set rights.
                Assert.True(d.WaitUntil(() => d.Top is OperatorView));
                Pause();
                Tap(d.Find<ListView>(), o => ((Operator)o).姓名 == "营业员");
                Assert.True(d.WaitUntil(() => d.Top is EditOperatorView));
                var vm = (EditOperatorViewModel)d.Top.BindingContext;
                d.Click("权限设置");
                // The rights rows load after 权限设置 is clicked.
                Assert.True(d.WaitUntil(() => vm.List初始数据.Any(m => m.IsShowMain)));
                var warning = vm.List_库存.Single(m => m.ServiceRightID == 329);
                // The right starts off for this operator, so the later Holds check shows it was
                // added by this save.
                Assert.False(warning.IsShowMain);
                warning.IsShowMain = true;
                vm.List_业务.Single(m => m.Title == "进价利润查看权").IsShowMain = true;
                d.Click("保存");
                Assert.True(d.Showed("保存成功!修改的权限下次登录后生效"));
                Assert.True(Holds(d, 2, 329));
                Assert.True(Holds(d, 2, 304));
            }
        }

        [Fact]
        public void J21_操作员_规则_无姓名_无改动_新增时不能设权限()
        {
            using (var d = AppDriver.SignIn())
            {
                EditOperator(d, "营业员");
                // An editor saved with no changes is refused.
                d.Click("保存");
                Assert.True(d.Showed("没有需要保存的"));
                Entry(d, "姓名").Text = "";
                d.Click("保存");
                // An emptied name is refused before anything is stored.
                Assert.True(d.Showed("请填写操作员姓名！"));
                // Wait blocks until the editor has closed, so 新增 is clicked on the list page.
                Service_界面跳转.CloseWindows().Wait();

                Pause();
                d.Click("新增");
                Assert.True(d.WaitUntil(() => d.Top is EditOperatorView));
                d.Click("权限设置");
                // Rights can be set only on an operator that has already been saved.
                Assert.True(d.Showed("操作员新增完毕后才可设置权限"));
                // The refused attempts stored no operator, so only the original two remain.
                Assert.Equal(2, d.Records("Operator").Count);
            }
        }

        [Fact]
        public void J22_操作员权限管理()
        {
            using (var d = AppDriver.SignIn())
            {
                OpenSetting(d, "操作员权限管理");
                var vm = (OperatorRightViewModel)d.Top.BindingContext;
                d.Click("保存");
                // Saving before an operator is chosen is refused.
                Assert.True(d.Showed("请先选择操作员！"));

                // The operator picker opens by itself.
                var operators = d.Find<ListView>(root: Dialog(d));
                // The menu rows load in the background as the page opens.
                Assert.True(d.WaitUntil(() => Items(operators).Count == 2 && vm.List_库存.Count > 0));
                Tap(operators, o => ((Operator)o).姓名 == "营业员");
                Assert.True(d.WaitUntil(() => vm.IsChooseOperator));
                Assert.Equal("操作员：营业员", d.Find<Label>(l => l.Text != null && l.Text.StartsWith("操作员：")).Text);
                var warning = vm.List_库存.Single(m => m.ServiceRightID == 329);
                Assert.False(warning.IsShowMain);
                Assert.True(vm.List_销售.Single(m => m.ServiceRightID == 242).IsShowMain);
                warning.IsShowMain = true;
                vm.List_业务.Single(m => m.Title == "进价利润查看权").IsShowMain = true;
                d.Click("保存");
                Assert.True(d.Showed("保存成功！下次登录后生效！"));
                // A successful save closes the page back to the main view.
                Assert.True(d.WaitUntil(() => d.Top is MainView));
                Assert.True(Holds(d, 2, 329));
                Assert.True(Holds(d, 2, 304));
                Assert.True(Holds(d, 2, 242));
            }
        }

        /// <summary>The change-password page's three entries: old, new, confirm.</summary>
        static void TypePasswords(AppDriver d, string old, string neu, string confirm)
        {
            // The entries are taken in visual-tree order, so the page must hold these three
            // entries in the order old, new, confirm.
            var entries = AppDriver.Descendants(d.Top).OfType<Entry>().ToList();
            entries[0].Text = old;
            entries[1].Text = neu;
            entries[2].Text = confirm;
            d.Click("确定");
        }

        [Fact]
        public void J8_修改密码()
        {
            using (var d = AppDriver.SignIn())
            {
                OpenSetting(d, "修改密码");
                Assert.True(d.Top is ChangePassView);
                // The page names the signed-in operator.
                Assert.NotNull(d.Find<Label>(l => l.Text == "管理员"));
                // The old password is typed as empty because 管理员's stored password starts as "",
                // as J8_修改密码_规则 checks.
                TypePasswords(d, "", "abc", "abc");
                Assert.True(d.Showed("修改成功!"));
                Assert.True(d.WaitUntil(() => d.Top is MainView));
                Assert.Equal("abc", (string)Operator(d, "管理员")["密码"]);
            }
        }

        [Fact]
        public void J8_修改密码_规则()
        {
            using (var d = AppDriver.SignIn())
            {
                OpenSetting(d, "修改密码");
                TypePasswords(d, "", "abc", "abd");
                // A confirmation that differs from the new password is refused first.
                Assert.True(d.Showed("请确认两次输入密码一致"));
                TypePasswords(d, "abc", "abc", "abc");
                // The stored password is "", so the old password "abc" is wrong, yet this message
                // is shown: a new password equal to the typed old one is refused before the old
                // one is checked.
                Assert.True(d.Showed("新密码不能与老密码相同"));
                TypePasswords(d, "x", "abc", "abc");
                // An old password that does not match the stored "" is refused.
                Assert.True(d.Showed("原密码错误"));
                Assert.True(d.Top is ChangePassView);
                // None of the refused attempts changed the stored password.
                Assert.Equal("", (string)Operator(d, "管理员")["密码"]);
            }
        }

        [Fact]
        public void J57_系统设置()
        {
            using (var d = AppDriver.SignIn())
            {
                OpenSetting(d, "系统设置");
                Assert.Equal("示例商店", Entry(d, "企业名称").Text);
                // The default discount rule is to take the lower of the item discount and the
                // member discount.
                Assert.Equal("取两者的低折扣", d.Find<Picker>(p => p.Title == "单品折扣与会员折扣").SelectedItem);
                Entry(d, "企业名称").Text = "新店";
                // The switch is found through the single Label that shares its StackLayout.
                d.Find<Switch>(s => ((StackLayout)s.Parent).Children.OfType<Label>().Single().Text == "允许负库存").IsToggled = false;
                d.Click("保存");
                Assert.True(d.Showed("保存成功!"));
                Assert.True(d.WaitUntil(() => d.Top is MainView));
                // The settings are read from the first SysSetting record.
                var set = (JObject)d.Records("SysSetting")[0];
                Assert.Equal("新店", (string)set["企业名称"]);
                Assert.False((bool)set["is允许销售产生负库存"]);
                // Saving also updates the in-memory global settings, not only the stored record.
                Assert.Equal("新店", global_Set.Instance.seriviceGlobalSet.企业名称);
            }
        }

        [Fact]
        public void J57_系统设置_连锁模式须选仓库()
        {
            using (var d = AppDriver.SignIn())
            {
                OpenSetting(d, "系统设置");
                d.Find<Switch>(s => ((StackLayout)s.Parent).Children.OfType<Label>().Single().Text == "连锁模式").IsToggled = true;
                d.Click("保存");
                // Chain mode without a warehouse is refused, and the settings page stays open.
                Assert.True(d.Showed("启用连锁模式时，必须选择一个仓库"));
                Assert.True(d.Top is SystemSetupView);
                var libs = d.Find<Picker>(p => p.Title == "仓库");
                // The picker items are Lib objects, so the item itself is selected, not its name.
                libs.SelectedItem = libs.ItemsSource.Cast<Lib>().Single(l => l.仓库名称 == "门店仓");
                d.Click("保存");
                Assert.True(d.Showed("保存成功!"));
                Assert.True(d.WaitUntil(() => d.Top is MainView));
                Assert.True((bool)d.Records("SysSetting")[0]["is连锁模式"]);
                // The chosen warehouse's ID is kept in the global settings.
                Assert.Equal(2, global_Set.Instance.ChainModeLibID);
            }
        }

        [Fact]
        public void J7_注销卡号_验证卡号后止于授权服务的拒绝()
        {
            using (var d = AppDriver.SignIn())
            {
                OpenSetting(d, "系统设置");
                d.Click("注销卡号");
                var dialog = Dialog(d);
                Assert.IsType<CheckCardPassView>(dialog);
                d.Click("验证", dialog);
                // Empty card number and password are refused.
                Assert.True(d.Showed("卡号或密码不能为空!"));
                Entry(d, "请输入当前登录的卡号", dialog).Text = "OTHER";
                Entry(d, "请输入当前卡号的密码", dialog).Text = "1";
                d.Click("验证", dialog);
                // A card number other than the signed-in card is refused.
                Assert.True(d.Showed("请输入当前登录的卡号!"));
                Entry(d, "请输入当前登录的卡号", dialog).Text = AppDriver.Card;
                d.Click("验证", dialog);
                // With the signed-in card number, the refusal message from the card request is
                // shown.
                Assert.True(d.Showed(StandIn.Store.CardRefusal));
                // The same dialog stays open after the refusal.
                Assert.Same(dialog, Dialog(d));
                // The signed-in card is unchanged, so nothing was deregistered.
                Assert.Equal(AppDriver.Card, global_Set.Instance.NowUserCardID);
            }
        }

        [Fact]
        public void J58_打印设置()
        {
            // printerConfig is process-wide state, so it is saved and restored in finally to leave
            // it unchanged for other tests even when an assertion fails.
            var saved = global_Set.Instance.printerConfig;
            try
            {
                using (var d = AppDriver.SignIn())
                {
                    OpenSetting(d, "打印设置");
                    // The printer picker's items are PrintSetting objects, and the selected one is
                    // named Printer.
                    Assert.Equal("Printer", ((PrintSetting)d.Find<Picker>(p => p.Title == "打印机").SelectedItem).打印机名称);
                    d.Find<Picker>(p => p.Title == "纸型").SelectedItem = "POS机纸宽80MM";
                    Entry(d, "表头").Text = "欢迎光临";
                    d.Click("保存");
                    Assert.True(d.Showed("保存成功"));
                    Assert.True(d.WaitUntil(() => d.Top is MainView));
                    var config = global_Set.Instance.printerConfig;
                    Assert.Equal("Printer", config.打印机.打印机名称);
                    Assert.Equal("POS机纸宽80MM", config.纸型);
                    Assert.Equal("欢迎光临", config.表头);
                }
            }
            finally { global_Set.Instance.printerConfig = saved; }
        }

        [Fact]
        public void J59_关于_调试日志复制()
        {
            // Recording the start time lets the call log be filtered to calls made since this test
            // began.
            var start = System.DateTime.Now;
            using (var d = AppDriver.SignIn())
            {
                OpenSideMenu(d, "关于");
                Assert.NotNull(d.Find<Label>(l => l.Text == "账套：" + AppDriver.ZhangTao));
                Assert.NotNull(d.Find<Label>(l => l.Text == "客户端编号：" + global_Set.Instance.HardwareNumber));
                Assert.NotNull(d.Find<Label>(l => l.Text == "软件版本：3.81"));
                d.Click("调试日志");
                var log = d.Find<Label>(root: Dialog(d));
                // The log label shows the newest error log text.
                Assert.Equal(global_Set.Instance.NewestErrorLog, log.Text);
                // The start's refused card request is the newest error; each call of this start is in the call log.
                Assert.Contains(StandIn.Store.CardRefusal, log.Text);
                // The dialog's list holds InterNetNote entries; only entries from this start are
                // kept, and their call details are compared.
                var calls = Items(d.Find<ListView>(root: Dialog(d))).Cast<InterNetNote>().Where(n => n.date调用时间 >= start).Select(n => n.str调用详细).ToList();
                Assert.Contains(calls, c => c.StartsWith("get_init_cache_by_cardName("));
                Assert.Contains(calls, c => c.StartsWith("operator_LoadCache("));
                // Tapping the log label copies its text to the clipboard.
                AppDriver.Tap(log);
                Assert.True(d.Showed("已复制到剪切板"));
                Assert.Equal(global_Set.Instance.NewestErrorLog, Xamarin.Essentials.Clipboard.Text);
            }
        }

        [Fact]
        public void J60_购买软件与联系客服()
        {
            using (var d = AppDriver.SignIn())
            {
                OpenSideMenu(d, "购买软件");
                d.Click("销售QQ");
                Assert.True(d.Showed("已复制到剪切板"));
                // The sales contact number is copied to the clipboard.
                Assert.Equal("123456789", Xamarin.Essentials.Clipboard.Text);
                Pause();
                d.Click("淘宝店铺");
                Assert.True(d.WaitUntil(() => d.Top is MyWebViewPageView));
                // The web view page opens on the shop address.
                Assert.Equal("https://shop.vendor.example/", ((UrlWebViewSource)d.Find<WebView>().Source).Url);

                // Two windows are open, the buy page and the web view, so closing both returns to
                // the home page before its side menu is used.
                Service_界面跳转.CloseWindows().Wait();
                Service_界面跳转.CloseWindows().Wait();
                Pause();
                OpenSideMenu(d, "联系客服");
                Assert.True(d.Top is LianXiKeFuView);
            }
        }

        [Fact]
        public void J61_到期提醒_在登录页弹出()
        {
            // The driver stops at the login page without signing in.
            using (var d = AppDriver.OnLoginView())
            {
                // Only a passing card check hands on DaoQiTianShu; the licence stand-in refuses, so the test makes the call itself.
                DaoQiTiXingViewModel.到期提醒(45);
                // With 45 days left no reminder dialog is shown.
                Assert.False(d.Find<TopTitleButtonView>().IsShowDialog);
                // With 5 days left the reminder opens as a dialog on the login page.
                DaoQiTiXingViewModel.到期提醒(5);
                var dialog = Dialog(d);
                Assert.IsType<DaoQiTiXingView>(dialog);
                Assert.NotNull(d.Find<Label>(l => l.Text == "软件还有5天到期，请及时续费", dialog));
                // The "<" button closes the reminder and leaves the login page on top.
                d.Click("<");
                Assert.False(d.Find<TopTitleButtonView>().IsShowDialog);
                Assert.True(d.Top is LoginView);
                // The messages the driver saw shown include none reporting a failed dialog or
                // title control.
                Assert.DoesNotContain(d.Shown, s => s.Contains("弹出小型自定义输入框失败") || s.Contains("标题控件"));
            }
        }
    }
}
