/*
 * Builds the goods-selection page. It stores the buyer, the display flag and the already-added
 * details, and creates a goods grid whose tap handler either opens the type-modification view or
 * runs the selection command. It then picks the sale mode, which decides whether the toolbar
 * shows. It also subscribes to the detail page's return event and, outside display mode, reads a
 * per-business setting for the added-goods button.
 */
namespace Stock
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Acr.UserDialogs;
    using Business;
    using SkiaSharp;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using System.Runtime.CompilerServices;
    using Frame;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectGoodsView : BaseContentPage
    {
        /// <summary>
        ///  商品选择界面初始化
        /// </summary>
        /// <param name="business">本单要选择商品的业态</param>
        /// <param name="customer">买方</param>
        /// <param name="bill">选择所需加入的单据</param>
        /// <param name="sale">选择出入库的商品时判断使用，1买进，2卖出，3卖出不会产生现金流</param>
        /// <param name="Display">APP是否作为显示用</param>
        /// <param name="BuyList">已加入的商品明细</param>
        public SelectGoodsView(Business.BusinessTypes business, ECustomer customer, INoteMain bill, SaleTypes sale, bool Display, IList<INoteDetail> BuyList)
        {
            InitializeComponent();
            if (bill != null)
            {
                if (NoteMainTypeHelper.GetTableName(bill).Equals("ECollation"))      // 单据类型为自动盘点
                {
                    SaleType = SaleTypes.SuCai;          
                }
            }

            this.customer = customer;
            this.IsDisplay = Display;
            // BuyItems is never left null; with no list given it starts empty.
            if (BuyList != null) BuyItems = BuyList;
            else
                BuyItems = new List<INoteDetail>();
            // Releases any existing grid before a new one replaces it.
            if (GoodsGridList1 != null) GoodsGridList1.Dispose();
            GoodsGridList1 = new GoodsGridList(null, (o, e) =>
            {
                // With the modify box ticked, a tapped row opens the type-modification view for
                // that goods' business type, passing the view context, customer and page context.
                // Otherwise the grid's selected item goes through MySelectedCommand.
                if (ModifyTypeCheck.IsChecked)
                {
                    var parentValues = new object[] { ModityTypeView.BindingContext, customer, this.BindingContext };
                    ModityTypeView.ModityInit(((INoteDetail)((ViewCell)o).BindingContext).Goods.BusinessType, parentValues);
                    ModifyModel(parentValues);
                }
                else
                {
                    MySelectedCommand.Execute(GoodsGridList1.View.SelectedItem);
                }
            }
            );
            GoodsGridList1.View.VerticalOptions = LayoutOptions.FillAndExpand;
            GoodsGridList1.ViewModel.IsVisibleReloadButton = false;

            GoodsData = new ObservableCollection<StockItem>();
            IsGoodsModified = true;
            GoodsList.SelectionMode = ListViewSelectionMode.None;
            if (Device.Idiom == TargetIdiom.Tablet) BottomFrame.IsVisible = false;
            // SuCai is checked first, so a bill whose table name is ECollation overrides the sale
            // argument. PuTong keeps the toolbar unless the area runs in backup mode, and every
            // other sale type hides it.
            if (SaleType == SaleTypes.SuCai)
            {
                toolBar.IsVisible = false;
                SaleModity(SaleTypes.SuCai);
            }
            else if (sale == SaleTypes.PuTong)
            {
                if (Business.Functions.Area.SaleType == SaleTypes.BeiFen)
                    toolBar.IsVisible = false;           //备份模式不显示其他类型
                QuWu.Text = SaleTypes.QuWu.ToString();
                SaleModity(SaleTypes.PuTong);
            }
            else
            {
                toolBar.IsVisible = false;
                SaleModity(sale);
            }

            DetailPage.OnReturen += DetailPage_OnReturen;
            // The setting key is the business name followed by "AddedGoodsButton", and a true
            // value hides the button.
            if (!IsDisplay) AddedGoodsButton.IsVisible = !CurrentSetting.GetBool(business.ToString() + nameof(AddedGoodsButton));
        }
    }
}
