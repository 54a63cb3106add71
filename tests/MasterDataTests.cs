/*
 * End-to-end tests of the master-data screens: customers, customer types, areas, suppliers, goods,
 * categories, warehouses, employees, bank accounts and income or expense categories. Each test
 * signs in through AppDriver, opens a screen from ZiLiaoView or SheZhiView, and works it by
 * setting entries, clicking labels or images and picking list rows. It then checks both the list
 * on screen and the records the server holds. The list is loaded asynchronously, so every count is
 * polled with WaitUntil against a number read from the server first. The helpers wrap the
 * title-bar dialog, list rows and record counts.
 */
using System.Collections;
using System.IO;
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
    /// Customers and suppliers (J12–J15), goods and catalogues (J16–J20, J23, J24).
    /// </summary>
    public class MasterDataTests
    {

        /// <summary>The small window shown under the title bar of the top page.</summary>
        static T Dialog<T>(AppDriver d) where T : ContentView
        {
            // Waits until the title bar reports an open dialog, then returns the view of type T.
            // If the wait fails, the recorded messages are joined into the failure text.
            Assert.True(d.WaitUntil(() => d.Find<TopTitleButtonView>().IsShowDialog), string.Join(" | ", d.Shown));
            return d.Find<T>();
        }

        /// <summary>
        /// True once the title bar no longer shows a dialog, which is how the tests see that saving
        /// or deleting closed it.
        /// </summary>
        static bool DialogClosed(AppDriver d) => d.WaitUntil(() => !d.Find<TopTitleButtonView>().IsShowDialog);

        /// <summary>
        /// Returns the rows currently bound to a list. It gives an empty array while ItemsSource is
        /// still null, so a count can be polled before the first load.
        /// </summary>
        static object[] Rows(ListView list) => list.ItemsSource == null ? new object[0] : ((IEnumerable)list.ItemsSource).Cast<object>().ToArray();

        /// <summary>Picks the row of a list as the user taps it.</summary>
        static void Pick(ListView list, System.Func<object, bool> match) => list.SelectedItem = Rows(list).First(match);

        /// <summary>
        /// Raises the Completed event as pressing return would, for the screens that search only on
        /// completion.
        /// </summary>
        static void Complete(Entry entry) => ((IEntryController)entry).SendCompleted();

        /// <summary>How many records of a collection the server holds (that match).</summary>
        static int N(AppDriver d, string collection, System.Func<Newtonsoft.Json.Linq.JObject, bool> match = null) =>
            d.Records(collection).Cast<Newtonsoft.Json.Linq.JObject>().Count(r => match == null || match(r));

        [Fact]
        public void J12_Customers_FindAddEditDelete()
        {
            // The driver is disposed at the end of the test through using.
            using var d = AppDriver.SignIn();
            var page = d.Open<ZiLiaoView>("顾客");
            Assert.IsType<CustomerView>(page);
            var list = d.Named<ListView>("Customer_listView");
            // The expected row count is read from the server before anything is added. Each later
            // check is then relative to it: n + 1 after an add and n again after a delete.
            int n = N(d, "Customer");
            Assert.True(d.WaitUntil(() => Rows(list).Length == n));

            // Window runs the click, and the test expects it to yield the editor page that the
            // click opens.
            var editor = d.Window(() => d.Click("新增"));
            Assert.IsType<EditCustomerView>(editor);
            d.Named<Entry>("Entry_顾客名称").Text = "王五商店";
            d.Click("选择分类");
            // Clicking 查询 inside the category dialog lists the categories. Picking a row then
            // chooses one and closes the dialog, which DialogClosed confirms.
            d.Click("查询", Dialog<SelectCustomerClassView>(d));
            Pick(d.Named<ListView>("listView"), c => ((CustomerTree)c).名称 == "批发客户");
            Assert.True(DialogClosed(d));
            d.Click("保存");
            Assert.True(d.WaitUntil(() => d.Top == page));
            var saved = d.Records("Customer").Single(r => (string)r["顾客名称"] == "王五商店");
            // 拼音码 is expected to be the initials of the name's pinyin: 王五商店 gives WWSD. 分类编号 is
            // the code of the picked category 批发客户.
            Assert.Equal("WWSD", (string)saved["拼音码"]);
            Assert.Equal("001", (string)saved["分类编号"]);
            Assert.True(d.WaitUntil(() => Rows(list).Length == n + 1));

            // filter panel: customer type 批发
            var vm = (CustomerViewModel)page.BindingContext;
            // The filter takes effect only when 确定 is clicked. The expected count is the number of
            // server customers whose 顾客类型ID is 2, and 张三超市 must be among them.
            d.Named<Picker>("picker_顾客类型").SelectedItem = vm.顾客类型s.First(t => t.类型名称 == "批发");
            d.Click("确定");
            Assert.True(d.WaitUntil(() => Rows(list).Length == N(d, "Customer", r => (int)r["顾客类型ID"] == 2)
                && Rows(list).Cast<CustomerQuery>().Any(c => c.顾客名称 == "张三超市")));
            // Puts the type picker back to its first entry before the text search below.
            d.Named<Picker>("picker_顾客类型").SelectedItem = vm.顾客类型s[0];

            // Setting the search text alone is enough here for the list to narrow to the one
            // matching row.
            d.Named<Entry>("SearchEntry").Text = "王五";
            Assert.True(d.WaitUntil(() => Rows(list).Length == 1 && ((CustomerQuery)Rows(list)[0]).顾客名称 == "王五商店"));

            // reopened, it shows its category and keeps it when saved again
            d.Window(() => Pick(list, c => ((CustomerQuery)c).顾客名称 == "王五商店"));
            Assert.Equal("王五商店", d.Named<Entry>("Entry_顾客名称").Text);
            // The editor shows the stored category as a label once it has loaded it.
            Assert.True(d.WaitUntil(() => d.Find<Label>(l => l.Text == "分类：批发客户") != null));
            d.Click("保存");
            Assert.True(d.WaitUntil(() => d.Top == page));
            Assert.Equal("001", (string)d.Records("Customer").Single(r => (string)r["顾客名称"] == "王五商店")["分类编号"]);

            d.Window(() => Pick(list, c => ((CustomerQuery)c).顾客名称 == "王五商店"));
            // The delete button is found by its image file name.
            d.Click("whitedelete.png");
            Assert.True(d.Showed("删除成功!"));
            Assert.DoesNotContain(d.Records("Customer"), r => (string)r["顾客名称"] == "王五商店");
        }

        [Fact]
        public void J12_SaveCustomer_WithoutName_IsRefused()
        {
            using var d = AppDriver.SignIn();
            d.Open<ZiLiaoView>("顾客");
            d.Window(() => d.Click("新增"));
            d.Click("保存");
            Assert.True(d.Showed("请输入顾客名称"));
            // Saving is refused with a tip and no record with an empty name reaches the server.
            Assert.DoesNotContain(d.Records("Customer"), r => (string)r["顾客名称"] == "");
        }

        [Fact]
        public void J13_CustomerTypes_AddWithDiscountAndDelete()
        {
            using var d = AppDriver.SignIn();
            Assert.IsType<CustomerTypeView>(d.Open<ZiLiaoView>("顾客类型"));
            var list = d.Named<ListView>("listView");
            int n = N(d, "CustomerType");
            Assert.True(d.WaitUntil(() => Rows(list).Length == n));

            d.Click("新增");
            var dialog = Dialog<EditCustomerTypeView>(d);
            var vm = (EditCustomerTypeViewModel)dialog.BindingContext;
            d.Named<Entry>("Entry_类型名称").Text = "会员";
            // A discount above 1000 is refused with a tip, and the view model holds 1000 instead
            // of 1200.
            d.Named<Entry>("Entry_折扣").Text = "1200";
            Assert.True(d.Showed("折扣不能大于1000%"));
            Assert.Equal(1000m, vm.dec折扣);
            d.Named<Entry>("Entry_折扣").Text = "90";
            d.Click("保存");
            Assert.True(d.Showed("保存顾客类型成功"));
            Assert.True(DialogClosed(d));
            // The discount is entered as a percentage but stored as a fraction: 90 becomes 0.9.
            Assert.Equal(0.9m, (decimal)d.Records("CustomerType").Single(r => (string)r["类型名称"] == "会员")["折扣"]);
            Assert.True(d.WaitUntil(() => Rows(list).Length == n + 1));

            Pick(list, t => ((CustomerType)t).类型名称 == "会员");
            // Picking the saved type opens the same dialog with the fraction shown as a percentage
            // again: 0.9 shows as 90.
            Assert.Equal(90m, ((EditCustomerTypeViewModel)Dialog<EditCustomerTypeView>(d).BindingContext).dec折扣);
            d.Click("删除");
            Assert.True(d.Showed("删除顾客类型成功"));
            Assert.True(d.WaitUntil(() => Rows(list).Length == n));

            // closing the screen refreshes the cached types the customer editor offers
            Biz_缓存资料.customerTypeList = null;
            d.Click("<");
            Assert.True(d.WaitUntil(() => Biz_缓存资料.customerTypeList?.Count == n));
        }

        [Fact]
        public void J14_Areas_AddFromCustomerEditorAndDelete()
        {
            using var d = AppDriver.SignIn();
            d.Open<ZiLiaoView>("顾客");
            var editor = d.Window(() => d.Click("新增"));
            // The area list is reached from the customer editor, so the editor stays underneath
            // while areas are added.
            var page = d.Window(() => d.Click("编辑所属区域"));
            Assert.IsType<SmallItemView>(page);
            var list = d.Named<ListView>("listView");
            int n = N(d, "SmallItems", r => (string)r["类别"] == "城市区域");
            Assert.True(d.WaitUntil(() => Rows(list).Length == n));

            d.Click("新增");
            Dialog<EditSmallItemView>(d);
            d.Named<Entry>("Entry_名称").Text = "城西";
            d.Click("保存");
            Assert.True(DialogClosed(d));
            var saved = d.Records("SmallItems").Single(r => (string)r["名称"] == "城西");
            // An area added from this screen is stored under 类别 城市区域.
            Assert.Equal("城市区域", (string)saved["类别"]);
            Assert.True(d.WaitUntil(() => Rows(list).Length == n + 1));
            // The customer editor underneath already offers the new area, without being reopened.
            Assert.Contains(((EditCustomerViewModel)editor.BindingContext).SuoShuQuYus, a => a.名称 == "城西");

            ((SmallItemViewModel)page.BindingContext).DeleteSmallItem_Command.Execute(Rows(list).Cast<SmallItems>().Single(a => a.名称 == "城西"));
            Assert.True(d.WaitUntil(() => Rows(list).Length == n));
            Assert.DoesNotContain(d.Records("SmallItems"), r => (string)r["名称"] == "城西");
        }

        [Fact]
        public void J15_Suppliers_FindAddEditDelete()
        {
            using var d = AppDriver.SignIn();
            var page = d.Open<ZiLiaoView>("供应商");
            Assert.IsType<SupplierView>(page);
            var list = d.Named<ListView>("listView");
            int n = N(d, "Supplier");
            Assert.True(d.WaitUntil(() => Rows(list).Length == n));

            var editor = d.Window(() => d.Click("新增"));
            Assert.IsType<EditSupplierView>(editor);
            d.Named<Entry>("Entry_名称").Text = "新星商贸";
            var kinds = d.Named<Picker>("Picker_供应商分类");
            // The supplier kinds are SmallItems, and one is chosen by setting SelectedItem to one
            // of them.
            kinds.SelectedItem = kinds.ItemsSource.Cast<SmallItems>().Single(k => k.名称 == "食品");
            d.Click("保存");
            Assert.True(d.WaitUntil(() => d.Top == page));
            var saved = d.Records("Supplier").Single(r => (string)r["名称"] == "新星商贸");
            Assert.Equal("XXSM", (string)saved["拼音码"]);
            Assert.Equal("食品", (string)saved["供应商分类"]);
            // A new supplier gets 采购折扣 1 without it being entered.
            Assert.Equal(1m, (decimal)saved["采购折扣"]);
            Assert.True(d.WaitUntil(() => Rows(list).Length == n + 1));

            d.Named<Entry>("SearchEntry").Text = "新星";
            // The supplier search runs on Completed, so the text is followed by Complete.
            Complete(d.Named<Entry>("SearchEntry"));
            Assert.True(d.WaitUntil(() => Rows(list).Length == 1));

            d.Window(() => Pick(list, s => ((SupplierChoose)s).名称 == "新星商贸"));
            Assert.Equal("新星商贸", d.Named<Entry>("Entry_名称").Text);
            // Deleting from the supplier editor returns to the list page.
            d.Click("whitedelete.png");
            Assert.True(d.WaitUntil(() => d.Top == page));
            Assert.DoesNotContain(d.Records("Supplier"), r => (string)r["名称"] == "新星商贸");
        }

        [Fact]
        public void J15_SaveSupplier_WithoutName_IsRefused()
        {
            using var d = AppDriver.SignIn();
            d.Open<ZiLiaoView>("供应商");
            d.Window(() => d.Click("新增"));
            d.Click("保存");
            Assert.True(d.Showed("请输入供应商名称"));
            Assert.DoesNotContain(d.Records("Supplier"), r => (string)r["名称"] == "");
        }

        [Fact]
        public void J16_Goods_SearchFilterScanAndPicture()
        {
            using var d = AppDriver.SignIn();
            var page = d.Open<ZiLiaoView>("商品资料");
            Assert.IsType<GoodsManagerView>(page);
            var vm = (GoodsManagerViewModel)page.BindingContext;
            var list = d.Find<ListView>();
            // Only goods whose 已停用 is 0 appear, so the expected count leaves out stopped goods.
            int n = N(d, "Goods", r => (int)r["已停用"] == 0);
            Assert.True(d.WaitUntil(() => Rows(list).Length == n));

            var search = d.Find<Entry>(e => e.Placeholder == "拼音码/条码/名称");
            search.Text = "矿泉";
            Complete(search);
            Assert.True(d.WaitUntil(() => Rows(list).Length == 1));

            // filter panel: category 日用品, then brand 清泉
            search.Text = "";
            // The search text is cleared and the search run again, which brings back the full list
            // before the filter panel is used.
            vm.SearchGoods_Command.Execute(null);
            // the brand and state drop-downs open their pickers with no error tip
            int tips = d.Shown.Count;
            // The brand and state drop-downs are found as the two images showing dropdown.png.
            var drops = AppDriver.Descendants(page).OfType<Image>().Where(i => i.Source is FileImageSource f && f.File == "dropdown.png").ToList();
            Assert.Equal(2, drops.Count);
            drops.ForEach(AppDriver.Tap);
            // A WaitUntil limited to 500 ms must time out, meaning no new message appeared.
            Assert.False(d.WaitUntil(() => d.Shown.Count > tips, 500), string.Join(" | ", d.Shown));
            vm.SelectGoodsClass_Command.Execute(null);
            var dialog = Dialog<SelectGoodsClassView>(d);
            Pick(d.Named<ListView>("list_上级分类"), c => ((GoodsType上级)c).父级分类.名称 == "日用品");
            d.Click("确定", dialog);
            Assert.True(DialogClosed(d));
            d.Click("确定");
            // Top-level category codes have three characters and child codes extend them.
            // Filtering on a top category is therefore expected to list exactly the goods whose
            // 分类编号 starts with that code, here 002.
            Assert.True(d.WaitUntil(() => Rows(list).Length == N(d, "Goods", r => ((string)r["分类编号"]).StartsWith("002"))
                && Rows(list).Cast<GoodsQuery>().All(g => g.分类编号.StartsWith("002"))));
            // An empty GoodsType clears the category filter, so the next 确定 filters by brand
            // alone.
            vm.商品分类_Now = new GoodsType();
            vm.品牌List_Now = vm.品牌List.Single(b => b.名称 == "清泉");
            d.Click("确定");
            Assert.True(d.WaitUntil(() => Rows(list).Length == N(d, "Goods", r => (string)r["品牌"] == "清泉")
                && Rows(list).Cast<GoodsQuery>().All(g => g.品牌 == "清泉")));

            // the goods picture (洗发水 has one; 手机 has none)
            vm.品牌List_Now = vm.品牌List[0];
            d.Click("确定");
            Assert.True(d.WaitUntil(() => Rows(list).Length == n));
            foreach (var name in new[] { "绿茶", "洗发水" })
            {
                // The list's cells are built by hand from its ItemTemplate and bound to a row, so
                // the MyImage inside can be tapped.
                var cell = (ViewCell)list.ItemTemplate.CreateContent();
                cell.BindingContext = Rows(list).Cast<GoodsQuery>().Single(g => g.品名 == name);
                AppDriver.Tap(d.Find<MyImage>(root: cell));
            }
            // Of the two taps, one is expected to give the no-picture tip and the other to open a
            // PictureView.
            Assert.True(d.Showed("该商品暂时没有图片!"));
            var picture = (PictureViewModel)Dialog<PictureView>(d).BindingContext;
            // The picture is shown from a file, and that file must exist on disk.
            Assert.True(File.Exists(((FileImageSource)picture.PictureSource).File));

            // scan a barcode with the camera
            d.Window(() => d.Find<Image>(i => i.Source is FileImageSource f && f.File == "grayscan.png").GestureRecognizers.OfType<TapGestureRecognizer>().First().Command.Execute(null));
            // ZXing draws the barcode as CODE_128 pixel data 400 by 100. It is then fed to the
            // scan view's analyser as if the camera had read it.
            var pixels = new ZXing.BarcodeWriterPixelData { Format = ZXing.BarcodeFormat.CODE_128, Options = { Width = 400, Height = 100 } }.Write("6900000000028");
            ((CustomScanPage)d.Top).zxing.Analyze(pixels.Pixels, pixels.Width, pixels.Height);
            // A read barcode returns to the goods page and searches for it. The result is one row,
            // 绿茶, the goods with that barcode.
            Assert.True(d.WaitUntil(() => d.Top == page && Rows(list).Length == 1 && ((GoodsQuery)Rows(list)[0]).品名 == "绿茶"));
        }

        [Fact]
        public void J17_Goods_AddWithBarcodeCheckEditDelete()
        {
            using var d = AppDriver.SignIn();
            var page = d.Open<ZiLiaoView>("商品资料");
            var list = d.Find<ListView>();
            int n = N(d, "Goods", r => (int)r["已停用"] == 0);
            Assert.True(d.WaitUntil(() => Rows(list).Length == n));

            Assert.IsType<EditGoodsView>(d.Window(() => d.Click("新增")));
            d.Named<Entry>("Entry_品名").Text = "可乐";
            d.Named<Entry>("Entry_条码").Text = "6900000000011";
            d.Named<Entry>("Entry_零售价").Text = "3";
            d.Click("选择分类");
            var dialog = Dialog<SelectGoodsClassView>(d);
            Pick(d.Named<ListView>("list_上级分类"), c => ((GoodsType上级)c).父级分类.名称 == "食品");
            Pick(d.Named<ListView>("list_下级分类"), c => ((GoodsTypeQuery)c).名称 == "饮料");
            d.Click("确定", dialog);
            Assert.True(DialogClosed(d));
            d.Click("保存");
            // The first barcode belongs to 矿泉水, so saving is refused with a tip naming it.
            // Changing the barcode lets the save through.
            Assert.True(d.Showed("条码与商品[矿泉水]重复"));
            d.Named<Entry>("Entry_条码").Text = "6900000000059";
            d.Click("保存");
            Assert.True(d.WaitUntil(() => d.Top == page));
            var saved = d.Records("Goods").Single(r => (string)r["品名"] == "可乐");
            Assert.Equal("KL", (string)saved["拼音码"]);
            // The code combines the parent and child codes: 食品 is 001 and 饮料 under it is 001001.
            Assert.Equal("001001", (string)saved["分类编号"]);
            Assert.Equal(3m, (decimal)saved["零售价"]);
            Assert.True(d.WaitUntil(() => Rows(list).Length == n + 1));

            d.Window(() => Pick(list, g => ((GoodsQuery)g).品名 == "可乐"));
            Assert.Equal("6900000000059", d.Named<Entry>("Entry_条码").Text);
            d.Click("whitedelete.png");
            Assert.True(d.Showed("删除成功!"));
            Assert.True(d.WaitUntil(() => d.Top == page && Rows(list).Length == n));
        }

        [Fact]
        public void J18_GoodsCategories_TwoLevels()
        {
            using var d = AppDriver.SignIn();
            Assert.IsType<GoodsClassManagerView>(d.Open<ZiLiaoView>("商品分类"));
            var tops = d.Named<ListView>("list_上级分类");
            int n = N(d, "GoodsType", r => ((string)r["分类编号"]).Length == 3);
            Assert.True(d.WaitUntil(() => Rows(tops).Length == n));

            d.Click("编辑");
            // 编辑 without a selected category gives a tip and opens nothing.
            Assert.True(d.Showed("请选择要编辑的商品分类！"));

            d.Click("新增");
            Dialog<EditGoodsClassView>(d);
            d.Named<Entry>("Entry_名称").Text = "文具";
            d.Click("保存");
            Assert.True(d.Showed("保存成功！"));
            // A category added with no parent selected is top level, and its code has three
            // characters.
            Assert.Equal(3, ((string)d.Records("GoodsType").Single(r => (string)r["名称"] == "文具")["分类编号"]).Length);
            Assert.True(d.WaitUntil(() => Rows(tops).Length == n + 1));

            // Picking a top category fills list_下级分类 with its children, and 新增 then adds under
            // that parent.
            Pick(tops, c => ((GoodsType上级)c).父级分类.名称 == "食品");
            Assert.Contains(Rows(d.Named<ListView>("list_下级分类")), c => ((GoodsTypeQuery)c).名称 == "饮料");
            d.Click("新增");
            Dialog<EditGoodsClassView>(d);
            d.Named<Entry>("Entry_名称").Text = "零食";
            d.Click("保存");
            Assert.True(DialogClosed(d));
            var code = (string)d.Records("GoodsType").Single(r => (string)r["名称"] == "零食")["分类编号"];
            // A child of 食品 gets a six-character code beginning with 食品's code 001.
            Assert.True(code.Length == 6 && code.StartsWith("001"), code);

            Pick(tops, c => ((GoodsType上级)c).父级分类.名称 == "文具");
            d.Click("编辑");
            Dialog<EditGoodsClassView>(d);
            d.Click("删除");
            Assert.True(d.Showed("删除成功！"));
            Assert.True(d.WaitUntil(() => Rows(tops).Length == n));
        }

        [Fact]
        public void J18_CategoryPicker_AddsAClassAndPicksIt()
        {
            using var d = AppDriver.SignIn();
            var vm = (GoodsManagerViewModel)d.Open<ZiLiaoView>("商品资料").BindingContext;
            vm.SelectGoodsClass_Command.Execute(null);
            var picker = Dialog<SelectGoodsClassView>(d);
            d.Click("确定", picker);
            // 确定 with nothing picked gives a tip and leaves the picker open.
            Assert.True(d.Showed("请选择商品分类！"));

            d.Click("新增", picker);
            // 新增 inside the picker opens the class editor in its place.
            d.Named<Entry>("Entry_名称", Dialog<EditGoodsClassView>(d)).Text = "文具";
            d.Click("保存");
            // After saving, the same picker instance is shown again with the new class listed, so
            // it can be picked at once.
            Assert.True(d.WaitUntil(() => d.Find<SelectGoodsClassView>() == picker));
            Pick(d.Named<ListView>("list_上级分类"), c => ((GoodsType上级)c).父级分类.名称 == "文具");
            d.Click("确定", picker);
            Assert.True(DialogClosed(d));
            // Confirming the picker sets the goods screen's current category.
            Assert.Equal("文具", vm.商品分类_Now.名称);
        }

        [Fact]
        public void J19_Warehouses_AddStopAndRefreshCache()
        {
            using var d = AppDriver.SignIn();
            Assert.IsType<LibManagerView>(d.Open<ZiLiaoView>("仓库资料"));
            var list = d.Named<ListView>("listView");
            int n = N(d, "Lib", r => (int)r["已停用"] == 0);
            Assert.True(d.WaitUntil(() => Rows(list).Length == n));

            d.Click("新增");
            Dialog<EditLibView>(d);
            d.Named<Entry>("Entry_仓库名称").Text = "三号仓";
            d.Click("保存");
            Assert.True(DialogClosed(d));
            Assert.True(d.WaitUntil(() => Rows(list).Length == n + 1));

            Pick(list, l => ((Lib)l).仓库名称 == "三号仓");
            Dialog<EditLibView>(d);
            // Turning the switch on and saving stops the warehouse: its 已停用 becomes 1 and it drops
            // out of the active list.
            d.Find<Switch>().IsToggled = true;
            d.Click("保存");
            Assert.True(DialogClosed(d));
            Assert.Equal(1, (int)d.Records("Lib").Single(r => (string)r["仓库名称"] == "三号仓")["已停用"]);
            Assert.True(d.WaitUntil(() => Rows(list).Length == n));

            d.Click("<");
            // Closing the screen refreshes the cached warehouse list to the active count and
            // returns to MainView.
            Assert.True(d.WaitUntil(() => Biz_缓存资料.libList?.Count == n && d.Top is MainView));
        }

        [Fact]
        public void J20_Employees_AddEditDelete()
        {
            using var d = AppDriver.SignIn();
            var page = d.Open<ZiLiaoView>("员工资料");
            Assert.IsType<EmployeeManagerView>(page);
            var list = d.Named<ListView>("listView");
            int n = d.Records("Employee").Count;
            Assert.True(d.WaitUntil(() => Rows(list).Length == n));

            Assert.IsType<EditEmployeeView>(d.Window(() => d.Click("新增")));
            // On a new employee, the image button only shows a data tip.
            d.Click("liebiao.png");
            Assert.True(d.Showed("数据异常，请重新打开"));
            d.Named<Entry>("Entry_姓名").Text = "钱七";
            d.Click("保存");
            Assert.True(d.WaitUntil(() => d.Top == page && Rows(list).Length == n + 1));
            // An employee saved with only a name gets 性别 男.
            Assert.Equal("男", (string)d.Records("Employee").Single(r => (string)r["姓名"] == "钱七")["性别"]);

            d.Window(() => Pick(list, e => ((Employee)e).姓名 == "钱七"));
            Assert.Equal("钱七", d.Named<Entry>("Entry_姓名").Text);
            d.Click("liebiao.png");
            // On an existing employee, the same image button asks for confirmation, and the
            // employee is then removed.
            Assert.True(d.Showed("确认删除此员工吗?"));
            Assert.True(d.WaitUntil(() => d.Top == page && Rows(list).Length == n));
        }

        [Fact]
        public void J23_BankAccounts_AddAndDelete()
        {
            using var d = AppDriver.SignIn();
            Assert.IsType<BankManagerView>(d.Open<SheZhiView>("银行设置"));
            var list = d.Named<ListView>("listView");
            int n = N(d, "FinanceZiChan", r => (string)r["资产类别"] == "银行");
            Assert.True(d.WaitUntil(() => Rows(list).Length == n));

            d.Click("新增");
            Dialog<EditBankView>(d);
            d.Click("保存");
            // Saving without a name is refused with a tip and the dialog stays open.
            Assert.True(d.Showed("名称为空"));
            d.Named<Entry>("Entry_名称").Text = "建设银行";
            d.Click("保存");
            Assert.True(DialogClosed(d));
            Assert.True(d.WaitUntil(() => Rows(list).Length == n + 1));

            Pick(list, b => ((Finance_ZiChan)b).名称 == "建设银行");
            Assert.Equal("建设银行", d.Named<Entry>("Entry_名称", Dialog<EditBankView>(d)).Text);
            d.Click("删除");
            Assert.True(DialogClosed(d));
            Assert.True(d.WaitUntil(() => Rows(list).Length == n));
            Assert.DoesNotContain(d.Records("FinanceZiChan"), r => (string)r["名称"] == "建设银行");
        }

        [Fact]
        public void J24_IncomeExpenseCategories_AddAndDelete()
        {
            using var d = AppDriver.SignIn();
            Assert.IsType<JingYingFenLeiView>(d.Open<SheZhiView>("经营分类"));
            var list = d.Named<ListView>("listView");
            int income = N(d, "JingYingFenLei", r => (string)r["收入或支出"] == "收入"), n = N(d, "JingYingFenLei", r => (string)r["收入或支出"] == "支出");
            // The screen starts on the 收入 categories, and clicking 支出 switches the list to the 支出
            // ones.
            Assert.True(d.WaitUntil(() => Rows(list).Length == income && Rows(list).Cast<JingYingFenLei>().All(c => c.收入或支出 == "收入")));

            d.Click("支出");
            Assert.True(d.WaitUntil(() => Rows(list).Length == n && Rows(list).Cast<JingYingFenLei>().All(c => c.收入或支出 == "支出")));
            d.Click("新增");
            Dialog<EditJingYingFenLeiView>(d);
            // Leaving the editor with < closes the dialog without adding anything.
            d.Click("<");
            Assert.True(DialogClosed(d));
            Assert.True(d.WaitUntil(() => Rows(list).Length == n));

            d.Click("新增");
            Dialog<EditJingYingFenLeiView>(d);
            d.Named<Entry>("Entry_名称").Text = "水电";
            d.Click("保存");
            Assert.True(d.Showed("保存成功"));
            // A new category takes the kind of the tab that is showing, here 支出.
            Assert.Equal("支出", (string)d.Records("JingYingFenLei").Single(r => (string)r["名称"] == "水电")["收入或支出"]);
            Assert.True(d.WaitUntil(() => Rows(list).Length == n + 1));

            Pick(list, c => ((JingYingFenLei)c).名称 == "水电");
            Dialog<EditJingYingFenLeiView>(d);
            d.Click("删除");
            // Deletion asks for confirmation, and the row count is expected to return to n.
            Assert.True(d.Showed("确认删除此经营分类吗?"));
            Assert.True(d.WaitUntil(() => Rows(list).Length == n));
        }
    }
}
