/*
 * Exercises the sales order editor and the five sales query pages through the Xamarin.Forms view
 * tree, with each test signing in through AppDriver, driving views by tapping, typing and
 * selecting, and then checking what the pages display or which records were stored. The private
 * helpers carry the common paths: NewOrder and PickGoods take a test from the main menu into the
 * order editor and a goods line dialog, March2024 and Menu set a query's dates and open its
 * totals, and Items, Pick and HasButton read or change list and button state. Lists fill
 * asynchronously, so every count and text check is polled with WaitUntil.
 */
using System.Collections;
using System.Linq;
using System.Threading;
using Business;
using Frame;
using Stock;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Sales orders and the sales queries (J29, J39–J43).
    /// </summary>
    public class SalesOrderQueryTests
    {

        /// <summary>
        /// A list with no source yet is read as an empty array rather than null, so polled Count
        /// checks return false instead of throwing before the data arrives.
        /// </summary>
        static IList Items(ListView list) => (IList)list.ItemsSource ?? new object[0];

        /// <summary>
        /// Selecting the item at index is how a row tap is simulated here; an index past the loaded
        /// items throws, so callers first wait for the count.
        /// </summary>
        static void Pick(ListView list, int index) => list.SelectedItem = Items(list)[index];

        /// <summary>
        /// Reads the realized cell for a row through the templated items of the list, so tests can
        /// search one row's own view.
        /// </summary>
        static ViewCell Cell(ListView list, int index) => (ViewCell)((ITemplatedItemsView<Cell>)list).TemplatedItems[index];

        /// <summary>Sets the query's date range on its two date pickers (March 2024, where the stand-in's sales lie).</summary>
        static void March2024(AppDriver d)
        {
            // The first date picker found is taken as the start of the range and the second as its
            // end; a page with fewer than two throws here.
            var dates = AppDriver.Descendants(d.Top).OfType<DatePicker>().ToList();
            dates[0].Date = new System.DateTime(2024, 3, 1);
            dates[1].Date = new System.DateTime(2024, 3, 31);
        }

        /// <summary>Opens the title bar menu and taps one of its entries.</summary>
        static void Menu(AppDriver d, string entry)
        {
            // The menu is opened through its icon image name, and the entry is tapped by its text.
            d.Click("liebiao.png");
            d.Click(entry);
        }

        /// <summary>销售订单 → 新增订单: the order editor.</summary>
        static Page NewOrder(AppDriver d)
        {
            // The main menu entry must open the order list page and not some other page type, or
            // the test stops here.
            Assert.IsType<PiaoOutOrderView>(d.Open<KaiDanView>("销售订单"));
            // Window runs the tap and returns the page it opens, so the test keeps a handle to
            // compare with the top page later.
            var editor = d.Window(() => d.Click("新增订单"));
            Assert.IsType<EditPiaoOutOrderView>(editor);
            return editor;
        }

        /// <summary>添加商品, searches the goods and taps the one found: the goods picker with the line dialog open.</summary>
        static Page PickGoods(AppDriver d, string keyword)
        {
            // Tapping 添加商品 in the editor opens the goods picker, and the type check that follows
            // confirms it.
            var picker = d.Window(() => d.Click("添加商品"));
            Assert.IsType<OrderSelectGoodsView>(picker);
            var search = d.Find<SearchView>();
            search.TextValue = keyword;
            d.Click("搜索", search);
            // The row height of 150 is what tells the goods list apart from other list views on
            // the picker.
            var goods = d.Find<CustomListView>(l => l.RowHeight == 150);
            // Search results arrive asynchronously; each keyword is expected to match exactly one
            // goods.
            Assert.True(d.WaitUntil(() => Items(goods).Count == 1));
            Pick(goods, 0);
            // The line dialog is taken as open once its quantity entry shows the default of 1.
            Assert.True(d.WaitUntil(() => d.Named<Entry>("txt_数量").Text == "1"));
            return picker;
        }

        /// <summary>
        /// Totals are shown as button texts, so this polls until a button on the top page matches
        /// the whole text exactly, e.g. 销售总金额：34.6.
        /// </summary>
        static bool HasButton(AppDriver d, string text) => d.WaitUntil(() => AppDriver.Descendants(d.Top).OfType<Button>().Any(b => b.Text == text));

        [Fact]
        public void J29_SalesOrder_CreateApproveUnapproveDelete()
        {
            using (var d = AppDriver.SignIn())
            {
                var editor = NewOrder(d);
                // A new order starts on the default customer 零售顾客; goods are added only after the
                // editor has set it.
                Assert.True(d.WaitUntil(() => d.Named<Label>("txt_顾客").Text == "零售顾客"));
                var picker = PickGoods(d, "LC");
                d.Named<Entry>("txt_数量").Text = "3";
                d.Click("确定");
                // The picker's goods count reaching 1 confirms the line entered the cart before
                // 选好了 carries it back into the editor.
                Assert.True(d.WaitUntil(() => ((OrderSelectGoodsViewModel)picker.BindingContext).goodsCount == 1));
                d.Click("选好了");
                Assert.True(d.WaitUntil(() => d.Top == editor));

                var lines = d.Named<CustomListView>("listview_Zhang");
                Assert.Single(Items(lines));
                // Three units totalling 10.5 means 3.5 each in the order; the label is found by
                // its 金额： prefix.
                Assert.Equal("金额：10.5", d.Find<Label>(l => l.Text != null && l.Text.StartsWith("金额：")).Text);
                d.Click("审核");
                Assert.True(d.Showed("审核成功"));
                // The last stored order is the one this test just approved, and its ID is kept for
                // the deletion check at the end.
                var order = d.Records("PiaoOutOrder").Last();
                int id = (int)order["订单票ID"];
                Assert.Equal("已审核", (string)order["状态"]);
                Assert.Equal(10.5m, (decimal)order["订单金额"]);
                // The order line keeps the quantity typed into the dialog, 3, which is not the
                // default 1.
                Assert.Equal(3m, (decimal)d.Records("ZhangOutOrder").Last()["数量"]);

                // 已审核的订单按天列出：换一天再回来，打开它反审核
                var list = d.Top;
                d.Click("后一天");
                d.Click("前一天");
                var olds = d.Named<CustomListView>("listview_Olds");
                Assert.True(d.WaitUntil(() => Items(olds).Count == 1));
                editor = d.Window(() => Pick(olds, 0));
                // An approved order opens read-only, with its 审核 button hidden.
                Assert.False(d.Named<Button>("Btn_审核").IsVisible);
                d.Click("liebiao.png");
                d.Click("反审核");
                // Unapproving closes the editor back to the order list captured before.
                Assert.True(d.WaitUntil(() => d.Top == list));
                Assert.Equal("草稿", (string)d.Records("PiaoOutOrder").Last()["状态"]);

                // 草稿订单：打开后从菜单删除
                var news = d.Named<CustomListView>("listview_News");
                Assert.True(d.WaitUntil(() => Items(news).Count == 1));
                d.Window(() => Pick(news, 0));
                d.Click("liebiao.png");
                d.Click("删除");
                Assert.True(d.WaitUntil(() => d.Top == list));
                // The draft is gone from the store by its ID, and not merely changed in state.
                Assert.DoesNotContain(d.Records("PiaoOutOrder"), r => (int)r["订单票ID"] == id);
            }
        }
    
        [Fact]
        public void J29_Approve_NeedsLinesAndSalesman()
        {
            using (var d = AppDriver.SignIn())
            {
                NewOrder(d);
                // The salesman picker defaults to its first entry, so the first approval fails
                // only for the missing lines.
                Assert.True(d.WaitUntil(() => d.Named<Picker>("Picker_业务员").SelectedIndex == 0));
                d.Click("审核");
                Assert.True(d.Showed("请添加销售订单明细"));
                d.Named<Picker>("Picker_业务员").SelectedIndex = -1;
                d.Click("审核");
                // With the lines still missing and the salesman now cleared, the salesman message
                // is the one shown, so that check comes before the lines check.
                Assert.True(d.Showed("业务员未填写，无法审核"));
                // Neither failed approval leaves a draft order behind in the store.
                Assert.DoesNotContain(d.Records("PiaoOutOrder"), r => (string)r["状态"] == "草稿");
            }
        }

        [Fact]
        public void J29_OrderLine_QuantityPriceCartAndCustomerLock()
        {
            using (var d = AppDriver.SignIn())
            {
                var editor = NewOrder(d);
                PickGoods(d, "KQS");
                // A quantity of zero is refused when the line is confirmed.
                d.Named<Entry>("txt_数量").Text = "0";
                d.Click("确定");
                Assert.True(d.Showed("数量应大于零"));
                d.Named<Entry>("txt_数量").Text = "4";
                // A negative price is refused in the same way once the quantity is valid.
                d.Named<Entry>("txt_售价").Text = "-1";
                d.Click("确定");
                Assert.True(d.Showed("卖价不能小于零"));
                d.Named<Entry>("txt_售价").Text = "1.5";
                // The line goes into the cart as 4 units at 1.5.
                d.Click("确定");

                // 返回时购物车里有商品：问是否添加，答“添加”后商品进订单
                d.Click("<");
                Assert.True(d.Showed("是否添加购物车内的商品？"));
                Assert.True(d.WaitUntil(() => d.Top == editor));
                var line = (QueryZhangOutOrder)Items(d.Named<CustomListView>("listview_Zhang"))[0];
                // 4 units × 1.5 gives a line amount of 6.
                Assert.Equal(6m, line.订单金额);
                // Tapping the customer label while lines exist is blocked with a message.
                AppDriver.Tap(d.Named<Label>("txt_顾客"));
                Assert.True(d.Showed("有销售明细不允许切换顾客"));

                // 点订单行：改数量，再删除
                var lines = d.Named<CustomListView>("listview_Zhang");
                Pick(lines, 0);
                d.Named<Entry>("txt_数量").Text = "5";
                d.Click("确定");
                // After the edit the line reads 5 units, and the total follows as 5 × 1.5 = 7.5.
                Assert.True(d.WaitUntil(() => ((QueryZhangOutOrder)Items(lines)[0]).数量 == 5m));
                Assert.Equal("金额：7.5", d.Find<Label>(l => l.Text != null && l.Text.StartsWith("金额：")).Text);
                Pick(lines, 0);
                // Tapping 删除 in the line dialog removes the line and empties the list.
                d.Click("删除");
                Assert.True(d.WaitUntil(() => Items(lines).Count == 0));
            }
        }

        [Fact]
        public void J39_SalesTickets_QueryDetailTotalsShare()
        {
            using (var d = AppDriver.SignIn())
            {
                Assert.IsType<QueryPiaoOutView>(d.Open<ChaXunView>("销售出库查询"));
                March2024(d);
                var list = d.Find<CustomListView>();
                // Two sales tickets fall in March 2024, and the first row belongs to 张三超市.
                Assert.True(d.WaitUntil(() => Items(list).Count == 2));
                Assert.Equal("张三超市", ((PiaoOutQuery)Items(list)[0]).顾客名称);

                // The totals show 34.6 in sales and 13.6 in profit over those two tickets for this
                // user.
                Menu(d, "合计信息");
                Assert.True(HasButton(d, "销售总金额：34.6"));
                Assert.True(HasButton(d, "利润：13.6"));

                ((IButtonController)d.Find<Button>(b => b.Text == "数据分享", Cell(list, 1).View)).SendClicked();
                // The text shared from that row carries the row's own ticket number.
                Assert.Contains("票号：20240306-102", Xamarin.Essentials.Share.Last.Text);

                // Picking the first ticket opens its detail page with two lines, the second of
                // them 绿茶.
                Assert.IsType<QueryPiaoOutDetialView>(d.Window(() => Pick(list, 0)));
                var lines = d.Named<CustomListView>("listview_Zhang");
                Assert.True(d.WaitUntil(() => Items(lines).Count == 2));
                Assert.Equal("绿茶", ((ZhangOutQuery)Items(lines)[1]).品名);
            }
        }
    
        [Fact]
        public void J39_J40_Totals_HideProfitWithoutRight304()
        {
            // This user's totals show the sales amount but no button that mentions 利润.
            using (var d = AppDriver.SignIn("营业员", "123"))
            {
                d.Open<ChaXunView>("销售出库查询");
                // 默认（昨天到今天）没有销售单
                Assert.True(d.Showed("没有更多数据"));
                March2024(d);
                Assert.True(d.WaitUntil(() => Items(d.Find<CustomListView>()).Count == 2));
                Menu(d, "合计信息");
                Assert.True(HasButton(d, "销售总金额：34.6"));
                Assert.DoesNotContain(AppDriver.Descendants(d.Top).OfType<Button>(), b => b.Text != null && b.Text.Contains("利润"));

                // Two back taps close the totals and the query page, returning to MainView.
                d.Click("<");
                d.Click("<");
                Assert.True(d.WaitUntil(() => d.Top is MainView));
                d.Open<ChaXunView>("销售统计");
                // The type picker is found by its items containing 销售, and switching it to 全部
                // lists three March rows here.
                d.Find<Picker>(p => p.ItemsSource != null && p.ItemsSource.Contains("销售")).SelectedItem = "全部";
                March2024(d);
                Assert.True(d.WaitUntil(() => Items(d.Find<CustomListView>()).Count == 3));
                Menu(d, "合计信息");
                Assert.True(HasButton(d, "总数量：5"));
                // The profit line is left out of the summary's totals for this user as well.
                Assert.DoesNotContain(AppDriver.Descendants(d.Top).OfType<Button>(), b => b.Text != null && b.Text.Contains("利润"));
            }
        }

        [Fact]
        public void J39_J40_TodaysSale_CostAndProfitInTotals()
        {
            using (var d = AppDriver.SignIn())
            {
                // 4 绿茶 sold through the app at 3, at a cost of 2 each.
                SalesTests.Sell(d, "LC", "4");
                d.Open<ChaXunView>("销售出库查询");
                // The one ticket sold today is the only row in the query's default range.
                Assert.True(d.WaitUntil(() => Items(d.Find<CustomListView>()).Count == 1));
                Menu(d, "合计信息");
                // Four units sold at 3 make 12, less a cost of 4 × 2 = 8, for a profit of 4.
                Assert.True(HasButton(d, "利润：4"));
                Assert.True(HasButton(d, "成本总金额：8"));

                // Home returns to the main page so the next query opens from its menu.
                d.Home();
                d.Open<ChaXunView>("销售统计");
                d.Find<Picker>(p => p.ItemsSource != null && p.ItemsSource.Contains("销售")).SelectedItem = "全部";
                // The summary page has its date picker set to today, the day of the app sale.
                d.Find<DatePicker>().Date = System.DateTime.Today;
                Assert.True(d.WaitUntil(() => Items(d.Find<CustomListView>()).Count == 1));
                Menu(d, "合计信息");
                // The summary reports the same profit of 4 for today's sale.
                Assert.True(HasButton(d, "总利润：4"));
            }
        }

        [Fact]
        public void J40_SalesSummaryByGoods_TotalsAndTickets()
        {
            using (var d = AppDriver.SignIn())
            {
                // opens on 销售: the approved tickets
                Assert.IsType<QueryZhangOutView>(d.Open<ChaXunView>("销售统计"));
                March2024(d);
                var list = d.Find<CustomListView>();
                // March 2024 gives three goods rows, with 5 units and 34.6 in sales between them.
                Assert.True(d.WaitUntil(() => Items(list).Count == 3));

                Menu(d, "合计信息");
                Assert.True(HasButton(d, "总数量：5"));
                Assert.True(HasButton(d, "销售总金额：34.6"));

                // The row is located by goods name, since the tests do not fix the order of the
                // rows.
                var row = Items(list).Cast<ZhangOutQueryHuiZong>().ToList().FindIndex(g => g.品名 == "矿泉水");
                Assert.IsType<QueryPiao_ZhangOutDetialView>(d.Window(() => Pick(list, row)));
                var tickets = d.Named<CustomListView>("listview_Zhang");
                // Opening 矿泉水 lists the single ticket that sold it, to 张三超市.
                Assert.True(d.WaitUntil(() => Items(tickets).Count == 1));
                Assert.Equal("张三超市", ((ZhangOutQueryHuiZong_MingXi)Items(tickets)[0]).顾客名称);
            }
        }

        [Fact]
        public void J41_OwnSalesLines()
        {
            using (var d = AppDriver.SignIn("营业员", "123"))
            {
                // 营业员 sells 2 绿茶 through the app; the query lists that line and data.json's 20240306-102, not 管理员's 20240305-101.
                SalesTests.Sell(d, "LC", "2");
                Assert.IsType<QueryZhangOutMingXiView>(d.Open<ChaXunView>("销售明细查询"));
                var list = d.Find<CustomListView>();
                // With the default range, only the line sold just now by this user is listed.
                Assert.True(d.WaitUntil(() => Items(list).Count == 1));
                Assert.Equal("绿茶", Items(list).Cast<ZhangOut_Mingxi>().Single().品名);
                var dates = AppDriver.Descendants(d.Top).OfType<DatePicker>().ToList();
                // Moving the start date back to 1 March adds one March line, for two in all.
                dates[0].Date = new System.DateTime(2024, 3, 1);
                Assert.True(d.WaitUntil(() => Items(list).Count == 2));
                // A ticket of another user within the same range is left out.
                Assert.DoesNotContain(Items(list).Cast<ZhangOut_Mingxi>(), l => l.票号 == "20240305-101");
            }
        }

        [Fact]
        public void J42_SalesOrders_QueryTotalsDetail()
        {
            using (var d = AppDriver.SignIn())
            {
                // opens on 待发货: the approved orders
                Assert.IsType<QueryPiaoOutOrderView>(d.Open<ChaXunView>("销售订单查询"));
                March2024(d);
                var list = d.Find<CustomListView>();
                // The query opens on approved orders, one of which falls in March 2024.
                Assert.True(d.WaitUntil(() => Items(list).Count == 1));

                Menu(d, "合计信息");
                // That order totals 33, and it opens to a detail page with two lines.
                Assert.True(HasButton(d, "订单总金额：33"));

                Assert.IsType<QueryPiaoOutOrderDetailView>(d.Window(() => Pick(list, 0)));
                var lines = d.Named<CustomListView>("listview_Zhang");
                Assert.True(d.WaitUntil(() => Items(lines).Count == 2));
            }
        }

        [Fact]
        public void J43_SalesOrderSummaryByGoods_Detail()
        {
            using (var d = AppDriver.SignIn())
            {
                Assert.IsType<QueryZhangOutOrderView>(d.Open<ChaXunView>("销售订单统计"));
                March2024(d);
                // The summary list is taken by its name and lists two goods for March 2024.
                var list = d.Named<CustomListView>("ZhangOutListView");
                Assert.True(d.WaitUntil(() => Items(list).Count == 2));

                // The 绿茶 row is found by name before it is opened.
                var row = Items(list).Cast<Query_ZhangOutOrder_HuiZong>().ToList().FindIndex(g => g.品名 == "绿茶");
                Assert.IsType<QueryZhangOutOrderDetailView>(d.Window(() => Pick(list, row)));
                var lines = d.Find<CustomListView>();
                Assert.True(d.WaitUntil(() => Items(lines).Count == 1));
                // This detail page opens its totals through a 菜单 entry instead of the icon.
                d.Click("菜单");
                d.Click("合计信息");
                Assert.True(HasButton(d, "总数量：5"));
                // 5 units for 15 in all, that is 3 each on the orders for 绿茶.
                Assert.True(HasButton(d, "订单金额：15"));
            }
        }
    }
}
