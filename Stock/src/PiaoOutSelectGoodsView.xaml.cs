using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Frame;
using Xamarin.Essentials;
using Acr.UserDialogs;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using Plugin.Media;
using SkiaSharp;
using System.IO;

namespace Stock
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class PiaoOutSelectGoodsView : BaseContentPage
    {

#if ALIEN // another app's warehouse code (ToastUtil, StockHomePage.sqlite, RedisUtil, PiaoOutGoodsLogic, Rg.Plugins.Popup): not built
        public PiaoOutSelectGoodsView()
        {
            InitializeComponent();
            SearchView.RefreshGoods_Command = new Command(async () =>
            {
                // Trim runs before the empty check, so text made only of spaces counts as empty
                // and clears the list instead of searching.
                serchView.Text = serchView.Text.Trim();

                ObservableCollection<Goods> goods = new ObservableCollection<Goods>();
                if (!string.IsNullOrEmpty(serchView.Text))
                {
                    // 记录点击记录
                    Stock.HomePage.entry_search.SearchByText(serchView.Text);


                    // 返回搜索结果
                    var result = StockHomePage.sqlite.SearchBy(serchView.Text, 纸票.类型.出仓开单);
                    if (result != null && result.Count() > 0)
                    {
                        ToastUtil.ShowToast("扫码成功");
                        // Goods whose count is zero or less are dropped before display, so a
                        // search that matches only zero-count goods ends with an empty list and
                        // the "尚无添加商品" state.
                        goods = PiaoOutGoodsLogic.RemoveZeroCountGoods(new ObservableCollection<Goods>(result.ToList()));
                    }
                }
                lv_Goods.ItemsSource = goods;
                if (goods.Count > 0)
                {
                    goodslayout.IsVisible = true;
                    lv_Goods.IsVisible = true;
                }
                else
                {
                    goodslist.IsVisible = false;
                    txt_尚无.IsVisible = true;
                }
                // Recomputed from the bound list rather than from goods, so this line, not the
                // branches above, decides the final visibility of the empty-cart label.
                txt_尚无.IsVisible = lv_Goods.ItemsSource.Cast<object>().Count() > 0 ? false : true;
            });

        }

        protected override void OnDisappearing()
        {
            DownControlCloseAnimationViewModel.UpdateView(this.history.DownControlCloseAnimationModel, this.animations);
            base.OnDisappearing();
        }

        private void FindGoods_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void lv_Goods_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ListView listView = sender as ListView;
            if (e.SelectedItem == null) return;
            // 尚无添加商品需要隐藏底部弹出层
            var visualizables = (e.SelectedItem as Goods).ZhangOuts.Where(delegate (Visualizable visualizable)
            {
                return visualizable.VisualIdentifier == 0;
            });
            // A selected good with any ZhangOuts entry whose VisualIdentifier is 0 closes the cart
            // panel instead of opening it.
            if (visualizables != null && visualizables.Count() > 0)
            {
                goodslayout.IsVisible = false;
                txt_尚无.IsVisible = true;
            }
            else if (e.SelectedItem != null && (e.SelectedItem as Goods).goodsCount <= 0)
            {
                ToastUtil.ShowToast("当前商家信息不足,请重新编辑");
                goodslayout.IsVisible = false;
                txt_尚无.IsVisible = true;
            }
            else
            {
                // Clearing the selection lets the same row be tapped again; this raises
                // ItemSelected once more with a null item, which the guard above ignores.
                listView.SelectedItem = null;
                lv_Goods.IsVisible = false;
                goodslist.IsVisible = true;
                goodslayout.IsVisible = true;
            }
        }

        public int totalPrice = 0;


        #region PiaoOutStock 流程模块



        public async void Button_Clicked(object sender, EventArgs e)
        {
            addPopui.IsVisible = true;
            return;
        }


        String id;
        public async void Button_Clicked1(object sender, EventArgs e)
        {
            //转wifi线上模式
            StockMethod.ToWifiMode();

            StockMethod.HideSoftInput();

            ButtonViewModel button = (sender as Xamarin.Forms.Button).BindingContext as ButtonViewModel;
            if (button != null)
            {
                id = button.Id;
                addPopui.IsVisible = false;

                // 登录判断
                if (!StockVersionManage.verifyLogin())
                    return;

                // 上次退回时间
                string backTime = RedisUtil.exchangeStorage.get("backTime");
                // The guard applies only when a stored backTime parses as a date. A missing or
                // unparsable value lets the action go ahead.
                if (!string.IsNullOrEmpty(backTime))
                    if (DateTime.TryParse(backTime, out DateTime time))
                        if ((DateTime.Now - time).TotalSeconds < 15)
                        {
                            StockVersionManage.UnLogin(null, "退出登录", "15秒内返回上一界面时，又点击该界面不允许，请重试!");
                            return;
                        }

                try
                {
                    //解释为1==>查看进销存，2==>查看欠款
                    switch (id)
                    {
                        case "1":
                            Navigation.PushPopupAsync(new PiaoOutPreviewAction());
                            break;
                        case "2":
                            Navigation.PushPopupAsync(new XiaoShouQueryPage(flag.查询欠款));
                            break;
                    }
                }
                catch (Exception startApp)
                {
                    ErrorLog.err("ERROR:" + startApp.ToString());
                    ErrorLog.err("ERROR:" + Newtonsoft.Json.JsonConvert.SerializeObject(button));
                    ToastUtil.ShowToast("无效操作,请稍后再试!");
                    return;
                }
                addPopui.IsVisible = false;
            }
        }

        /// <summary>
        /// 通过list控件选择商品，显示点击商品数量
        /// </summary>
        private async void Lv_Goods_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Each row that scrolls into view adds count times price, truncated to int, so rows
            // that reappear on scroll are counted again. For example, count 3 at price 2.5 adds 7,
            // not 7.5.
            totalPrice += (int)((e.Item as Goods).goodsCount * (e.Item as Goods).goodsPrice);
            if (totalPrice > 0 && List.Items != null)
            {
                // Runs only when the running total is positive and the category list has items;
                // otherwise the stored point titles are left as they were.
                PiaoOutGoodsLogic.RefreshAllGoodsLabel(sender as ListView, zki_datas, List, totalPrice > 0);            //更新所有寄存点的标题
            }
        }

        /// <summary>
        /// 打开或关闭购物车
        /// </summary>
        private void TransLayout_Click(object sender, EventArgs e)
        {
            ShoppingCartUtils.TransLayoutBack(ref transLayout, ref goodslayout);
        }

        /// <summary>
        /// 点击TopTitleButtonView的X
        /// </summary>
        private async Task BackButton_Command()
        {
            SealBarCode();
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            ShoppingCartUtils.TransLayoutShow(ref transLayout, ref goodslayout);
        }

        private void SearchView_TextChanged(object sender, TextChangedEventArgs e)
        {
            SearchView.OnTextChanged_ByStar((sender as SearchView));
        }

        /// <summary>
        /// 确认购买
        /// </summary>
        public async void ConfirmBuy_Clicked(object sender, EventArgs e)
        {
            // The cart count is checked first, so an empty cart never builds a receipt list.
            if (!CheckGoodsCountOK())                                                   // 检测购物车内商品数量
                return;

            商品列表 lists = new 商品列表 { 商品单据列表 = new ObservableCollection<商品单据>() };

            foreach (var item in lv_Goods.ItemsSource)
            {
                if (item is Goods)
                {
                    商品单据 单据 = PiaoOutGoodsLogic.ItemsToOutReceipt(item as Goods);
                    // A single good that cannot become a receipt cancels the whole confirmation,
                    // and nothing is sent.
                    if (单据 == null)
                    {
                        ToastUtil.ShowToast(StockStrs.button_pay_toastGoods + (item as Goods).goodsTitle + "信息不足");
                        return;
                    }
                    lists.商品单据列表.Add(单据);
                }
            }

            // The cart can pass the count check and still produce no receipts when ItemsSource
            // holds no Goods objects.
            if (lists.商品单据列表.Count <= 0)
            {
                ToastUtil.ShowToast(StockStrs.button_pay_toastGoods + "未设置");
                return;
            }
            //跳转到刷卡页面

            await Navigation.PushAsync(new BaoPrintHead(纸票.类型.出仓开单, lists, delegate ()
            {
                lv_Goods.ItemsSource = new ObservableCollection<Goods>();
                lv_Goods.IsVisible = false;
                goodslist.IsVisible = false;
                goodslayout.IsVisible = false;
                txt_尚无.IsVisible = true;
                orderChecked.IsChecked = true;
                totalPrice = 0;
            }));
        }
        #endregion

        #region GoodType 模块
        private MyListView _morebtnlist = new MyListView();
        public int viewId;
        public int moreList = 0;

        public void onPressed()
        {
            // Nothing is built until the overflow list has at least one item.
            if (_morebtnlist.ItemsSource == null)
                return;

            if (_morebtnlist.ItemsSource.Cast<object>().Count() < 1)
                return;

            Xamarin.Forms.Grid morelayout = new Xamarin.Forms.Grid();

            morelayout.WidthRequest = 150;
            morelayout.BackgroundColor = Xamarin.Forms.Color.White;
            morelayout.RowSpacing = 0;
            morelayout.ColumnSpacing = 0;
            int i = 0;
            // The menu is built only while moreList is 1. Setting it to 2 afterwards stops a
            // second press from adding a duplicate set of buttons.
            if (moreList == 1)
            {
                foreach (var item in _morebtnlist.ItemsSource)
                {
                    var butnew = new DiyButton
                    {
                        HeightRequest = 45,
                        Text = (item as ButtonViewModel).Goods_InfoName,
                        TextColor = Xamarin.Forms.Color.White,
                        ClassId = (item as ButtonViewModel).Goods_ID,
                        Style = (Style)Application.Current.Resources["MainButtonStyle"]
                    };
                    morelayout.Children.Add(butnew, 0, i);
                    i++;
                    butnew.Clicked += delegate
                    {
                        morelayout.IsVisible = false;
                        // ClassId holds the Goods_ID, so it must parse as an integer or
                        // Convert.ToInt32 throws.
                        viewId = Convert.ToInt32(butnew.ClassId);
                        CardSearch();
                    };
                }

                gg.Content = morelayout;

                moreList = 2;
            }
        }

        public void CardSearch()
        {
            // The cache key for a category is "Stock.SearchCard_" followed by viewId.
            string code = StockHomePage.sqlite.getCache("Stock.SearchCard_" + viewId);
            if (string.IsNullOrEmpty(code))
            {
                ToastUtil.ShowToast("当前分类下的卡片为空");
                return;
            }

            //获取到的数据通过判断进行转换
            ObservableCollection<Goods> result = StockData.JsonToObject<ObservableCollection<Goods>>(code);
            // When the cached text does not convert, the list keeps its previous contents.
            if (result != null)
            {
                result = PiaoOutGoodsLogic.RemoveZeroCountGoods(result);
                lv_Goods.ItemsSource = result;
            }
            else
            {
                StockData.JsonToObject<ObservableCollection<Goods>>(code);
            }
        }

        public void OnMoreLayoutClick()
        {
            if (gg.IsVisible == true)
                gg.IsVisible = false;
        }

        private void OnFindGoodsButtonClicked(object sender, EventArgs e)
        {
            Vibration.Vibrate(25);
            string texts = serchView.Text;
            if (string.IsNullOrEmpty(texts))
            {
                ToastUtil.ShowToast("查找数据不能为空");
                return;
            }

            // Unlike the search command, this path searches the text untrimmed.
            var result = StockHomePage.sqlite.SearchBy(texts, 纸票.类型.出仓开单);
            if (result != null && result.Count() > 0)
            {
                ObservableCollection<Goods> goods = PiaoOutGoodsLogic.RemoveZeroCountGoods(new ObservableCollection<Goods>(result.ToList()));

                goodstypeScroll.IsVisible = false;
                lv_Goods.ItemsSource = goods;
                if (goods.Count > 0)
                {
                    (lv_Goods.ItemTemplate as Xamarin.Forms.Internals.IDataTemplate).LoadTemplate = delegate ()
                    {
                        var viewCell = new ViewCell();
                        DataTemplate dt = new DataTemplate(() =>
                        {
                            var ticket = StockCardDisplayArea.DisplayCommodityArea(true, false);

                            // The button row takes a seventh of the page height. The goods area
                            // gets what is left after that row and a further 110. For example, a
                            // page 700 high gives a 100 button row and a 490 goods row.
                            var dh = Xamarin.Forms.Application.Current.MainPage.Height / 7; // 带回的高度

                            var grids = new Grid
                            {
                                RowDefinitions =
                            {
                                new RowDefinition {Height=Xamarin.Forms.Application.Current.MainPage.Height-dh-110 },
                                new RowDefinition {Height=dh },
                            },
                                ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = Xamarin.Forms.Application.Current.MainPage.Width / 2 },
                                new ColumnDefinition { Width = Xamarin.Forms.Application.Current.MainPage.Width / 2 },
                            }
                            };

                            var Hanging = new Button
                            {
                                HeightRequest = dh - 10,
                                Margin = new Thickness(5, 0, 0, 0),
                                WidthRequest = Xamarin.Forms.Application.Current.MainPage.Width / 2 - 5,
                                Text = "+ 寄存",
                                Style = (Style)Application.Current.Resources["MainBlueButtonStyle"],
                                TextColor = Xamarin.Forms.Color.White,
                            };
                            // The park and retrieve buttons bind to the same IsVisible with
                            // opposite values, so exactly one of them shows at a time.
                            Hanging.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding()
                            {
                                Source = 寄存点.寄存点1,
                                Path = "IsVisible",
                                Converter = new BoolNotConvert()
                            });
                            Hanging.SetBinding(Xamarin.Forms.Button.CommandProperty, new Binding()
                            {
                                Path = "ButtonHangEvent"
                            });


                            var WithHang = new Button
                            {
                                HeightRequest = dh - 10,
                                Margin = new Thickness(5, 0, 0, 0),
                                WidthRequest = Xamarin.Forms.Application.Current.MainPage.Width / 2 - 5,
                                Text = StockArrow.GetUpArrow() + "取" + 寄存点.最后使用的寄存点,
                                Style = (Style)Application.Current.Resources["MainBlueButtonStyle"],
                                TextColor = Xamarin.Forms.Color.White,
                            };
                            WithHang.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding()
                            {
                                Source = 寄存点.寄存点1,
                                Path = "IsVisible"
                            });
                            WithHang.SetBinding(Xamarin.Forms.Button.CommandProperty, new Binding()
                            {
                                Path = "ButtonHangEvent"
                            });

                            grids.Children.Add(ticket, 0, 2, 0, 1);
                            grids.Children.Add(Hanging, 0, 1);
                            grids.Children.Add(WithHang, 1, 1);

                            viewCell.View = grids;

                            return viewCell;
                        });

                        return dt.CreateContent() as ViewCell;
                    };
                    goodslist.IsVisible = true;
                    txt_尚无.IsVisible = false;
                }
                else
                {
                    goodslist.IsVisible = false;
                    txt_尚无.IsVisible = true;
                }

            }
        }
        #endregion

        private async void Hanging_Clicked(object sender, EventArgs e)
        {
            // The parking popup opens for inbound or outbound tickets depending on StockFlag.入仓寄存.
            await Navigation.PushPopupAsync(new BaoHangingPoint(StockFlag.入仓寄存 ? 纸票.类型.进仓开单 : 纸票.类型.出仓开单));
        }

        private async void WithHang_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushPopupAsync(new BaoWithHangingPoint(StockFlag.入仓寄存 ? 纸票.类型.进仓开单 : 纸票.类型.出仓开单));
        }

        private void orderChecked_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            StockCardDisplayArea.TicketTimeInPushWithCheck((sender as OrderButton).IsChecked, out DateTime start, out DateTime end);

            stockStart = start;
            // The end of the range is stored in originalStockStart.
            originalStockStart = end;
        }

        private void lv_Goods_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // A second ItemAppearing handler with a different name resets the total; only
            // Lv_Goods_ItemAppearing is attached in InitializeComponent.
            totalPrice = 0;
            // The category column is hidden once the list holds more than 15 items, so the goods
            // list can use the full width.
            goodstypeScroll.IsVisible = (sender as ListView).ItemsSource.Cast<object>().Count() > 15 ? false : true;
        }


        public override StockEnumFlag FindBuyStockEnum()
        {
            return StockEnumFlag.出仓;
        }

        public override StockEnumStorageType FindBuyStorageType()
        {
            return StockEnumStorageType.出仓流程;
        }

        async void OnIconImageButtonClicked(object sender, EventArgs e)
        {
            if (!CheckGoodsCountOK())                                                   // 检测购物车内商品数量
                return;

            // This flag is stored before printing so the print page can read it.
            RedisUtil.offlineStorage.set(StockStrs.in_storage_none_baoPrint, "print");

            string text = ZhangMethod.ConvertGoodsJsonToString(printGoods_storage.itemsSource, withPrint.IsChecked);

            ZhangMethod.zhangPrint(deviceListBlue_storage, App.AppId("原单打印："), text);

            await Navigation.PushAsync(new StockPrintZhang(printGoods_storage.itemsSource, true, withPrint.IsChecked));
        }

        private void SealBarCode()
        {
            // The popup fills any input scanned or typed there back into the list; empty input or
            // no match leaves the list unchanged.
            var barCodeReceive = BarCodeReceiveFactory.CreateByNoCodeInputCallback(this.history.DownControlCloseAnimationModel,
                delegate (NoCodeInputControl input)
                {
                    string strKey = input.GetInputContent();
                    if (!string.IsNullOrEmpty(strKey))
                    {
                        List<Goods> goods = StockHomePage.sqlite.SearchBy(strKey, 纸票.类型.出仓开单);
                        if (goods != null && goods.Count > 0)
                        {
                            lv_Goods.ItemsSource = PiaoOutGoodsLogic.RemoveZeroCountGoods(new ObservableCollection<Goods>(goods));
                            goodslayout.IsVisible = false;
                        }
                    }
                })
                .Anonymous()
                .SetBarCodeMaxLength(15);
            // The input view is 40 shorter than the page, which matches the 40-high title bar.
            barCodeReceive.InputView.HeightRequest = this.Height - 40;
            HandlerView<View, ControlInterface<View>> handlerView = barCodeReceive.BuildView();
            Navigation.PushPopupAsync(handlerView.View);
        }

        private bool CheckGoodsCountOK()
        {
            if (FindCount() > 0)
            {
                return true;
            }
            else
            {
                ToastUtil.ShowToast($"购物车内没有商品");
                return false;
            }

        }
