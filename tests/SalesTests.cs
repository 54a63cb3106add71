/*
 * Drives the sales ticket and sales return screens end to end and checks the records the
 * in-process server keeps as JObjects. A typical path runs OpenMenu to reach a 开单 entry, then
 * either 新增 with ChooseCustomer and AddGoods, or Seed writing a ticket straight through the server
 * handlers followed by OpenTicket, then OpenPayment and 审核收款, and finally reads Piao, Of and State
 * against the stored records. Pause is placed before each tap that opens a window, so the app does
 * not drop it as a double tap. Sell is internal so the query tests can make today's sales through
 * the app. The printer tests swap a global printer configuration and restore it when they finish.
 */
using System.Collections;
using System.Linq;
using System.Threading;
using Business;
using Frame;
using Newtonsoft.Json.Linq;
using Stock;
using Stubs;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Sales tickets and sales returns (J25–J28) and the serial numbers of a line (J30).
    /// </summary>
    public class SalesTests
    {
        /// <summary>
        /// The failure message lists everything the app has shown so far, joined by |, to show
        /// which message came instead.
        /// </summary>
        static void Saw(AppDriver d, string text) => Assert.True(d.Showed(text), "not shown: " + text + ": " + string.Join(" | ", d.Shown));

        /// <summary>Taps 审核 in the editor and waits until the payment window has loaded (payment methods, amount due).</summary>
        static void OpenPayment(AppDriver d)
        {
            // 审核 opens the payment window, so it needs the same one-second gap as any other
            // window.
            Pause();
            d.Click("审核");
            // The payment window counts as loaded once a payment method is selected and the amount
            // entry is prefilled with the amount due, e.g. an entry of 12 against the label
            // 应收金额：12.
            Assert.True(d.WaitUntil(() => d.Top is PayOutLibView && d.Named<Picker>("picker_付款方式").SelectedItem != null
                && "应收金额：" + d.Named<Entry>("txt_收款金额").Text == d.Named<Label>("lbl_应收").Text), string.Join(" | ", d.Shown));
            Thread.Sleep(300);
        }

        /// <summary>Shows a barcode to the open camera page.</summary>
        static void Scan(AppDriver d, string code)
        {
            Assert.True(d.WaitUntil(() => d.Top is CustomScanPage));
            // Encodes the code as a 400 × 100 CODE_128 image and passes its pixels straight to the
            // scanner's Analyze, as though the camera had seen it.
            var pixels = new ZXing.BarcodeWriterPixelData { Format = ZXing.BarcodeFormat.CODE_128, Options = { Width = 400, Height = 100 } }.Write(code);
            ((CustomScanPage)d.Top).zxing.Analyze(pixels.Pixels, pixels.Width, pixels.Height);
        }

        /// <summary>Opens an entry of the 开单 tab as the user taps it.</summary>
        static void OpenMenu(AppDriver d, string title)
        {
            Pause();
            // Switches MainView to its 开单 tab and raises Appearing on it, so the page builds its
            // menu list as it would when shown.
            var main = (MainView)Application.Current.MainPage;
            var page = main.Children.First(p => p.Title == "开单");
            main.CurrentPage = page;
            ((IPageController)page).SendAppearing();
            var list = d.Find<ListView>(root: page);
            // The row tap is raised on the index of the entry whose title matches; the wait below
            // then checks that the top page's view model carries that title.
            var items = list.ItemsSource.Cast<MenuButtonRight>().ToList();
            list.NotifyRowTapped(items.FindIndex(m => m.Title == title), null);
            Assert.True(d.WaitUntil(() => d.Top.BindingContext is ViewModelBase vm && vm.Title == title), "not opened: " + title + ": " + string.Join(" | ", d.Shown));
        }

        /// <summary>A new window opens at most once a second (Service_界面跳转 drops quicker ones as double taps).</summary>
        static void Pause() => Thread.Sleep(1100);

        static IList Items(ListView list) => (IList)list.ItemsSource ?? new object[0];

        /// <summary>
        /// Entries are addressed by name, optionally inside a root such as the open dialog, so that
        /// identical names elsewhere are not matched.
        /// </summary>
        static void Type(AppDriver d, string name, string text, Element root = null) => d.Named<Entry>(name, root).Text = text;

        /// <summary>The small dialog open on the top page.</summary>
        static View Dialog(AppDriver d)
        {
            // The dialog is the content of the first ContentView whose grandparent is the
            // title-bar view; First throws when no dialog is open.
            var title = d.Find<TopTitleButtonView>();
            return AppDriver.Descendants(title).OfType<ContentView>().First(c => c.Parent?.Parent == title).Content;
        }

        /// <summary>Picks a customer in the editor's customer dialog.</summary>
        static void ChooseCustomer(AppDriver d, string name)
        {
            // The first grid with a gesture recognizer is the customer field; tapping it opens the
            // customer dialog.
            AppDriver.Tap(d.Find<Grid>(g => g.GestureRecognizers.Count > 0));
            var list = d.Named<ListView>("listview_顾客", Dialog(d));
            // The customer is chosen by setting the selected item, and First throws if no customer
            // has that name.
            list.SelectedItem = Items(list).Cast<CustomerQuery>().First(c => c.顾客名称 == name);
        }

        /// <summary>From the editor: 添加商品, search the picker, pick the first goods, set the quantity, 确定, 选好了.</summary>
        static void AddGoods(AppDriver d, string keyword, string quantity)
        {
            var editor = d.Top;
            Pause();
            d.Click("添加商品");
            Assert.True(d.WaitUntil(() => d.Top is PiaoOutSelectGoodsView));
            var search = d.Find<SearchView>();
            search.TextValue = keyword;
            d.Click("搜索", search);
            // The row height of 160 singles out the ticket goods list, as 150 does in the order
            // picker.
            var goods = d.Find<ListView>(l => l.RowHeight == 160);
            Assert.True(d.WaitUntil(() => Items(goods).Count == 1));
            goods.SelectedItem = Items(goods)[0];
            // Quantity and 确定 are looked up within the line dialog, so other entries with the same
            // name are not matched.
            Type(d, "txt_数量", quantity, Dialog(d));
            d.Click("确定", Dialog(d));
            d.Click("选好了");
            Assert.True(d.WaitUntil(() => d.Top == editor));
        }

        /// <summary>The ticket this test made (the last one stored) and its lines.</summary>
        static JObject Piao(AppDriver d) => d.Records("PiaoOut").Cast<JObject>().Last();

        /// <summary>
        /// Filters a collection's records by the ticket's 销售票ID; the nullable cast lets records
        /// lacking that field be skipped instead of throwing.
        /// </summary>
        static JObject[] Of(AppDriver d, string collection, JObject piao) => d.Records(collection).Cast<JObject>().Where(l => (int?)l["销售票ID"] == (int)piao["销售票ID"]).ToArray();

        /// <summary>A ticket of today (default: 张三超市, 2 × 绿茶 at 3) stored as the server stores it; approved when asked.</summary>
        static int Seed(AppDriver d, bool approved, string kind = "销售出库", decimal quantity = 2, int goods = 2, decimal price = 3, int customer = 2)
        {
            // 日期 is today in sortable format, so the ticket appears in today's lists, while 时间 is
            // fixed.
            var p = new JObject
            {
                ["piao"] = new JObject { ["顾客ID"] = customer, ["仓库ID"] = 1, ["销售方式"] = kind, ["业务员"] = "李四", ["日期"] = System.DateTime.Today.ToString("s"), ["时间"] = "2000-01-01T10:25:40" },
                ["zhangs"] = new JArray(new JObject { ["商品ID"] = goods, ["仓库ID"] = 1, ["数量"] = quantity, ["卖价"] = price, ["进价"] = 1, ["销售金额"] = quantity * price }),
            };
            // The save handler answers with the new ticket's ID under Result_Data.
            int id = (int)d.Server.Store.Handle("save_PiaoOut", p)["Result_Data"];
            // Approval pays the full amount: 总金额 and 收银 are both quantity × price, so nothing is
            // left owing.
            if (approved) d.Server.Store.Handle("shenHe_PiaoOut", new JObject { ["piaoID"] = id, ["shouKuanCanShu"] = new JObject { ["总金额"] = quantity * price, ["收银"] = quantity * price } });
            return id;
        }

        /// <summary>Opens the first ticket of a list (listview_News: drafts, listview_Olds: today's approved tickets) in its editor.</summary>
        static void OpenTicket(AppDriver d, string list)
        {
            var tickets = d.Named<ListView>(list);
            Assert.True(d.WaitUntil(() => Items(tickets).Count > 0));
            Pause();
            tickets.SelectedItem = Items(tickets)[0];
            // Sales and return tickets use different editor view models; the wait passes once
            // either has loaded its ticket, and otherwise it lists what was shown.
            Assert.True(d.WaitUntil(() => (d.Top.BindingContext as EditPiaoOutViewModel)?.outpiao != null || (d.Top.BindingContext as EditPiaoOutTuiHuoViewModel)?.outpiao != null), string.Join(" | ", d.Shown));
        }

        /// <summary>Opens the editor's title-bar menu and picks an entry.</summary>
        static void Menu(AppDriver d, string entry)
        {
            d.Click("liebiao.png");
            d.Click(entry, Dialog(d));
        }

        /// <summary>
        /// Returns null when no stored ticket has the ID, which is how tests detect deletion.
        /// </summary>
        static string State(AppDriver d, int id) => (string)d.Records("PiaoOut").Cast<JObject>().SingleOrDefault(p => (int)p["销售票ID"] == id)?["票状态"];

        /// <summary>From MainView: a new sales ticket for 张三超市 in 总仓 of one goods, open in its editor.</summary>
        static void StartTicket(AppDriver d, string keyword, string quantity)
        {
            OpenMenu(d, "销售出库");
            Pause();
            d.Click("新增");
            Assert.True(d.WaitUntil(() => d.Top is EditPiaoOutView));
            ChooseCustomer(d, "张三超市");
            // Chooses the first warehouse entry after the customer and before any goods are added.
            d.Find<Picker>(p => p.Title == "请选择仓库").SelectedIndex = 0;
            AddGoods(d, keyword, quantity);
        }

        /// <summary>From MainView: a sales ticket for 张三超市 in 总仓 of one goods, approved and paid in full (else left as a draft), then back to MainView.</summary>
        internal static void Sell(AppDriver d, string keyword, string quantity, bool approve = true)
        {
            StartTicket(d, keyword, quantity);
            if (approve)
            {
                // Sell pays through the full payment window flow, the same as a user would.
                OpenPayment(d);
                d.Click("审核收款");
                Saw(d, "审核销售票成功");
                Assert.True(d.WaitUntil(() => d.Top is PiaoOutView));
            }
            // In both cases it ends on the main page, so the caller can open a query next.
            d.Home();
        }

        [Fact]
        public void J25_销售出库_开票_审核收款()
        {
            using (var d = AppDriver.SignIn())
            {
                StartTicket(d, "LC", "4");
                // Four 绿茶 at 3 each give an amount of 12, which the payment window then shows as
                // due.
                Assert.Equal("金额：12", d.Find<Label>(l => l.Text != null && l.Text.StartsWith("金额")).Text);
                OpenPayment(d);
                Assert.Equal("应收金额：12", d.Named<Label>("lbl_应收").Text);
                d.Click("审核收款");
                Saw(d, "审核销售票成功");
                Assert.True(d.WaitUntil(() => d.Top is PiaoOutView));

                var piao = Piao(d);
                Assert.Equal("已收款", (string)piao["票状态"]);
                Assert.Equal("李四", (string)piao["业务员"]);
                // The stored line keeps quantity 4 and price 3, and one receipt of 12 belongs to
                // the ticket.
                var line = Of(d, "ZhangOut", piao).Single();
                Assert.Equal(4m, (decimal)line["数量"]);
                Assert.Equal(3m, (decimal)line["卖价"]);
                Assert.Equal(12m, (decimal)Of(d, "ShouFuKuan", piao).Single()["收银"]);
                // The 12 collected is booked to the 现金 account, expected to read 1012.
                Assert.Equal(1012m, (decimal)d.Records("FinanceZiChan").Single(r => (string)r["名称"] == "现金")["金额"]);
                // The approved ticket appears in today's approved list.
                Assert.True(d.WaitUntil(() => Items(d.Named<ListView>("listview_Olds")).Count == 1));
            }
        }
        [Fact]
        public void J26_销售票_复制_反审核_删除草稿()
        {
            using (var d = AppDriver.SignIn())
            {
                // The seeded ticket is approved, so it is the one in listview_Olds.
                int id = Seed(d, true);
                OpenMenu(d, "销售出库");
                OpenTicket(d, "listview_Olds");
                // Copying creates a new draft under its own ID that holds the same single line.
                Menu(d, "复制票");
                Assert.True(d.WaitUntil(() => d.Top is PiaoOutView));
                var copy = Piao(d);
                Assert.NotEqual(id, (int)copy["销售票ID"]);
                Assert.Equal("草稿", (string)copy["票状态"]);
                Assert.Single(Of(d, "ZhangOut", copy));

                // The copy is a draft, so the first approved ticket opened here is the seeded
                // original.
                OpenTicket(d, "listview_Olds");
                Menu(d, "反审核");
                // Unapproving returns the original to 草稿, so listview_News now holds two drafts.
                Assert.True(d.WaitUntil(() => State(d, id) == "草稿"));
                Assert.True(d.WaitUntil(() => d.Top is PiaoOutView));

                // Both are drafts now; the first draft opens editable, and 删除草稿 removes it.
                OpenTicket(d, "listview_News");
                // The first draft opens editable, and its ID is read from the editor because
                // either of the two drafts may be the one opened.
                Assert.True(((EditPiaoOutViewModel)d.Top.BindingContext).Is草稿票);
                int open = ((EditPiaoOutViewModel)d.Top.BindingContext).outpiao.销售票ID;
                Menu(d, "删除草稿");
                Saw(d, "删除草稿票成功");
                Assert.True(d.WaitUntil(() => State(d, open) == null));
                Assert.True(d.WaitUntil(() => d.Top is PiaoOutView));
                // the draft was locked when opened (销售单头) and is released with it (销售票)
                Assert.Empty(d.Records("Busy"));
            }
        }

        [Fact]
        public void J27_打印销售票和退货票()
        {
            // The printer configuration is global, so it is saved here and restored in finally for
            // the tests that follow.
            var config = global_Set.Instance.printerConfig;
            try
            {
                using (var d = AppDriver.SignIn())
                    {
                    // a draft approved in the app, paid in cash
                    Seed(d, false);
                    OpenMenu(d, "销售出库");
                    OpenTicket(d, "listview_News");
                    OpenPayment(d);
                    d.Click("审核收款");
                    Saw(d, "审核销售票成功");
                    Assert.True(d.WaitUntil(() => d.Top is PiaoOutView));
                    OpenTicket(d, "listview_Olds");
                    // With no printer configured, printing only asks for one to be set.
                    global_Set.Instance.printerConfig = null;
                    Menu(d, "打印");
                    Saw(d, "请先设置打印机");

                    // The ticket has no 备注; it prints as empty.
                    global_Set.Instance.printerConfig = new PrinterConfig { 纸型 = "58mm", 表头 = "示例商店", 表尾 = "谢谢惠顾", 是否显示顾客名称 = true, 是否显示付款方式 = true, 是否显示单据备注 = true };
                    // The printed list is cleared under a lock, so the count check below starts
                    // from zero.
                    lock (Phone.Printed) Phone.Printed.Clear();
                    Menu(d, "打印");
                    Assert.True(d.WaitUntil(() => Phone.Printed.Count == 1));
                    Assert.Contains("绿茶", Phone.Printed[0]);
                    Assert.Contains("张三超市", Phone.Printed[0]);
                    var time = (System.DateTime)Piao(d)["时间"];
                    // The time is printed as hour without padding and minute as two digits, e.g.
                    // 10:05, read back from the stored ticket.
                    Assert.Contains("时间 " + time.Hour + ":" + time.Minute.ToString("00"), Phone.Printed[0]);
                    Assert.Contains("付款方式 现金", Phone.Printed[0]);

                    // A return ticket prints the same way from its own editor (its missing 收款员 as empty), with the customer's prepaid balance.
                    d.Server.Store.Handle("shenHe_YuShou", new JObject { ["customerID"] = 2, ["yuShouKuan"] = new JObject { ["总金额"] = 88 } });
                    // An approved return of one unit, so its printout carries −1.
                    Seed(d, true, "销售退货", -1);
                    // Closing twice leaves the sales screens, so OpenMenu starts again from the
                    // main tabs.
                    Service_界面跳转.CloseWindows().Wait();
                    Service_界面跳转.CloseWindows().Wait();
                    OpenMenu(d, "销售退货");
                    OpenTicket(d, "listview_Olds");
                    Menu(d, "打印");
                    Assert.True(d.WaitUntil(() => Phone.Printed.Count == 2), string.Join(" | ", d.Shown));
                    Assert.Contains("-1", Phone.Printed[1]);
                    Assert.Contains("预收款余额 88元", Phone.Printed[1]);
                }
            }
            finally { global_Set.Instance.printerConfig = config; }
        }

        [Fact]
        public void J27_打印_新票没有商品时不打印()
        {
            using (var d = AppDriver.SignIn())
            {
                OpenMenu(d, "销售出库");
                Pause();
                d.Click("新增");
                Assert.True(d.WaitUntil(() => d.Top is EditPiaoOutView));
                // Printing a new ticket first saves it as a draft, which fails while it has no
                // goods.
                Menu(d, "打印");
                Saw(d, "保存草稿票失败。请添加商品");
            }
        }
        [Fact]
        public void J25_开票规则_数量_有明细不能换顾客()
        {
            using (var d = AppDriver.SignIn())
            {
                OpenMenu(d, "销售出库");
                Pause();
                d.Click("新增");
                Assert.True(d.WaitUntil(() => d.Top is EditPiaoOutView));
                Pause();
                d.Click("添加商品");
                Assert.True(d.WaitUntil(() => d.Top is PiaoOutSelectGoodsView));
                var goods = d.Find<ListView>(l => l.RowHeight == 160);
                Assert.True(d.WaitUntil(() => Items(goods).Count > 0));
                // With no search typed, 绿茶 is picked out of the full goods list by name.
                goods.SelectedItem = Items(goods).Cast<GoodsChoose>().First(g => g.品名 == "绿茶");
                Type(d, "txt_数量", "0", Dialog(d));
                d.Click("确定", Dialog(d));
                Saw(d, "数量应大于零");
                Type(d, "txt_数量", "1", Dialog(d));
                d.Click("确定", Dialog(d));
                // The first valid line shows as one item in the cart button.
                Assert.Equal("购物车(1)", d.Find<Button>(b => b.Text != null && b.Text.StartsWith("购物车")).Text);
                d.Click("选好了");
                Assert.True(d.WaitUntil(() => d.Top is EditPiaoOutView));
                // Once the ticket has a line, tapping the customer field is refused.
                AppDriver.Tap(d.Find<Grid>(g => g.GestureRecognizers.Count > 0));
                Saw(d, "有销售明细不允许切换顾客");
            }
        }

        [Fact]
        public void J25_忙状态_别的机器打开的票()
        {
            using (var d = AppDriver.SignIn())
            {
                int draft = Seed(d, false), done = Seed(d, true);
                foreach (var id in new[] { draft, done })
                    d.Server.Store.Handle("set_piao", new JObject { ["piaoID"] = id, ["piaoleixing"] = "销售单头", ["bjh"] = 99 });
                OpenMenu(d, "销售出库");
                var olds = d.Named<ListView>("listview_Olds");
                Assert.True(d.WaitUntil(() => Items(olds).Count == 1));
                olds.SelectedItem = Items(olds)[0];
                // The approved ticket refuses to open with one message, while the draft names the
                // machine using it.
                Saw(d, "这张票已经被打开");
                var news = d.Named<ListView>("listview_News");
                Assert.True(d.WaitUntil(() => Items(news).Count == 1));
                news.SelectedItem = Items(news)[0];
                Saw(d, "正被99号机使用");
                // Neither refusal opens an editor, so the list stays on top.
                Assert.True(d.Top is PiaoOutView);
            }
        }

        [Fact]
        public void J25_收款规则_负数_不许欠款_非现金找零()
        {
            using (var d = AppDriver.SignIn())
            {
                // Customer 1 is used for the payment rules, since it refuses a balance left owing.
                Seed(d, false, customer: 1);
                OpenMenu(d, "销售出库");
                OpenTicket(d, "listview_News");
                OpenPayment(d);
                // A negative payment is refused first.
                Type(d, "txt_收款金额", "-1");
                d.Click("审核收款");
                Saw(d, "收款金额不允许为负数");
                // Paying 5 of the 6 due would leave a debt, which this customer refuses.
                Type(d, "txt_收款金额", "5");
                d.Click("审核收款");
                Saw(d, "该顾客不允许欠款");
                var pay = d.Named<Picker>("picker_付款方式");
                // Paying 10 against 6 through 工商银行 would need change, which is refused for
                // non-cash methods.
                pay.SelectedItem = Items2(pay).First(f => f.名称 == "工商银行");
                Type(d, "txt_收款金额", "10");
                d.Click("审核收款");
                Saw(d, "非现金付款方式不允许找零");
                // None of the failed attempts approved the ticket, which stays a draft.
                Assert.Equal("草稿", (string)Piao(d)["票状态"]);
            }
        }

        /// <summary>
        /// The payment picker holds FinanceZiChan entries, so they are cast for searching by 名称.
        /// </summary>
        static System.Collections.Generic.IEnumerable<FinanceZiChan> Items2(Picker picker) => picker.ItemsSource.Cast<FinanceZiChan>();

        [Fact]
        public void J28_销售退货_开票_审核退款_反审核_删除()
        {
            using (var d = AppDriver.SignIn())
            {
                OpenMenu(d, "销售退货");
                Pause();
                d.Click("新增");
                Assert.True(d.WaitUntil(() => d.Top is EditPiaoOutTuiHuoView));
                ChooseCustomer(d, "张三超市");
                // A return line is entered with a negative quantity, and the app says it joins the
                // ticket only after the picker is left.
                AddGoods(d, "LC", "-2");
                Saw(d, "商品已经添加到待添加列表，退出选择商品界面后将添加到票");
                OpenPayment(d);
                Assert.True(d.Top is PayOutLibTuiHuoView);
                // −2 × 3 gives −6 due on the return.
                Assert.Equal("应收金额：-6", d.Named<Label>("lbl_应收").Text);
                // A refund is paid out: a typed amount turns negative.
                Type(d, "txt_收款金额", "5");
                // The typed 5 becomes −5, leaving −1 as the gap between the −6 due and the −5
                // entered.
                Assert.Equal("-5", d.Named<Entry>("txt_收款金额").Text);
                Assert.Equal("-1", d.Named<Label>("lbl_找零或欠款额").Text);
                Type(d, "txt_收款金额", "6");
                d.Click("审核收款");
                Saw(d, "审核销售票成功");
                Assert.True(d.WaitUntil(() => d.Top is PiaoOutTuiHuoView));
                var piao = Piao(d);
                int id = (int)piao["销售票ID"];
                Assert.Equal("已收款", (string)piao["票状态"]);
                Assert.Equal("销售退货", (string)piao["销售方式"]);
                Assert.Equal(-2m, (decimal)Of(d, "ZhangOut", piao).Single()["数量"]);
                // The return put 2 units back, so goods 2 shows 62 in stock, and unapproving takes
                // it back to 60.
                Assert.Equal(62m, d.Stock(2));

                OpenTicket(d, "listview_Olds");
                Menu(d, "反审核");
                Assert.True(d.WaitUntil(() => State(d, id) == "草稿"));
                Assert.Equal(60m, d.Stock(2));
                Assert.True(d.WaitUntil(() => d.Top is PiaoOutTuiHuoView));
                // The unapproved return is now a draft and is deleted from the draft list.
                OpenTicket(d, "listview_News");
                Menu(d, "删除草稿");
                Assert.True(d.WaitUntil(() => State(d, id) == null));
            }
        }

        /// <summary>Opens a seeded draft's line in its line dialog and taps 序列号 there.</summary>
        static AddSerialNumberViewModel OpenSerials(AppDriver d, string menu, int id)
        {
            OpenMenu(d, menu);
            OpenTicket(d, "listview_News");
            // The editor's line list is found by the type of its item source and its first line is
            // opened.
            var lines = d.Find<ListView>(l => l.ItemsSource is System.Collections.ObjectModel.ObservableCollection<ZhangOutQuery>);
            lines.SelectedItem = Items(lines)[0];
            Pause();
            // 序列号 inside the line dialog opens the serial page, whose view model is returned for
            // checking.
            d.Click("序列号", Dialog(d));
            Assert.True(d.WaitUntil(() => d.Top is AddSerialNumberView), string.Join(" | ", d.Shown));
            return (AddSerialNumberViewModel)d.Top.BindingContext;
        }

        [Fact]
        public void J30_销售帐_从库存选择序列号()
        {
            using (var d = AppDriver.SignIn())
            {
                // One phone sold at 1200, goods 4, whose serials in stock are offered for
                // choosing.
                int id = Seed(d, false, quantity: 1, goods: 4, price: 1200);
                var vm = OpenSerials(d, "销售出库", id);
                Assert.Equal(new[] { "SN1001", "SN1002" }, vm.SerialSelectItems.Select(x => x.SerialNumber));
                var list = d.Find<ListView>(l => l.ItemsSource == vm.SerialSelectItems);
                // Choosing the second serial and confirming both pages stores it on the line.
                list.SelectedItem = vm.SerialSelectItems[1];
                d.Click("确定");
                Assert.True(d.WaitUntil(() => d.Top is EditPiaoOutView));
                d.Click("确定", Dialog(d));
                var editor = (EditPiaoOutViewModel)d.Top.BindingContext;
                // The line keeps its serials comma-separated with commas at both ends, e.g.
                // ,SN1002,.
                Assert.Equal(",SN1002,", editor.OutZhangInfos.Single().序列号);
            }
        }

        [Fact]
        public void J30_退货帐_输入序列号_空和重复()
        {
            using (var d = AppDriver.SignIn())
            {
                int id = Seed(d, false, "销售退货", -2, 4, 1200);
                var vm = OpenSerials(d, "销售退货", id);
                // A return asks for serials to be typed or scanned instead of chosen from stock.
                Assert.True(vm.IsShowAddSerialNumber);
                var input = d.Find<Entry>(e => e.Placeholder == "输入或扫描序列号，请逐个添加");
                // Adding with the input empty is refused.
                d.Click("添加");
                Saw(d, "请输入序列号后进行添加");
                input.Text = "SN1001";
                d.Click("添加");
                // The same serial a second time is refused and flags an error.
                input.Text = "SN1001";
                d.Click("添加");
                Saw(d, "序列号不能重复");
                Assert.True(vm.IsShowError);
                // The camera keeps scanning; each code joins the list.
                AppDriver.Tap(d.Find<Image>(i => i.Source is FileImageSource f && f.File == "scanblue.png"));
                Scan(d, "SN1002");
                // The scanned code joins the typed one, for two serials, and clears the error
                // flag.
                Assert.True(d.WaitUntil(() => vm.SerialAddItems.Count == 2));
                Assert.False(vm.IsShowError);
                // 取消 closes the camera and returns to the serial page.
                d.Click("取消");
                Assert.True(d.WaitUntil(() => d.Top is AddSerialNumberView));
                d.Click("确认添加");
                Assert.True(d.WaitUntil(() => d.Top is EditPiaoOutTuiHuoView));
                d.Click("确定", Dialog(d));
                // Both serials are stored in order, each wrapped in commas.
                Assert.Equal(",SN1001,SN1002,", ((EditPiaoOutTuiHuoViewModel)d.Top.BindingContext).OutZhangInfos.Single().序列号);
            }
        }

        [Fact]
        public void J30_按序列号添加商品()
        {
            using (var d = AppDriver.SignIn())
            {
                OpenMenu(d, "销售出库");
                Pause();
                d.Click("新增");
                Assert.True(d.WaitUntil(() => d.Top is EditPiaoOutView));
                d.Click("序列号添加");
                // A serial with no stock leaves the stock list empty.
                Type(d, "txt_序列号", "SN9999", Dialog(d));
                d.Click("查询", Dialog(d));
                Assert.Empty(Items(d.Named<ListView>("listview_库存", Dialog(d))));
                // Scanning a serial in stock adds its goods as a new line straight into the
                // editor.
                d.Click("扫描", Dialog(d));
                Scan(d, "SN1002");
                Assert.True(d.WaitUntil(() => d.Top is EditPiaoOutView && ((EditPiaoOutViewModel)d.Top.BindingContext).OutZhangInfos != null));
                var line = ((EditPiaoOutViewModel)d.Top.BindingContext).OutZhangInfos.Single();
                Assert.Equal("手机", line.品名);
                Assert.Equal(",SN1002,", line.序列号);
                // The line carries the phone's price of 1200 and its single serial.
                Assert.Equal(1200m, line.卖价);
            }
        }
    }
}

