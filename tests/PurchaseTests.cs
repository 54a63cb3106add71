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
    /// Purchase (issue 11): purchase-in and returns (J31, J32), purchase queries (J44–J46).
    /// </summary>
    public class PurchaseTests
    {
        /// <summary>Opens a menu entry from a MainView tab as the user taps it (windows open at most one a second).</summary>
        static Page Open<TTab>(AppDriver d, string title) where TTab : MenuTabView
        {
            var main = (MainView)Application.Current.MainPage;
            var tab = main.Children.OfType<TTab>().First();
            main.CurrentPage = tab;
            tab.SendAppearing();
            var list = d.Find<ListView>(root: tab);
            var items = ((IEnumerable)list.ItemsSource).Cast<MenuButtonRight>().ToList();
            return Window(d, () => list.NotifyRowTapped(items.FindIndex(m => m.Title == title), null));
        }

        /// <summary>Does what opens a window and waits for it on top.</summary>
        static Page Window(AppDriver d, System.Action open)
        {
            var before = d.Top;
            Thread.Sleep(1100);
            open();
            Assert.True(d.WaitUntil(() => d.Top != before), "no window opened: " + string.Join(" | ", d.Shown));
            return d.Top;
        }

        static void Pick(ListView list, System.Func<object, bool> match)
        {
            list.SelectedItem = ((IEnumerable)list.ItemsSource).Cast<object>().First(match);
        }

        /// <summary>On an open ticket editor: picks the supplier, adds goods from the goods picker (quantity given), closes the picker.</summary>
        static void FillTicket(AppDriver d, string supplier, string goods, string quantity)
        {
            var editor = d.Top;
            AppDriver.Tap(d.Find<Grid>(g => g.GestureRecognizers.OfType<TapGestureRecognizer>().Any(t => t.Command != null)));
            d.Named<Entry>("Entry_拼音码").Text = supplier;
            d.Click("查询");
            Pick(d.Named<ListView>("listview_Supplier"), s => ((SupplierChoose)s).名称 == supplier);
            var picker = Window(d, () => d.Click("添加商品"));
            var search = d.Find<SearchView>();
            search.TextValue = goods;
            search.SearchCommand.Execute(null);
            Assert.True(d.WaitUntil(() => ((SelectGoodsViewModel)picker.BindingContext).Goods?.Count > 0));
            Pick(d.Find<ListView>(l => l.ItemsSource is IEnumerable e && e.OfType<GoodsChoose>().Any()), g => ((GoodsChoose)g).品名 == goods);
            Assert.True(d.WaitUntil(() => d.Find<Entry>(e => e.StyleId == "Entry_数量") != null));
            d.Named<Entry>("Entry_数量").Text = quantity;
            d.Click("确定");
            d.Click("选好了");
            Assert.True(d.WaitUntil(() => d.Top == editor));
        }

        [Fact]
        public void J31_PurchaseIn_CreateAddGoodsApprove()
        {
            using (var d = AppDriver.SignIn())
            {
                Open<KaiDanView>(d, "采购入库");
                var editor = Window(d, () => d.Click("新增"));
                Assert.IsType<EditPiaoView>(editor);
                FillTicket(d, "清泉饮品批发", "矿泉水", "5");
                var vm = (EditPiaoViewModel)editor.BindingContext;
                Assert.Equal(5m, vm.入库金额);
                d.Click("审核");
                Assert.True(d.Showed("审核成功"));
                var piao = d.Records("PiaoIn").Single();
                Assert.Equal("已审核", (string)piao["票状态"]);
                Assert.Equal(5m, (decimal)piao["欠款额"]);
                Assert.Equal(5m, (decimal)d.Records("ZhangIn").Single()["数量"]);
            }
        }
    }
}
