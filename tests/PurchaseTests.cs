/*
 * End-to-end tests of purchase tickets and purchase queries through AppDriver. FillTicket builds a
 * ticket in a fixed order: ChooseSupplier, then OpenLine through the goods picker, then the
 * quantity, confirm and 选好了 back to the editor. After approval, the tests check the server records
 * PiaoIn and ZhangIn, stock from d.Stock, drafts saved on leaving, the query screens' lists and
 * drill-downs, the quantity rules for purchase and return lines, and batch-added serial numbers.
 */
using System;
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
    /// Purchase: purchase-in and returns (J31, J32), purchase queries (J44–J46).
    /// </summary>
    public class PurchaseTests
    {

        static void Pick(ListView list, System.Func<object, bool> match)
        {
            // Selecting a row is how the tests tap it. ItemsSource must already be set when this
            // is called.
            list.SelectedItem = ((IEnumerable)list.ItemsSource).Cast<object>().First(match);
        }

        /// <summary>On a ticket editor: taps 供应商 and picks one in the supplier dialog.</summary>
        internal static void ChooseSupplier(AppDriver d, string supplier)
        {
            // The supplier field is the Grid with a tap gesture that has a command, and tapping it
            // opens the supplier dialog.
            AppDriver.Tap(d.Find<Grid>(g => g.GestureRecognizers.OfType<TapGestureRecognizer>().Any(t => t.Command != null)));
            d.Named<Entry>("Entry_拼音码").Text = supplier;
            d.Click("查询");
            // Picking the supplier row chooses it for the ticket.
            Pick(d.Named<ListView>("listview_Supplier"), s => ((SupplierChoose)s).名称 == supplier);
        }

        /// <summary>On a ticket editor: 添加商品, searches the goods and taps one (then its stock record), which opens the line dialog.</summary>
        internal static void OpenLine(AppDriver d, string goods, string stockBatch = null)
        {
            var picker = d.Window(() => d.Click("添加商品"));
            var search = d.Find<SearchView>();
            // The search text is set and SearchCommand run directly; the wait then lets the goods
            // load.
            search.TextValue = goods;
            search.SearchCommand.Execute(null);
            Assert.True(d.WaitUntil(() => ((SelectGoodsViewModel)picker.BindingContext).Goods?.Count > 0));
            // The goods list is told apart from the picker's other lists by holding GoodsChoose
            // items.
            Pick(d.Find<ListView>(l => l.ItemsSource is IEnumerable e && e.OfType<GoodsChoose>().Any()), g => ((GoodsChoose)g).品名 == goods);
            if (stockBatch != null)
                Pick(d.Named<ListView>("listview_NowLib"), n => ((NowLib_Query)n).序列号 == stockBatch);
            Assert.True(d.WaitUntil(() => d.Named<Entry>("Entry_数量") != null));
        }

        /// <summary>On an open ticket editor: supplier, one goods line with the quantity, back from the goods picker.</summary>
        internal static void FillTicket(AppDriver d, string supplier, string goods, string quantity, string stockBatch = null)
        {
            // The editor is remembered so the helper can wait until the goods picker has closed
            // back to it.
            var editor = d.Top;
            ChooseSupplier(d, supplier);
            OpenLine(d, goods, stockBatch);
            d.Named<Entry>("Entry_数量").Text = quantity;
            // 确定 adds the line to the picker, and 选好了 takes the lines back to the ticket editor.
            d.Click("确定");
            d.Click("选好了");
            Assert.True(d.WaitUntil(() => d.Top == editor));
        }

        [Fact]
        public void J31_PurchaseIn_CreateAddGoodsApprove()
        {
            using (var d = AppDriver.SignIn())
            {
                d.Open<KaiDanView>("采购入库");
                var editor = d.Window(() => d.Click("新增"));
                Assert.IsType<EditPiaoView>(editor);
                FillTicket(d, "清泉饮品批发", "矿泉水", "5");
                var vm = (EditPiaoViewModel)editor.BindingContext;
                Assert.Equal(5m, vm.入库金额);
                d.Click("审核");
                Assert.True(d.Showed("审核成功"));
                var piao = d.Records("PiaoIn").Last();
                Assert.Equal("已审核", (string)piao["票状态"]);
                // The whole amount is still owed just after approval.
                Assert.Equal(5m, (decimal)piao["欠款额"]);
                // The ticket's line is found through its 入库票ID and holds the entered quantity.
                Assert.Equal(5m, (decimal)d.Records("ZhangIn").Single(z => (int)z["入库票ID"] == (int)piao["入库票ID"])["数量"]);
                Assert.Equal(125m, d.Stock(1));
            }
        }

        [Fact]
        public void J32_PurchaseReturn_PickStockRecordApprove()
        {
            using (var d = AppDriver.SignIn())
            {
                d.Open<KaiDanView>("采购退货");
                var editor = d.Window(() => d.Click("新增"));
                Assert.IsType<EditPiaoInTuiHuoView>(editor);
                // 手机 has two stock records in 总仓: the stock chooser comes first; a return line starts at -1
                FillTicket(d, "默认供应商", "手机", "-1", "SN1002");
                d.Click("审核");
                Assert.True(d.Showed("审核成功"));
                var piao = d.Records("PiaoIn").Last();
                Assert.Equal("采购退货", (string)piao["入库方式"]);
                // A return is stored as a PiaoIn with 入库方式 采购退货 and a negative amount.
                Assert.Equal(-800m, (decimal)piao["入库金额"]);
                Assert.Equal(1m, d.Stock(4));
            }
        }
        [Fact]
        public void J44_PurchaseTicketQuery_Detail()
        {
            using (var d = AppDriver.SignIn())
            {
                var vm = (QueryPiaoInViewModel)d.Open<ChaXunView>("采购入库查询").BindingContext;
                // Moving the start date back brings the tickets under test into the query range.
                d.Find<DatePicker>().Date = new DateTime(2026, 11, 1);
                Assert.True(d.WaitUntil(() => vm.piaoInQueries.Any(p => p.入库票ID == 101)));
                // Picking ticket 101 in the query list opens its detail page, which is expected to
                // show one line, 绿茶.
                var detail = d.Window(() => Pick(d.Find<ListView>(l => l.ItemsSource == vm.piaoInQueries), p => ((Query_PiaoIn)p).入库票ID == 101));
                Assert.True(d.WaitUntil(() => ((QueryPiaoInDetialViewModel)detail.BindingContext).Query_ZhangIns.Single().品名 == "绿茶"));
            }
        }

        [Fact]
        public void J45_PurchaseSummaryByGoods_DrillDown()
        {
            using (var d = AppDriver.SignIn())
            {
                var vm = (QueryZhangInViewModel)d.Open<ChaXunView>("采购统计").BindingContext;
                d.Find<DatePicker>().Date = new DateTime(2026, 11, 1);
                Assert.True(d.WaitUntil(() => vm.zhangInQueries.Any(z => z.品名 == "绿茶" && z.数量 == 250m)));
                // Picking the 绿茶 summary row opens a detail page listing the one ticket behind it.
                var detail = d.Window(() => Pick(d.Find<ListView>(l => l.ItemsSource == vm.zhangInQueries), z => ((Query_ZhangIn_HuiZong)z).品名 == "绿茶"));
                Assert.True(d.WaitUntil(() => ((QueryZhangInDetialViewModel)detail.BindingContext).zhangInQuery_PiaoIns.Single().票号 == "20261118-101"));
            }
        }

        [Fact]
        public void J46_PurchaseLines_FilterBySupplier()
        {
            using (var d = AppDriver.SignIn())
            {
                var vm = (QueryZhangInMingXiViewModel)d.Open<ChaXunView>("采购明细查询").BindingContext;
                d.Find<DatePicker>().Date = new DateTime(2026, 11, 1);
                Assert.True(d.WaitUntil(() => vm.ZhangInQueries?.Single().供应商名称 == "清泉饮品批发"));
                // A supplier name that matches nothing gives a tip and an empty list.
                d.Find<Entry>().Text = "没有这个供应商";
                d.Click("查询");
                Assert.True(d.Showed("没有更多数据"));
                Assert.Empty(vm.ZhangInQueries);
            }
        }
        [Fact]
        public void J31_DraftSavedOnClose_ReopensFromList()
        {
            using (var d = AppDriver.SignIn())
            {
                var list = d.Open<KaiDanView>("采购入库");
                d.Window(() => d.Click("新增"));
                FillTicket(d, "清泉饮品批发", "绿茶", "3");
                // Leaving the editor with the back button saves the ticket as 草稿.
                d.Top.SendBackButtonPressed();
                Assert.True(d.WaitUntil(() => d.Top == list));
                Assert.Equal("草稿", (string)d.Records("PiaoIn").Last()["票状态"]);
                var editor = d.Window(() => Pick(d.Find<ListView>(), p => ((Query_PiaoIn)p).票状态 == "草稿"));
                var vm = (EditPiaoViewModel)editor.BindingContext;
                Assert.True(vm.Is草稿票);
                // The reopened draft keeps its supplier and total: 3 of 绿茶 give 6.
                Assert.Equal(6m, vm.入库金额);
                Assert.Equal("清泉饮品批发", vm.Supplier.名称);
            }
        }

        [Fact]
        public void LineRules_SupplierFirst_PurchaseQuantityAboveZero_ReturnQuantityBelowZero()
        {
            using (var d = AppDriver.SignIn())
            {
                d.Open<KaiDanView>("采购入库");
                d.Window(() => d.Click("新增"));
                d.Click("添加商品");
                // 添加商品 is refused until a supplier has been chosen.
                Assert.True(d.Showed("请先选择供应商"));
                ChooseSupplier(d, "清泉饮品批发");
                OpenLine(d, "矿泉水");
                d.Named<Entry>("Entry_数量").Text = "0";
                d.Click("确定");
                Assert.True(d.Showed("数量应大于零"));
                // A quantity of 0 is refused and no line is added to the picker.
                Assert.Empty(((SelectGoodsViewModel)d.Top.BindingContext).ZhangIns);
            }
            // A second signed-in session checks the return rule, where a positive quantity is
            // refused.
            using (var d = AppDriver.SignIn())
            {
                d.Open<KaiDanView>("采购退货");
                d.Window(() => d.Click("新增"));
                ChooseSupplier(d, "清泉饮品批发");
                OpenLine(d, "矿泉水");
                d.Named<Entry>("Entry_数量").Text = "2";
                d.Click("确定");
                Assert.True(d.Showed("数量应小于零"));
            }
        }

        [Fact]
        public void J30_PurchaseInLine_BatchAddSerials()
        {
            using (var d = AppDriver.SignIn())
            {
                d.Open<KaiDanView>("采购入库");
                d.Window(() => d.Click("新增"));
                ChooseSupplier(d, "清泉饮品批发");
                OpenLine(d, "矿泉水");
                // Keeps the line's view model so its serials and quantity can be checked after the
                // serial views close.
                var line = (EditZhangInViewModel)d.Named<Entry>("Entry_数量").BindingContext;
                d.Window(() => d.Click("序列号"));
                // Waits over a second, as NewApp does to get past the one-second navigation guard,
                // before the next view is opened.
                Thread.Sleep(1100);
                d.Click("piliangadd.png");
                // One serial number per line of the editor.
                d.Named<Editor>("txt_序列号").Text = "A1\nA2\nA3";
                d.Click("确定", d.Find<PiLiangAddSerialView>());
                d.Click("确认添加");
                // The serials are stored in one string with a comma before each and after the
                // last. The quantity follows their count: three serials give 3.
                Assert.True(d.WaitUntil(() => line.InZhangInfo.序列号 == ",A1,A2,A3,"));
                Assert.Equal(3m, line.InZhangInfo.数量);
            }
        }
    }
}