#endif

        #region 界面布局
        private PiaoOutSelectGoodsView thislayout;
        private RelativeLayout backlayout;
        private SearchView serchView;
        private ScrollView goodstypeScroll;
        private StackLayout GoodsTypeLayout;
        private CustomListView lv_Goods;
        private StackLayout goodslayout;
        private Label txt_尚无;
        private CustomListView goodslist;
        private StackLayout transLayout;
        private BoxView animations;
        private TopTitleButtonView TopTitleBtnView;

        private void InitializeComponent()
        {
            thislayout = this;

            // 页面资源
            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 14d });
            var goodsListTemplate = CreateGoodsListTemplate();
            Resources = new ResourceDictionary();
            Resources.Add(labelStyle);
            Resources.Add("Goods_ListTemplate", goodsListTemplate);

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                Padding = new Thickness(5),
                RowDefinitions =
                {
                    new RowDefinition { Height = 45 },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = 260 },
                    new RowDefinition { Height = 60 },
                }
            };

            // 分类按钮与搜索栏
            var searchBar = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(searchBar, 0);

            var typeButton = new Button
            {
                Text = "按分类",
                BackgroundColor = (Color)Application.Current.Resources["BackGroudBlueColor"],
                FontSize = 14,
                BorderRadius = 1,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 40,
                WidthRequest = 80,
            };
            typeButton.Clicked += Button_Clicked;
            searchBar.Children.Add(typeButton);

            serchView = new SearchView { HorizontalOptions = LayoutOptions.FillAndExpand };
            serchView.SetBinding(SearchView.SearchCommandProperty, "RefreshGoods_Command");
            serchView.SetBinding(SearchView.TextValueProperty, "pinYiMa", BindingMode.TwoWay);
            serchView.TextChanged += SearchView_TextChanged;
            serchView.SetValue(SearchView.FocusCursorProperty, Device.RuntimePlatform == Device.Android);
            searchBar.Children.Add(serchView);

            mainGrid.Children.Add(searchBar);

            // 分类列表与商品列表
            var goodsArea = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetRow(goodsArea, 1);
            Grid.SetRowSpan(goodsArea, 2);

            var goodsRow = new StackLayout { Orientation = StackOrientation.Horizontal };

            goodstypeScroll = new ScrollView
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            GoodsTypeLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 1,
                BackgroundColor = Color.LightGray,
                WidthRequest = 150,
            };
            goodstypeScroll.Content = GoodsTypeLayout;
            goodsRow.Children.Add(goodstypeScroll);

            var typeDivider = new BoxView
            {
                Color = Color.LightGray,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1,
            };
            var dividerShown = new DataTrigger(typeof(BoxView))
            {
                Binding = new Binding("IsVisible", source: goodstypeScroll),
                Value = true,
            };
            dividerShown.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            typeDivider.Triggers.Add(dividerShown);
            var dividerHidden = new DataTrigger(typeof(BoxView))
            {
                Binding = new Binding("IsVisible", source: goodstypeScroll),
                Value = false,
            };
            dividerHidden.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            typeDivider.Triggers.Add(dividerHidden);
            goodsRow.Children.Add(typeDivider);

            lv_Goods = new CustomListView
            {
                RowHeight = 160,
                Margin = new Thickness(0, 10, 0, 10),
            };
            Grid.SetRow(lv_Goods, 1);
            lv_Goods.ItemAppearing += Lv_Goods_ItemAppearing;
            lv_Goods.ItemSelected += lv_Goods_ItemSelected;
            lv_Goods.SetBinding(ListView.ItemsSourceProperty, "Goods");
            lv_Goods.ItemTemplate = goodsListTemplate;
            goodsRow.Children.Add(lv_Goods);

            goodsArea.Children.Add(goodsRow);
            mainGrid.Children.Add(goodsArea);

            // 购物车
            goodslayout = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["BackGroudBlueColor"],
                Padding = new Thickness(5, 10, 5, 0),
                IsVisible = false,
            };
            Grid.SetRow(goodslayout, 2);

            var cartPanel = new StackLayout
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            txt_尚无 = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 10, 0, 0),
                Text = "尚无添加商品",
                FontSize = 14,
            };
            txt_尚无.SetBinding(VisualElement.IsVisibleProperty, new Binding("goodsCount",
                converter: (IValueConverter)Application.Current.Resources["boolToCountConverter"],
                converterParameter: "goodsCount"));
            cartPanel.Children.Add(txt_尚无);

            goodslist = new CustomListView
            {
                HeightRequest = 250,
                MinimumHeightRequest = 250,
                IsVisible = false,
                RowHeight = 65,
            };
            goodslist.SetBinding(ListView.ItemsSourceProperty, "ZhangOuts");
            goodslist.ItemTemplate = CreateGoodsRowTemplate();
            cartPanel.Children.Add(goodslist);

            goodslayout.Children.Add(cartPanel);
            mainGrid.Children.Add(goodslayout);

            // 半透明遮罩
            transLayout = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["TransparentBackColor"],
                IsVisible = false,
            };
            Grid.SetRowSpan(transLayout, 2);
            Grid.SetRow(transLayout, 0);
            var transTap = new TapGestureRecognizer();
            transTap.Tapped += TransLayout_Click;
            transLayout.GestureRecognizers.Add(transTap);
            mainGrid.Children.Add(transLayout);

            // 底部操作栏
            var bottomBar = new Grid
            {
                HeightRequest = 50,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = 1 },
                    new RowDefinition { Height = GridLength.Star },
                }
            };
            Grid.SetRow(bottomBar, 3);

            var bottomLine = new BoxView
            {
                Color = Color.LightGray,
                HeightRequest = 1,
                Margin = new Thickness(5, 0, 5, 0),
            };
            Grid.SetRow(bottomLine, 0);
            Grid.SetColumnSpan(bottomLine, 3);
            bottomBar.Children.Add(bottomLine);

            var cartButton = new Button
            {
                FontSize = 15,
                BackgroundColor = (Color)Application.Current.Resources["BackGroudBlueColor"],
                BorderRadius = 0,
                WidthRequest = 110,
                Margin = new Thickness(5, 0, 0, 0),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 46,
            };
            cartButton.SetBinding(Button.TextProperty, "str购物车标题");
            Grid.SetColumn(cartButton, 0);
            Grid.SetRow(cartButton, 1);
            cartButton.Clicked += TapGestureRecognizer_Tapped;
            bottomBar.Children.Add(cartButton);

            var totalLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            totalLabel.SetBinding(Label.TextProperty, new Binding("dec总金额", stringFormat: "总金额:{0:0.##}"));
            Grid.SetColumn(totalLabel, 1);
            Grid.SetRow(totalLabel, 1);
            bottomBar.Children.Add(totalLabel);

            var confirmButton = new Button
            {
                BackgroundColor = (Color)Application.Current.Resources["CheckedOrangeColor"],
                Text = "选好了",
                FontSize = 15,
                BorderRadius = 0,
                TextColor = Color.White,
                WidthRequest = 110,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 46,
            };
            Grid.SetRow(confirmButton, 1);
            Grid.SetColumn(confirmButton, 2);
            confirmButton.SetBinding(Button.CommandProperty, "Confirm_Command");
            var confirmHidden = new DataTrigger(typeof(Button))
            {
                Binding = new Binding("IsVisible", source: txt_尚无),
                Value = true,
            };
            confirmHidden.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            confirmButton.Triggers.Add(confirmHidden);
            var confirmShown = new DataTrigger(typeof(Button))
            {
                Binding = new Binding("IsVisible", source: txt_尚无),
                Value = false,
            };
            confirmShown.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            confirmButton.Triggers.Add(confirmShown);
            bottomBar.Children.Add(confirmButton);

            mainGrid.Children.Add(bottomBar);

            backlayout = new RelativeLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            ((Layout<View>)backlayout).Children.Add(mainGrid);

            // 加入购物车动画点
            animations = new BoxView
            {
                Color = (Color)Application.Current.Resources["BackGroudBlueColor"],
                IsVisible = false,
            };
            backlayout.Children.Add(animations,
                Constraint.RelativeToParent(parent => parent.Width * 0.5 - 20),
                Constraint.RelativeToParent(parent => parent.Height * 0.5 - 20),
                Constraint.Constant(40),
                Constraint.Constant(40));

            var rootLayout = new RelativeLayout();
            rootLayout.Children.Add(backlayout,
                yConstraint: Constraint.Constant(40),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height - 40));

            // 顶部标题栏
            TopTitleBtnView = new TopTitleButtonView();
            Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(TopTitleButtonView.TitleProperty, "Title");
            TopTitleBtnView.SetBinding(TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");
            TopTitleBtnView.SetBinding(TopTitleButtonView.CloseCommandProperty, "BackButton_Command");

            var dialogTrigger = new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowDialogProperty,
                Value = true,
            };
            dialogTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height),
            });
            TopTitleBtnView.Triggers.Add(dialogTrigger);

            var queryTrigger = new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowQueryProperty,
                Value = true,
            };
            queryTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height),
            });
            TopTitleBtnView.Triggers.Add(queryTrigger);

            rootLayout.Children.Add(TopTitleBtnView,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.Constant(40));

            Content = rootLayout;
        }
        #endregion
    }
}
