using System;
using System.Collections.Generic;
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
    /// Statistics, receivables and payables, cash, points (J47–J56), worked from MainView's tabs.
    /// </summary>
    public class FinanceTests
    {
        /// <summary>Taps the entry with this title in MainView's tabs (ShowWindows ignores a second window within 1 s).</summary>
        static T Open<T>(AppDriver d, string title) where T : Page
        {
            // Without this pause the tap can fall inside that one-second gap, and the wait below
            // then times out with the page never opened.
            Thread.Sleep(1100);
            var main = (MainView)Application.Current.MainPage;
            // Each tab gets Appearing as if shown before its ListView's items are read; tabs
            // without the title are skipped, so the first tab listing it is the one used.
            foreach (var tab in main.Children.OfType<MenuTabView>())
            {
                ((IPageController)tab).SendAppearing();
                var list = d.Find<ListView>(root: tab);
                var index = list.ItemsSource.Cast<MenuButtonRight>().ToList().FindIndex(m => m.Title == title);
                if (index < 0) continue;
                main.CurrentPage = tab;
                list.NotifyRowTapped(index, null);
                // On failure, the message lists everything shown so far, so a refusal toast
                // explains why no window opened.
                Assert.True(d.WaitUntil(() => d.Top is T), title + " did not open: " + string.Join(" | ", d.Shown));
                return (T)d.Top;
            }
            throw new Exception("no menu entry " + title);
        }

        /// <summary>Picks the row of the list that matches (its ItemSelected handler runs).</summary>
        static void Pick(AppDriver d, ListView list, Func<dynamic, bool> match, bool window = true)
        {
            // The pause is needed only when the selection opens a window; callers pass false for
            // picks that open a dialog inside the page.
            if (window) Thread.Sleep(1100);
            // Setting SelectedItem fires the list's ItemSelected handler; First throws when no row
            // matches, which fails the test at this point.
            list.SelectedItem = list.ItemsSource.Cast<object>().First(x => match(x));
        }

        /// <summary>
        /// Gives one ViewCell per item, by index, from the list's templated items; the cast fails
        /// if the template makes another kind of cell.
        /// </summary>
        static List<ViewCell> Cells(ListView list) =>
            list.ItemsSource.Cast<object>().Select((x, i) => (ViewCell)((ITemplatedItemsView<Cell>)list).TemplatedItems[i]).ToList();

        /// <summary>Waits until the list on the top page has n rows.</summary>
        static bool Rows(AppDriver d, int n) => d.WaitUntil(() => Cells(d.Find<ListView>()).Count == n);

        /// <summary>
        /// Reads an account's stored amount from the server; Single throws unless exactly one
        /// account has that name.
        /// </summary>
        static decimal Balance(AppDriver d, string account) => (decimal)d.Records("FinanceZiChan").Single(r => (string)r["名称"] == account)["金额"];

        /// <summary>
        /// Polls the top page for a label whose text is exactly this, so partial text does not
        /// match, for up to WaitUntil's default five seconds.
        /// </summary>
        static bool Shows(AppDriver d, string text) => d.WaitUntil(() => AppDriver.Descendants(d.Top).OfType<Label>().Any(l => l.Text == text));

        [Fact]
        public void J47_JinXiaoCun_statistics_of_the_last_month()
        {
            using (var d = AppDriver.SignIn())
            {
                // Baselines are read from the server before anything is added: seeded tickets
                // dated from midnight one month ago onwards.
                var from = DateTime.Now.Date.AddMonths(-1);
                var seeded = d.Records("PiaoOut").Where(r => (DateTime)r["日期"] >= from).ToList();
                // Only purchase-type inbound tickets add to the purchase total.
                var bought = d.Records("PiaoIn").Where(r => (DateTime)r["日期"] >= from && (string)r["入库方式"] == "采购入库").Sum(r => (decimal)r["入库金额"]);
                // Through the app: a purchase of 18 矿泉水 at 1, a sale of 4 绿茶 at 3 (cost 2 each), and a draft sale, which does not count.
                d.Open<KaiDanView>("采购入库");
                // Window returns once a page other than the ticket list is on top, which is the
                // new ticket.
                d.Window(() => d.Click("新增"));
                PurchaseTests.FillTicket(d, "清泉饮品批发", "矿泉水", "18");
                d.Click("审核");
                Assert.True(d.Showed("审核成功"));
                d.Home();
                SalesTests.Sell(d, "LC", "4");
                // This sale, passed false, must be stored as a draft, as the next line checks, and
                // so must not change any total.
                SalesTests.Sell(d, "LC", "1", false);
                Assert.Equal("草稿", (string)d.Records("PiaoOut").Last()["票状态"]);

                var page = Open<JinXiaoCunView>(d, "进销存统计");
                // Worked: the audited sale of 4 at 3 adds 12 to sales; at cost 2 each, profit adds
                // (3 − 2) × 4 = 4; the purchase of 18 at 1 adds 18; the draft adds nothing. The
                // "0.##" format shows 12.00 as "12".
                Assert.True(Shows(d, "销售金额：" + (seeded.Sum(r => (decimal)r["销售金额"]) + 12).ToString("0.##")));
                Assert.True(Shows(d, "利润：" + (seeded.Sum(r => (decimal)r["利润"]) + 4).ToString("0.##")));
                Assert.True(Shows(d, "采购金额：" + (bought + 18).ToString("0.##")));
                Assert.True(d.Find<Label>(l => l.Text != null && l.Text.StartsWith("利润：")).IsVisible);

                // 查询 for one warehouse
                var vm = (JinXiaoCunViewModel)page.BindingContext;
                // Picks the warehouse through the picker bound to the view model's list, then
                // queries; no sales are expected in that warehouse.
                d.Find<Picker>(p => p.ItemsSource == vm.Libs).SelectedItem = vm.Libs.First(l => l.仓库名称 == "门店仓");
                d.Click("查询");
                Assert.True(Shows(d, "销售金额：0"));
            }
        }

        [Fact]
        public void J47_cost_and_profit_hidden_without_right_304()
        {
            using (var d = AppDriver.SignIn("营业员", "123"))
            {
                Open<JinXiaoCunView>(d, "进销存统计");
                // Signed in as the second operator, the profit and cost labels still exist on the
                // page but must be invisible.
                Assert.False(d.Find<Label>(l => l.Text != null && l.Text.StartsWith("利润：")).IsVisible);
                Assert.False(d.Find<Label>(l => l.Text != null && l.Text.StartsWith("成本金额：")).IsVisible);
            }
        }

        [Fact]
        public void J48_sales_charts_by_day_and_month()
        {
            using (var d = AppDriver.SignIn())
            {
                // Today's sale of 4 绿茶 at 3 (profit 4) shows as today's bar and in this month's.
                SalesTests.Sell(d, "LC", "4");
                Open<CharBarDayView>(d, "日销售曲线");
                Assert.True(Shows(d, "日销售额"));
                // Each Shows polls on its own, so today's day label and the 12 just sold only have
                // to appear somewhere on the page.
                Assert.True(Shows(d, DateTime.Today.Day + "日") && Shows(d, "12"));
                // Closes the day chart so the month chart opens from MainView.
                Service_界面跳转.CloseWindows().Wait();

                Open<CharBarMonthView>(d, "月销售曲线");
                // The month label uses the two-digit month form.
                Assert.True(Shows(d, DateTime.Today.ToString("MM") + "月") && Shows(d, "12"));
                Assert.True(Shows(d, "月利润额") && Shows(d, "4"));
            }
        }

        [Fact]
        public void J49_receive_a_customer_payment_on_owed_tickets_and_see_the_record()
        {
            using (var d = AppDriver.SignIn())
            {
                Open<YingShou_GuKeManagerView>(d, "应收管理");
                // Only one customer owes; picking it opens its ticket list with one owed ticket.
                Assert.Equal("张三超市", d.Find<ListView>().ItemsSource.Cast<CustomerQuery>().Single().顾客名称);
                Pick(d, d.Find<ListView>(), c => c.顾客名称 == "张三超市");
                Assert.True(d.WaitUntil(() => d.Top is YingShou_PiaoManagerView) && Rows(d, 1));

                // nothing ticked: no payment window
                Thread.Sleep(1100);
                // Paused first, so that a missing window can only be due to no ticket being
                // ticked; the payment page must stay closed for 1.5 s.
                d.Click("收款");
                Assert.False(d.WaitUntil(() => d.Top is YingShou_ShouKuanView, 1500));
                // Ticks the first row by running its checkbox's tap gestures.
                AppDriver.Tap(d.Find<Frame.CheckBox>(root: Cells(d.Find<ListView>())[0].View));
                d.Click("收款");
                Assert.True(d.WaitUntil(() => d.Top is YingShou_ShouKuanView));
                // The ticked ticket owes 200, which also fills the received-amount entry found
                // next.
                Assert.True(Shows(d, "应收金额：200"));

                // more than owed is refused
                var received = d.Find<Entry>(e => e.Text == "200");
                received.Text = "250";
                // More than the 200 owed brings a warning and resets the entry to 0.
                Assert.True(d.Showed("收款额输入不正确"));
                Assert.Equal("0", received.Text);

                received.Text = "150";
                // Receiving 150 leaves 200 − 150 = 50 owing.
                Assert.True(Shows(d, "剩余应收：50"));
                d.Click("审核收款");
                Assert.True(d.WaitUntil(() => d.Top is YingShou_GuKeManagerView));
                // After auditing, no Busy record may remain; one payment is stored for ticket 201
                // and customer 2, and cash rises by 150 to 1150.
                Assert.Empty(d.Records("Busy"));
                var paid = d.Records("ShouFuKuan").Single();
                Assert.Equal(150m, (decimal)paid["总金额"]);
                Assert.Equal(201, (int)paid["票明细"][0]["票ID"]);
                Assert.Equal(2, (int)paid["顾客ID"]);
                Assert.Equal(1150m, Balance(d, "现金"));

                // the ticket owes what is left; 收款纪录 from the ticket window's menu, opened by the title bar's text menu
                Pick(d, d.Find<ListView>(), c => c.顾客名称 == "张三超市");
                Assert.True(d.WaitUntil(() => d.Top is YingShou_PiaoManagerView) && Rows(d, 1));
                Assert.Equal(50m, ((YingShou_PiaoManagerViewModel)d.Top.BindingContext).piaoOuts.Single().欠款额);
                Thread.Sleep(1100);
                // Two taps: 收款记录 is the title bar button and 收款纪录 is the menu entry it shows; the
                // two texts differ in one character.
                d.Click("收款记录");
                d.Click("收款纪录");
                Assert.True(d.WaitUntil(() => d.Top is YingShou_ShouKuanJiLuView));
                var record = ((YingShou_ShouKuanJiLuViewModel)d.Top.BindingContext).customerYingShous.Single();
                Assert.Equal(150m, record.金额);
                Assert.Equal("现金", record.付款方式);
                Assert.Equal("管理员", record.操作员);
            }
        }

        [Fact]
        public void J50_pay_a_supplier_on_payable_tickets()
        {
            using (var d = AppDriver.SignIn())
            {
                // Keeps the supplier list's view model, so the test can later watch it empty once
                // the only payable ticket is paid.
                var list = (YingFu_SupplierManagerViewModel)Open<YingFu_SupplierManagerView>(d, "应付管理").BindingContext;
                Assert.Equal("清泉饮品批发", list.suppliers.Single().名称);
                Pick(d, d.Find<ListView>(), s => s.名称 == "清泉饮品批发");
                Assert.True(d.WaitUntil(() => d.Top is YingFu_PiaoManagerView) && Rows(d, 1));
                AppDriver.Tap(d.Find<Frame.CheckBox>(root: Cells(d.Find<ListView>())[0].View));
                Thread.Sleep(1100);
                d.Click("付款");
                Assert.True(d.WaitUntil(() => d.Top is YingFu_ShouKuanView));
                Assert.True(Shows(d, "应付金额：300"));

                // a ticket with nothing paid and no discount is refused
                var pay = d.Find<Entry>(e => e.Text == "300");
                pay.Text = "0";
                d.Click("审核付款");
                // Paying 0 with no discount is refused and no payment record is stored.
                Assert.True(d.Showed("付款额和优惠额不能同时为0"));
                Assert.Empty(d.Records("ShouFuKuan"));

                pay.Text = "300";
                d.Click("审核付款");
                Assert.True(d.WaitUntil(() => d.Top is YingFu_SupplierManagerView));
                Assert.Empty(d.Records("Busy"));
                var paid = d.Records("ShouFuKuan").Single();
                Assert.Equal(300m, (decimal)paid["总金额"]);
                Assert.Equal("现金", (string)paid["收款明细"][0]["付款方式"]);
                Assert.Equal(2, (int)paid["供应商ID"]);
                // Paying the full 300 takes cash from 1000 to 700, and the supplier drops out of
                // the kept list.
                Assert.Equal(700m, Balance(d, "现金"));
                Assert.True(d.WaitUntil(() => list.suppliers.Count == 0));
            }
        }

        [Fact]
        public void J49_J50_without_the_payment_history_right_the_ticket_lists_offer_no_history_button()
        {
            using (var d = AppDriver.OnLoginView())
            {
                d.Server.Store.Handle("save_OperatorRight", new JObject { ["operatorID"] = 2, ["rights"] = new JArray(new JObject { ["权限ID"] = 309, ["Is是否有权限"] = false }) });
                d.Login("营业员", "123");
                Assert.True(d.WaitUntil(() => Application.Current.MainPage is MainView));

                Open<YingShou_GuKeManagerView>(d, "应收管理");
                Pick(d, d.Find<ListView>(), c => c.顾客名称 == "张三超市");
                Assert.True(d.WaitUntil(() => d.Top is YingShou_PiaoManagerView) && Rows(d, 1));
                // The history button is found by its StyleId; it stays on the page but is hidden.
                Assert.False(d.Find<Button>(b => b.StyleId == "liebiao.png").IsVisible);

                // Home closes back to MainView so the second menu entry can open.
                d.Home();
                Open<YingFu_SupplierManagerView>(d, "应付管理");
                Pick(d, d.Find<ListView>(), s => s.名称 == "清泉饮品批发");
                Assert.True(d.WaitUntil(() => d.Top is YingFu_PiaoManagerView) && Rows(d, 1));
                Assert.False(d.Find<Button>(b => b.StyleId == "liebiao.png").IsVisible);
            }
        }

        [Fact]
        public void J51_take_a_customer_prepayment()
        {
            using (var d = AppDriver.SignIn())
            {
                var list = (YuShou_GukeManagerViewModel)Open<YuShou_GukeManagerView>(d, "预收管理").BindingContext;
                Pick(d, d.Find<ListView>(), c => c.顾客名称 == "张三超市");
                Assert.True(d.WaitUntil(() => d.Top is YuShou_ShouKuanView) && Shows(d, "张三超市"));

                d.Click("收款");
                // An empty amount is refused with a message and the page stays open.
                Assert.True(d.Showed("收款金额不能为零"));

                // The amount entry is found by its StyleId, the payer and receiver fields by their
                // placeholders.
                d.Named<Entry>("txt_收款金额").Text = "500";
                d.Find<Entry>(e => e.Placeholder == "付款人").Text = "张三";
                d.Find<Entry>(e => e.Placeholder == "收款人").Text = "李四";
                d.Click("收款");
                Assert.True(d.WaitUntil(() => d.Top is YuShou_GukeManagerView));
                var paid = d.Records("ShouFuKuan").Single();
                Assert.Equal(500m, (decimal)paid["总金额"]);
                Assert.Equal(2, (int)paid["顾客ID"]);
                Assert.Equal("张三", (string)paid["付款人"]);
                Assert.Equal("李四", (string)paid["收款人"]);
                // Cash goes 1000 + 500 = 1500, and customer 2 in the kept list shows the 500
                // prepaid.
                Assert.Equal(1500m, Balance(d, "现金"));
                Assert.True(d.WaitUntil(() => list.customers.Single(c => c.顾客ID == 2).预收款 == 500));
            }
        }

        [Fact]
        public void J52_cash_overview_daily_journal_detail_and_void()
        {
            using (var d = AppDriver.SignIn())
            {
                var page = Open<ZiJinGuanLiView>(d, "资金管理");
                // Both starting account balances, 1000 and 5000, appear on the overview.
                Assert.True(Shows(d, "1000") && Shows(d, "5000"));

                d.Click("流水");
                var vm = (ZiJinGuanLiViewModel)page.BindingContext;
                // Setting the picker's date reloads the journal; the chosen month holds one seeded
                // row, a rent expense.
                d.Find<DatePicker>().Date = new DateTime(2026, 12, 1);
                Assert.True(d.WaitUntil(() => vm.ZiJinLiuShuis.Count == 1));
                var list = d.Find<ListView>();
                Assert.Equal("房租", Cells(list)[0].View.LogicalChildren.OfType<Label>().First().Text);

                // Picking the row opens its detail as a dialog, so there is no window pause;
                // CloseDialog shuts it.
                Pick(d, list, x => x.费用记录ID == 1, false);
                Assert.True(Shows(d, "备注：十二月房租"));
                Service_界面跳转.CloseDialog().Wait();

                // Runs the cell's void context action directly with parameter 1; the server marks
                // the row voided and the journal drops it.
                Cells(list)[0].ContextActions.Single(m => m.Text == "作废").Command.Execute(1);
                Assert.True(d.Showed("已作废!"));
                Assert.Equal("是", (string)d.Records("ZiJinLiuShui").Single(r => (int)r["费用记录ID"] == 1)["已作废"]);
                Assert.True(d.WaitUntil(() => vm.ZiJinLiuShuis.Count == 0));

                // the void gave the rent back; the detail is counted from the stock, the tickets' debts and the accounts
                d.Click("资产");
                // With the rent voided, the account reads 1300, so the rent given back was 1300 −
                // 1000 = 300.
                Assert.True(Shows(d, "1300") && Shows(d, "查看更多详细资产"));
                AppDriver.Tap(d.Find<Label>(l => l.Text == "查看更多详细资产"));
                // Stock value is quantity times purchase price over every NowLib record. The total
                // adds both accounts and the stock, plus the 200 a customer owes, less the 300
                // owed to the supplier.
                var stock = d.Records("NowLib").Sum(r => (decimal)r["数量"] * (decimal)r["进价"]);
                Assert.True(Shows(d, stock.ToString("0.##")) && Shows(d, (1300 + 5000 + stock + 200 - 300).ToString("0.##")));
            }
        }

        [Fact]
        public void J53_record_income_from_the_tab()
        {
            using (var d = AppDriver.SignIn())
            {
                Open<JingYingFenLeiListView>(d, "记收入");
                Pick(d, d.Find<ListView>(), f => f.名称 == "其他收入");
                Assert.True(d.WaitUntil(() => d.Top is IncomeOrPayView) && Shows(d, "经营分类：其他收入"));

                d.Click("保存");
                // A zero amount is refused before saving.
                Assert.True(d.Showed("金额不能为零"));

                d.Named<Entry>("txt_金额").Text = "88";
                d.Click("保存");
                // Saving from the tab returns to MainView; the row carries its category and the
                // cash account, and cash reads 1000 + 88 = 1088.
                Assert.True(d.WaitUntil(() => d.Top is MainView));
                var row = d.Records("ZiJinLiuShui").Single(r => (decimal)r["金额"] == 88);
                Assert.Equal("其他收入", (string)row["经营分类"]);
                Assert.Equal("现金", (string)row["资产分类"]);
                Open<ZiJinGuanLiView>(d, "资金管理");
                Assert.True(Shows(d, "1088"));
            }
        }

        [Fact]
        public void J53_expense_from_cash_management_refreshes_its_journal()
        {
            using (var d = AppDriver.SignIn())
            {
                var page = Open<ZiJinGuanLiView>(d, "资金管理");
                d.Click("流水");
                var vm = (ZiJinGuanLiViewModel)page.BindingContext;
                // Paused so the expense window is not ignored under the one-second rule.
                Thread.Sleep(1100);
                AppDriver.Tap(d.Find<Menubutton>(m => m.Title == "记支出"));
                Assert.True(d.WaitUntil(() => d.Top is JingYingFenLeiListView));
                // The category list serves both income and expense; its title shows that it was
                // opened for an expense.
                Assert.Equal("请选择支出项", ((ViewModelBase)d.Top.BindingContext).Title);
                Pick(d, d.Find<ListView>(), f => f.名称 == "房租");
                Assert.True(d.WaitUntil(() => d.Top is IncomeOrPayView) && Shows(d, "经营分类：房租"));
                d.Named<Entry>("txt_金额").Text = "66";
                d.Click("保存");
                // Saving returns to the cash page itself, whose journal must pick up the new row;
                // cash reads 1000 − 66 = 934.
                Assert.True(d.WaitUntil(() => d.Top == page));
                Assert.True(d.WaitUntil(() => vm.ZiJinLiuShuis.Any(r => r.金额 == 66)));
                d.Click("资产");
                Assert.True(Shows(d, "934"));
            }
        }

        [Fact]
        public void J54_record_a_transfer_between_accounts()
        {
            using (var d = AppDriver.SignIn())
            {
                var page = Open<ZiJinGuanLiView>(d, "资金管理");
                AppDriver.Tap(d.Find<Menubutton>(m => m.Title == "记流转"));
                // 记流转 opens a dialog on the same top page rather than a new window, so it is found
                // there and needs no pause.
                var dialog = d.Find<JiLiuZhuanView>();
                var vm = (JiLiuZhuanViewModel)dialog.BindingContext;
                // Both pickers at index 0 name the same account, which must be refused.
                d.Named<Picker>("Picker_从", dialog).SelectedIndex = 0;
                d.Named<Picker>("Picker_到", dialog).SelectedIndex = 0;
                d.Named<Entry>("txt_金额", dialog).Text = "100";
                d.Click("保存", dialog);
                Assert.True(d.Showed("转出和转入账户不能相同"));

                d.Named<Picker>("Picker_到", dialog).SelectedItem = vm.资产s.First(z => z.名称 == "工商银行");
                d.Click("保存", dialog);
                Assert.True(d.Showed("保存成功"));
                // The stored row moves 100 from account ID 1 to ID 2; the dialog closes, and the
                // balances read 1000 − 100 = 900 and 5000 + 100 = 5100.
                var row = d.Records("ZiJinLiuShui").Single(r => (int?)r["到资产分类ID"] == 2);
                Assert.Equal(1, (int)row["从资产分类ID"]);
                Assert.Equal(100m, (decimal)row["金额"]);
                Assert.False(d.Find<TopTitleButtonView>(root: page).IsShowDialog);
                d.Click("资产");
                Assert.True(Shows(d, "900") && Shows(d, "5100"));
            }
        }

        [Fact]
        public void J55_customer_points_history_adjust_and_redeem()
        {
            using (var d = AppDriver.SignIn())
            {
                var page = Open<JiFenGuanLiView>(d, "积分管理");
                d.Click("积分调整");
                // Adjusting with no customer chosen is refused.
                Assert.True(d.Showed("请选择顾客!"));

                d.Click("选择顾客");
                // The customer picker is a dialog on the same page, so its list is searched under
                // its own view.
                Pick(d, d.Find<ListView>(root: d.Find<SelectCustomerView>()), c => c.顾客名称 == "张三超市", false);
                Assert.True(Shows(d, "积分：200"));

                d.Click("积分调整");
                var adjust = d.Find<JiFenTiaoZhengView>();
                d.Click("确定", adjust);
                // A zero adjustment is refused; 50 then takes 200 to 250.
                Assert.True(d.Showed("调整积分为零"));
                d.Named<Entry>("txt_调整积分", adjust).Text = "50";
                d.Click("确定", adjust);
                Assert.True(Shows(d, "积分：250"));

                d.Click("积分兑现");
                var redeem = d.Find<JiFenDuiXianView>();
                d.Click("确定", redeem);
                // Redeeming fewer than one unit is refused; 2 units use 100 points, so 250 − 100 =
                // 150.
                Assert.True(d.Showed("兑现数量不能小于1"));
                d.Named<Entry>("txt_兑现数量", redeem).Text = "2";
                Assert.True(Shows(d, "使用积分：100"));
                d.Click("确定", redeem);
                Assert.True(Shows(d, "积分：150"));

                var history = ((JiFenGuanLiViewModel)page.BindingContext).JiFenBianHuas;
                // The history holds exactly the two changes, and the server's customer 2 carries
                // the final 150.
                Assert.Equal(2, history.Count);
                Assert.Equal(150m, (decimal)d.Records("Customer").Single(c => (int)c["顾客ID"] == 2)["积分"]);
            }
        }

        [Fact]
        public void J56_points_redemption_settings_add_and_delete()
        {
            using (var d = AppDriver.SignIn())
            {
                var page = Open<SetJiFenDuiXianView>(d, "积分兑现设置");
                var vm = (SetJiFenDuiXianViewModel)page.BindingContext;
                // One redemption setting exists at the start.
                Assert.Single(vm.SetJiFens);

                d.Click("新增");
                var edit = d.Find<EditSetJiFenDuiXianView>();
                d.Named<Entry>("txt_兑现商品", edit).Text = "雨伞";
                d.Named<Entry>("txt_消耗积分", edit).Text = "80";
                d.Click("保存", edit);
                Assert.True(d.Showed("保存积分设置资料成功"));
                // Saving adds the new setting, making 2, and the server stores its points cost.
                Assert.True(d.WaitUntil(() => vm.SetJiFens.Count == 2));
                Assert.Equal(80m, (decimal)d.Records("SetJiFen").Single(r => (string)r["兑现商品"] == "雨伞")["消耗积分"]);

                // Picking the other row opens the edit view, whose 删除 removes it on the server,
                // and the list goes back to one.
                Pick(d, d.Find<ListView>(), s => s.兑现商品 == "保温杯", false);
                d.Click("删除", d.Find<EditSetJiFenDuiXianView>());
                Assert.True(d.Showed("删除积分设置资料成功"));
                Assert.DoesNotContain(d.Records("SetJiFen"), r => (string)r["兑现商品"] == "保温杯");
                Assert.True(d.WaitUntil(() => vm.SetJiFens.Count == 1));
            }
        }
    }
}
