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
    /// Stock: loss and overflow tickets, stocktake, current stock with its detail and serial numbers, warnings, serial trace.
    /// </summary>
    public class StockTests
    {
        /// <summary>Opens an entry of a MainView tab as the user taps it (the tab's list fills when the tab shows).</summary>
        static void OpenMenu(AppDriver d, string tab, string title)
        {
            // The previous step may have opened a window less than a second ago.
            Pause();
            var main = (MainView)Application.Current.MainPage;
            var page = main.Children.First(p => p.Title == tab);
            // The tab is made current and then sent its appearing event, which is what fills its
            // list.
            main.CurrentPage = page;
            ((IPageController)page).SendAppearing();
            var list = d.Find<ListView>(root: page);
            var items = list.ItemsSource.Cast<MenuButtonRight>().ToList();
            // FindIndex gives -1 for an unknown title, in which case nothing opens and the wait
            // below fails.
            list.NotifyRowTapped(items.FindIndex(m => m.Title == title), null);
            // The failure message lists everything shown, to tell why the window did not open.
            Assert.True(d.WaitUntil(() => d.Top.BindingContext is ViewModelBase vm && vm.Title == title), "not opened: " + title + ": " + string.Join(" | ", d.Shown));
        }

        /// <summary>Signs in, runs the test, then closes what it opened (their view models stop listening to messages).</summary>
        static void Run(System.Action<AppDriver> test, string operatorName = "管理员", string password = "")
        {
            // Disposing the driver closes what the test opened.
            using (var d = AppDriver.SignIn(operatorName, password))
                test(d);
        }

        /// <summary>A new window opens at most once a second (Service_界面跳转 drops quicker ones as double taps).</summary>
        static void Pause() => Thread.Sleep(1100);

        static void Select(ListView list, object item) => list.SelectedItem = item;

        /// <summary>
        /// ItemsSource is null before a list loads, so an empty array is returned and counts read
        /// zero.
        /// </summary>
        static IList Items(ListView list) => (IList)list.ItemsSource ?? new object[0];

        static void Type(AppDriver d, string name, string text, Element root = null) => d.Named<Entry>(name, root).Text = text;

        /// <summary>The small dialog open on the top page.</summary>
        static View Dialog(AppDriver d)
        {
            var title = d.Find<TopTitleButtonView>();
            // The pop-up is the ContentView whose grandparent is the title bar; First throws when
            // no pop-up is open.
            return AppDriver.Descendants(title).OfType<ContentView>().First(c => c.Parent?.Parent == title).Content;
        }

        /// <summary>Searches the goods picker for a keyword and picks the first goods.</summary>
        static void PickGoods(AppDriver d, string keyword)
        {
            var search = d.Find<SearchView>();
            search.TextValue = keyword;
            d.Click("搜索", search);
            // The goods list is told apart from the others by its row height of 150.
            var goods = d.Find<ListView>(l => l.RowHeight == 150);
            Assert.True(d.WaitUntil(() => Items(goods).Count > 0));
            // Selecting the first match opens the quantity dialog that the tests fill next.
            Select(goods, Items(goods)[0]);
        }

        /// <summary>The one loss (报损) or overflow (报溢) ticket the server stored, and its lines.</summary>
        static JObject Ticket(AppDriver d, string kind) => d.Records("PiaoIn").Cast<JObject>().Single(p => (string)p["入库方式"] == kind);

        /// <summary>On the loss/overflow list: opens its one draft (listview_News) in the editor T.</summary>
        static void OpenDraft<T>(AppDriver d) where T : Page
        {
            var news = d.Named<ListView>("listview_News");
            // Exactly one draft must be listed before it is opened.
            Assert.True(d.WaitUntil(() => Items(news).Count == 1));
            Pause();
            Select(news, Items(news)[0]);
            Assert.True(d.WaitUntil(() => d.Top is T));
        }

        /// <summary>
        /// Lines are matched to their ticket by 入库票ID.
        /// </summary>
        static JObject[] Lines(AppDriver d, JObject piao) => d.Records("ZhangIn").Cast<JObject>().Where(l => (int)l["入库票ID"] == (int)piao["入库票ID"]).ToArray();

        [Fact]
        public void J33_报损单_从选择商品到审核()
        {
            Run(d =>
            {
                OpenMenu(d, "开单", "报损管理");
                Pause();
                d.Click("新增");
                Assert.True(d.WaitUntil(() => d.Top is EditLossView));
                Pause();
                d.Click("添加商品");
                Assert.True(d.WaitUntil(() => d.Top is LossOverFlowSelectGoodsView));
                PickGoods(d, "KQS");
                // Loss quantities are negative; -3 of 矿泉水 at 1 each gives a total of -3.
                Type(d, "txt_数量", "-3", Dialog(d));
                d.Click("确定", Dialog(d));
                // The cart button counts lines, so one goods shows 购物车(1).
                Assert.Equal("购物车(1)", d.Find<Button>(b => b.Text != null && b.Text.StartsWith("购物车")).Text);
                d.Click("选好了");
                Assert.True(d.WaitUntil(() => d.Top is EditLossView));
                Assert.Equal("总金额：-3", d.Find<Label>(l => l.Text != null && l.Text.StartsWith("总金额")).Text);
                // Approval saves the ticket and approves it in one step, leaving it at 收货完毕.
                d.Click("审核");
                Assert.True(d.Showed("审核成功"));
                Assert.True(d.WaitUntil(() => d.Top is ReportLossView));

                var piao = Ticket(d, "报损");
                Assert.Equal("收货完毕", (string)piao["票状态"]);
                var line = Lines(d, piao).Single();
                Assert.Equal(-3m, (decimal)line["数量"]);
                Assert.Equal(-3m, (decimal)line["金额"]);
                // 矿泉水 held 100 + 20 across both warehouses, so 120 − 3 = 117 remain.
                Assert.Equal(117m, d.Stock(1));
                // The approved ticket moves to listview_Olds.
                Assert.True(d.WaitUntil(() => Items(d.Named<ListView>("listview_Olds")).Count == 1));
            });
        }

        [Fact]
        public void J33_报损单_草稿再打开_数量与空单的规则()
        {
            Run(d =>
            {
                OpenMenu(d, "开单", "报损管理");
                Pause();
                d.Click("新增");
                Assert.True(d.WaitUntil(() => d.Top is EditLossView));
                // Saving a ticket with no lines is refused.
                d.Click("保存");
                Assert.True(d.Showed("请添加商品"));
                Pause();
                d.Click("添加商品");
                Assert.True(d.WaitUntil(() => d.Top is LossOverFlowSelectGoodsView));
                PickGoods(d, "KQS");
                Type(d, "txt_数量", "2", Dialog(d));
                d.Click("确定", Dialog(d));
                // A positive quantity on a loss is rejected in the dialog, while -1 is accepted.
                Assert.True(d.Showed("数量应小于零"));
                Type(d, "txt_数量", "-1", Dialog(d));
                d.Click("确定", Dialog(d));
                d.Click("选好了");
                Assert.True(d.WaitUntil(() => d.Top is EditLossView));
                d.Click("保存");
                Assert.True(d.Showed("保存成功"));
                Assert.True(d.WaitUntil(() => d.Top is ReportLossView));
                Assert.Equal("新建", (string)Ticket(d, "报损")["票状态"]);

                // The draft opens again with its line, locked for this device.
                OpenDraft<EditLossView>(d);
                // The reopened draft shows its one line.
                Assert.Single(Items(d.Named<ListView>("listview_Zhang")));
                // Opening the draft took one busy lock.
                Assert.Single(d.Records("Busy"));
            });
        }

        [Fact]
        public void J34_报溢单_从菜单到审核()
        {
            Run(d =>
            {
                OpenMenu(d, "开单", "报溢管理");
                // Overflow uses the same ReportLossView list page as loss.
                Assert.True(d.Top is ReportLossView);
                Pause();
                d.Click("新增");
                Assert.True(d.WaitUntil(() => d.Top is EditSpilloverView));
                Pause();
                d.Click("添加商品");
                Assert.True(d.WaitUntil(() => d.Top is LossOverFlowSelectGoodsView));
                PickGoods(d, "XFS");
                // Zero is refused on an overflow; only positive quantities pass.
                Type(d, "txt_数量", "0", Dialog(d));
                d.Click("确定", Dialog(d));
                Assert.True(d.Showed("数量应大于零"));
                Type(d, "txt_数量", "2", Dialog(d));
                d.Click("确定", Dialog(d));
                d.Click("选好了");
                Assert.True(d.WaitUntil(() => d.Top is EditSpilloverView));
                d.Click("保存");
                Assert.True(d.Showed("保存成功"));
                Assert.True(d.WaitUntil(() => d.Top is ReportLossView));
                Assert.Equal("新建", (string)Ticket(d, "报溢")["票状态"]);

                // The saved draft is found in the list again and opens in the overflow editor.
                OpenDraft<EditSpilloverView>(d);
                d.Click("审核");
                Assert.True(d.Showed("审核成功"));
                Assert.True(d.WaitUntil(() => Items(d.Named<ListView>("listview_Olds")).Count == 1));

                var piao = Ticket(d, "报溢");
                Assert.Equal("收货完毕", (string)piao["票状态"]);
                var line = Lines(d, piao).Single();
                Assert.Equal(2m, (decimal)line["数量"]);
                // 2 洗发水 at 15 each give 30.
                Assert.Equal(30m, (decimal)line["金额"]);
                // 洗发水 had 10 in stock, so 10 + 2 = 12.
                Assert.Equal(12m, d.Stock(3));
            });
        }

        /// <summary>Creates a count for 总仓 from the stocktake list (telling batches apart or not) and opens its editor.</summary>
        static void NewCount(AppDriver d, bool byBatch = false)
        {
            OpenMenu(d, "开单", "库存盘点");
            d.Click("新增盘点");
            // The batch switch is always set, so the dialog's default does not matter.
            d.Named<Switch>("sw_区分批号", Dialog(d)).IsToggled = byBatch;
            d.Click("确定", Dialog(d));
            var libs = d.Named<ListView>("listview", Dialog(d));
            Pause();
            // Choosing 总仓 creates the count and opens its editor.
            Select(libs, Items(libs).Cast<Lib>().First(l => l.仓库名称 == "总仓"));
            Assert.True(d.WaitUntil(() => d.Top is PianDianEditorView));
        }

        [Fact]
        public void J35_盘点_新建_盘点_看差异_审核()
        {
            Run(d =>
            {
                NewCount(d);
                var search = d.Find<SearchView>();
                search.TextValue = "KQS";
                d.Click("搜索", search);
                // The search for KQS brings up the count dialog for 矿泉水.
                Type(d, "txt_盘点数量", "95", Dialog(d));
                d.Click("确定", Dialog(d));
                // 总仓 holds 100 矿泉水, so a count of 95 shows -5; labels bound to detail rows are
                // skipped to reach the summary label.
                Assert.Equal("差异：-5", d.Find<Label>(l => l.Text != null && l.Text.StartsWith("差异") && !(l.BindingContext is QueryPanDianDetail)).Text);
                Pause();
                d.Click("审核");
                Assert.True(d.WaitUntil(() => d.Top is PanDianShenHeView));
                var diff = d.Named<ListView>("listview");
                // The approval page lists the one counted goods.
                Assert.True(d.WaitUntil(() => Items(diff).Count == 1));
                Assert.Equal("矿泉水", ((QueryPanDianDetail)Items(diff)[0]).品名);
                d.Click("审核");
                Assert.True(d.Showed("审核成功！"));
                Assert.True(d.WaitUntil(() => d.Top is PanDianMangerView));

                Assert.Equal("已审核", (string)d.Records("PanDian").Single()["状态"]);
                Assert.Equal(95m, (decimal)d.Records("PanDianDetail").Single()["盘点数量"]);
                // Stock(1, 1) reads goods 1 in warehouse 1, which is now the counted 95.
                Assert.Equal(95m, d.Stock(1, 1));
                // After approval, the count list is empty.
                Assert.Empty(Items(d.Named<ListView>("listview")));
            });
        }

        [Fact]
        public void J35_盘点_区分批号_每个批号各记一行()
        {
            Run(d =>
            {
                // 7 矿泉水 of batch B2 come into 总仓 beside the 100 of no batch.
                var zhang = new JObject { ["商品ID"] = 1, ["仓库ID"] = 1, ["批号"] = "B2", ["数量"] = 7, ["进价"] = 1 };
                // A purchase ticket is saved and approved straight in the store, so batch B2 stock
                // exists before the count.
                int id = (int)d.Server.Store.Handle("save_PiaoIn", new JObject { ["piao"] = new JObject { ["供应商ID"] = 2, ["仓库ID"] = 1 }, ["zhangs"] = new JArray(zhang) })["Result_Data"];
                d.Server.Store.Handle("shenHe_PiaoIn", new JObject { ["piaoInID"] = id });
                NewCount(d, byBatch: true);
                var search = d.Find<SearchView>();
                // One pass per batch: each search offers a list of batches, and the row with the
                // wanted batch is picked before typing the count.
                foreach (var (batch, count) in new[] { ("", "95"), ("B2", "6") })
                {
                    search.TextValue = "KQS";
                    d.Click("搜索", search);
                    var choices = d.Named<ListView>("listview", Dialog(d));
                    Pause();
                    Select(choices, Items(choices).Cast<QueryPanDianDetail>().Single(l => l.批号 == batch));
                    Type(d, "txt_盘点数量", count, Dialog(d));
                    d.Click("确定", Dialog(d));
                }
                var rows = Items(d.Named<ListView>("listview")).Cast<QueryPanDianDetail>();
                // There is one row per batch, and a null count is read as 0.
                Assert.Equal(new[] { ("", 95m), ("B2", 6m) }, rows.Select(l => (l.批号, l.盘点数量 ?? 0)));
            });
        }

        [Fact]
        public void J35_盘点_搜不到商品_再次盘点累加_删除()
        {
            Run(d =>
            {
                NewCount(d);
                var search = d.Find<SearchView>();
                search.TextValue = "没有的商品";
                d.Click("搜索", search);
                // A search that finds nothing names the search text in its message.
                Assert.True(d.Showed("没有搜索到关于没有的商品的商品"));
                search.TextValue = "LC";
                d.Click("搜索", search);
                Type(d, "txt_盘点数量", "10", Dialog(d));
                d.Click("确定", Dialog(d));
                // Searching the same goods again and counting 5 adds to the earlier 10, giving 15.
                d.Click("搜索", search);
                Type(d, "txt_盘点数量", "5", Dialog(d));
                d.Click("确定", Dialog(d));
                var row = (QueryPanDianDetail)Items(d.Named<ListView>("listview")).Cast<object>().Single();
                Assert.Equal(15m, row.盘点数量);

                // Leaving saves the count; the title bar's 删除 removes the whole count.
                Service_界面跳转.CloseWindows().Wait();
                // Closing saved the count to the server at 15.
                Assert.Equal(15m, (decimal)d.Records("PanDianDetail").Single()["盘点数量"]);
                var counts = d.Named<ListView>("listview");
                Assert.True(d.WaitUntil(() => Items(counts).Count == 1));
                Pause();
                Select(counts, Items(counts)[0]);
                // Selecting a count shows a dialog list, and its first entry opens the editor.
                Select(d.Named<ListView>("listview", Dialog(d)), Items(d.Named<ListView>("listview", Dialog(d)))[0]);
                Assert.True(d.WaitUntil(() => d.Top is PianDianEditorView));
                d.Click("删除");
                Assert.True(d.Showed("删除盘点单成功"));
                // Deleting removes the count from the server.
                Assert.Empty(d.Records("PanDian"));
            });
        }

        [Fact]
        public void J36_库存查询_详情_序列号()
        {
            Run(d =>
            {
                // Five 矿泉水 are sold from 总仓 before querying.
                SalesTests.Sell(d, "KQS", "5");
                OpenMenu(d, "查询", "库存查询");
                var list = d.Find<ListView>(l => l.ItemsSource is IList);
                Assert.True(d.WaitUntil(() => Items(list).Count > 0));
                // 矿泉水 is in both warehouses: 100 + 20, less the 5 sold from 总仓.
                Assert.Equal(115m, Items(list).Cast<NowLib_Query_HuiZong>().Single(g => g.品名 == "矿泉水").数量);
                Pause();
                Select(list, Items(list).Cast<NowLib_Query_HuiZong>().Single(g => g.品名 == "手机"));
                Assert.True(d.WaitUntil(() => d.Top is KuCunQueryDetailView));
                var rows = d.Named<ListView>("listview");
                // 手机 has two detail rows, and the first holds the serials SN1001 and SN1002.
                Assert.Equal(2, Items(rows).Count);
                Select(rows, Items(rows)[0]);
                Assert.Equal(new[] { "SN1001", "SN1002" }, Items(d.Named<ListView>("list", Dialog(d))).Cast<string>());

                Service_界面跳转.CloseWindows().Wait();
                Pause();
                Select(list, Items(list).Cast<NowLib_Query_HuiZong>().Single(g => g.品名 == "洗发水"));
                Assert.True(d.WaitUntil(() => d.Top is KuCunQueryDetailView));
                rows = d.Named<ListView>("listview");
                Select(rows, Items(rows)[0]);
                // 洗发水 has no serial numbers, and the app says so.
                Assert.True(d.Showed("没有查到此商品的序列号"));
            });
        }

        /// <summary>The lines of 库存查询's title-bar menu → 合计信息.</summary>
        static string[] HeJi(AppDriver d)
        {
            OpenMenu(d, "查询", "库存查询");
            var list = d.Find<ListView>(l => l.ItemsSource is IList);
            Assert.True(d.WaitUntil(() => Items(list).Count > 0));
            // The title-bar menu is clicked by its icon name.
            d.Click("liebiao.png");
            d.Click("合计信息", Dialog(d));
            string[] lines = null;
            // Totals load asynchronously, so the dialog's button texts are read again until one
            // starts with 总数量; the failure message lists what was shown.
            Assert.True(d.WaitUntil(() => (lines = AppDriver.Descendants(Dialog(d)).OfType<Button>().Select(b => b.Text).ToArray()).Any(l => l.StartsWith("总数量"))),
                string.Join(" | ", d.Shown));
            return lines;
        }

        [Fact]
        public void J36_库存合计_进价总金额只给有进价利润查看权的操作员()
        {
            Run(d =>
            {
                var lines = HeJi(d);
                // 总数量 must equal the sum of every NowLib record, formatted with up to two
                // decimals.
                Assert.Contains("总数量:" + d.Records("NowLib").Sum(r => (decimal)r["数量"]).ToString("0.##"), lines);
                Assert.Contains(lines, l => l.StartsWith("进价总金额:"));
            });
            // A second sign-in, as 营业员, must not see the cost total.
            Run(d => Assert.DoesNotContain(HeJi(d), l => l.StartsWith("进价总金额:")), "营业员", "123");
        }

        [Fact]
        public void J37_库存预警()
        {
            Run(d =>
            {
                // Selling 45 of the 60 绿茶 leaves 15, which puts them on the warning list.
                SalesTests.Sell(d, "LC", "45");
                OpenMenu(d, "查询", "预警提醒");
                var list = d.Named<ListView>("listview");
                Assert.True(d.WaitUntil(() => Items(list).Count > 0));
                // 洗发水: 10 in stock, warning below 20; 绿茶: 60 less the 45 sold; 矿泉水 (120) is not listed.
                var names = Items(list).Cast<NowLibYuJing>().Select(g => g.品名).ToList();
                Assert.Contains("洗发水", names);
                Assert.Contains("绿茶", names);
                Assert.DoesNotContain("矿泉水", names);
            });
        }

        [Fact]
        public void J38_序列号流通()
        {
            Run(d =>
            {
                // 采购入库 of one 矿泉水 with the serial SNQ-71, approved
                d.Open<KaiDanView>("采购入库");
                // Window runs the click and returns the window it opened, which is kept so the
                // return to it can be checked later.
                var editor = d.Window(() => d.Click("新增"));
                PurchaseTests.ChooseSupplier(d, "清泉饮品批发");
                PurchaseTests.OpenLine(d, "矿泉水");
                // The line's view model is taken from the quantity entry's binding, so its serial
                // field can be watched.
                var line = (EditZhangInViewModel)d.Named<Entry>("Entry_数量").BindingContext;
                d.Window(() => d.Click("序列号"));
                Pause();
                // piliangadd.png opens the entry of several serials at once.
                d.Click("piliangadd.png");
                d.Named<Editor>("txt_序列号").Text = "SNQ-71";
                d.Click("确定", d.Find<PiLiangAddSerialView>());
                d.Click("确认添加");
                // Serials are stored wrapped in commas, so the single serial SNQ-71 becomes
                // ",SNQ-71,".
                Assert.True(d.WaitUntil(() => line.InZhangInfo.序列号 == ",SNQ-71,"));
                d.Click("确定");
                d.Click("选好了");
                Assert.True(d.WaitUntil(() => d.Top == editor));
                d.Click("审核");
                Assert.True(d.Showed("审核成功"));

                OpenMenu(d, "查询", "序列号管理");
                var search = d.Find<SearchView>();
                search.TextValue = "SNQ-71";
                d.Click("搜索", search);
                var list = d.Named<ListView>("listview");
                Assert.True(d.WaitUntil(() => Items(list).Count == 1));
                var row = (SerialLiuTong)Items(list)[0];
                Assert.Equal("矿泉水", row.品名);
                Assert.Equal("采购入库", row.原因);
                // The trace names the purchase as the reason and its supplier as the other party.
                Assert.Equal("清泉饮品批发", row.供应商或顾客);
            });
        }
    }
}
