using Frame;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Business;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryNowLibView : BaseContentPage
    {
        public QueryNowLibView()
        {
            InitializeComponent();

            BindingContext = this;
            Lib = BaseData.db.FindByPK<Business.locations>(BaseData.UserInfo_NOW.lib);
            // The view model replaces the page as binding context, so bindings such as "Nowlibs"
            // and "IsLoadAll" resolve against vm and not against this page.
            this.BindingContext = vm = new 库存查询View_1NowViewModel_elvalia();
            vm.OnIsBusy += vm_OnIsBusy;
         

        }
       
        /// <summary>
        /// Forwards the view model's busy state to the app-wide indicator, with the title shown
        /// alongside it.
        /// </summary>
        void vm_OnIsBusy(string title,bool isBusy)
        {
            App.BusyIndicator(title, isBusy);
        }

        
        public Business.locations Lib { get; set; }
        库存查询View_1NowViewModel_elvalia vm;
        
   


        protected async override void OnAppearing()
        {       
            base.OnAppearing();
            // Paging is reset before the view model reloads, so the list starts again from the
            // first page each time the screen appears.
            ListView_库存列表.ResetPage();
            try
            {
               await vm.Appearing();
                
                ListView_库存列表.BeginRefresh();

            }
            catch (Exception ex)
            {

                await this.DisplayAlert("系统提示", ex.Message, "OK");
            }
        }
        
        void Btn_搜索_Tapped(object sender, EventArgs e)
        {
            search();
        }

        void listViewTest_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }

            var stock = (e.SelectedItem as 库存查询业务对象2X);
            if (stock == null) { return; }
            try
            {
                // In barcode mode with no active filter (clear button hidden), a tap opens the
                // item's details directly.
                if (App.查询按条码&& btn_dele.IsVisible==false)//等于true时是按条码查询并且点击单个选项就直接出具详情，明细表
                {
                    var page =new 货品详细信息_商品库ListView(stock);
                    vm.DelayAwaitTap(page);
                }
                else
                {
                    // Any other tap leaves barcode mode. When category search is allowed, the
                    // tapped row's barcode becomes the search text, the clear button appears, and
                    // the filter panel is hidden.
                    App.查询按条码 = false;
                    if (vm.是否可以查询商品分类)//true时是按商品分类查询()
                    {
                        btn_dele.IsVisible = true;
                        vm.EntryText = stock.物料条码.ToString();//点击之后就恢文字为物料的条码;
                        search();//执行筛选;
                        SearchGrid.IsVisible = false;//隐藏页面条件搜素区域
                    }
                }
            }
            catch (Exception ex)
            {

                throw;
            }
        }


        async void Picker_仓库选择Tapped(object sender, EventArgs e)
        {
           String s= await DisplayActionSheet(null, null,null,vm.Libs.Select(p=>p.仓库名称).ToArray());
            // If the sheet is dismissed, no name matches and Lib_Now becomes null.
            vm.Lib_Now = vm.Libs.FirstOrDefault(p => p.仓库名称 == s);
        }

  

        void Picker_运算符Tapped(object sender, EventArgs e)
        {
            var s = DisplayActionSheet(null, "取消", null, vm.运算符s.Select(p => p).ToArray()+"");
          
        }

        void CloseSearchLayout_Click(object sender, EventArgs e)
        { 
            SearchLayout.IsVisible = false;
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e){}


        
        rootpage p = App.Current.MainPage as rootpage;
        /// <summary>
        /// 获取条码得到商品资料
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        async Task<goodsA13> GetGoods(string barcode)
        {
            try
            {
                // Single quotes are doubled so a barcode that contains one stays inside the SQL
                // string literal, and a null barcode is searched as an empty string.
                var goods = App.Database.FindBySql<商品资料查询业务对象67>("SELECT * FROM Main.Setting_goods where 物料条码 ='" + (barcode ?? "").Replace("'", "''") + "'");  
          
               
                // Returns null when no goods row has this barcode.
                if (goods==null)
                {
                    return null;
                }
                else
                {
                    var r = App.Database.Set<goodsA13>().FirstOrDefault(p => p.GUID == goods.商品GUID);
                    return r;
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }


        }

        Guid keyId=Guid.Empty;
        /// <summary>
        /// Clearing the text also drops the category filter, then reruns the search so the full
        /// list comes back.
        /// </summary>
        void DeleteEntryText_Click(object sender, EventArgs e)
        {
            btn_dele.IsVisible = false;
            SearchEntry.Text = "";
            vm.IsSearchGoodsClass = false;
            vm.SearchGoodsClass_Now = null;
            search();
           
        }

        void Search_Completed(object sender, EventArgs e)
        {
            search();
        }

        async void jump(Guid guid)
        {
        }


        ObservableCollection<库存查询业务对象2X> 接受源;
        async void ListView_库存列表_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var s = e.Item as 库存查询业务对象2X;
            if (s == null) return;
            // Fires when the row five from the end scrolls into view; with 20 rows loaded, that is
            // index 15. Equality rather than >= means it triggers once per page.
            if ((ListView_库存列表.ItemsSource as System.Collections.ObjectModel.ObservableCollection<库存查询业务对象2X>).IndexOf(s) == (ListView_库存列表.ItemsSource as System.Collections.ObjectModel.ObservableCollection<库存查询业务对象2X>).Count - 5)
            {
                if (!vm.IsLoadAll)//没有加载完成
                {
                    // A search is still filling the list, so loading another page now would mix
                    // results from two queries.
                    if (vm.IsSeaching==true) { return; }//正在查询中跳过。
                    await vm.LoadMore();
                }
                return;
            }
        }

        void search()
        {
            // Paging is reset before the query runs and the refresh starts after it, so new
            // results are not appended to the old pages.
            ListView_库存列表.ResetPage(); 
            vm.SearchCommand.Execute(null);
            ListView_库存列表.BeginRefresh();
        }

        void FindScanner(string text)
        {
        }


        void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            vm.EntryText = e.NewTextValue;//输入的时候改变EntryText的值
        
        }





        void SelectStockQueryExpand(object sender, EventArgs e)
        {
        }
    
    

        void Picker_OnUnFocused(object sender, FocusEventArgs e)
        {
        }
      
     
        
        void FullContentGrid(double height)
        {
        }


        /// <summary>
        /// 按钮查询
        /// </summary>
        void Button_Clicked(object sender, EventArgs e)
        {
            search();
        }

        TapGestureRecognizer btn_搜索;
        Entry SearchEntry;
        Image btn_dele;
        CustomListView ListView_库存列表;
        RelativeLayout SearchLayout;
        StackLayout SearchGrid;
        Picker Picker_仓库选择;
        Picker Picker_运算符;
        TopTitleButtonView TopTitleBtnView;

        void InitializeComponent()
        {
            var iosTemplateLoader = new ub { root = this };
            var iosTemplate = new DataTemplate(iosTemplateLoader.LoadDataTemplate);
            iosTemplateLoader.parentValues = new object[] { iosTemplate, this };
            Resources.Add("iostemp", iosTemplate);

            var androidTemplateLoader = new uc { root = this };
            var androidTemplate = new DataTemplate(androidTemplateLoader.LoadDataTemplate);
            androidTemplateLoader.parentValues = new object[] { androidTemplate, this };
            Resources.Add("androidtemp", androidTemplate);

            // 顶部搜索栏
            var scanImage = new Image
            {
                Source = "grayscan.png",
                Margin = new Thickness(5),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 36,
                WidthRequest = 36
            };
            var scanTap = new TapGestureRecognizer();
            scanTap.SetBinding(TapGestureRecognizer.CommandProperty, "ScanGoods_Command");
            scanImage.GestureRecognizers.Add(scanTap);

            var leftSeparator = new BoxView { Color = Color.LightGray, HeightRequest = 50, WidthRequest = 1 };

            var searchImage = new Image
            {
                Source = "shensequery.png",
                HeightRequest = 30,
                WidthRequest = 30,
                Margin = new Thickness(5, 0, 0, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            btn_搜索 = new TapGestureRecognizer();
            btn_搜索.Tapped += Btn_搜索_Tapped;
            searchImage.GestureRecognizers.Add(btn_搜索);

            SearchEntry = new Entry
            {
                Placeholder = "拼音码/条码/名称",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 42,
                FontSize = 13,
                ReturnType = ReturnType.Search
            };
            SearchEntry.SetBinding(Entry.TextProperty, "查询条件");
            SearchEntry.TextChanged += SearchEntry_TextChanged;
            SearchEntry.Completed += Search_Completed;

            btn_dele = new Image
            {
                IsVisible = false,
                Source = "dele.png",
                HeightRequest = 20,
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(btn_dele, 1);
            var deleteTap = new TapGestureRecognizer();
            deleteTap.Tapped += DeleteEntryText_Click;
            btn_dele.GestureRecognizers.Add(deleteTap);

            var entryLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            entryLayout.Children.Add(SearchEntry);
            entryLayout.Children.Add(btn_dele);

            var searchBox = new StackLayout
            {
                BackgroundColor = Color.White,
                HeightRequest = 42,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(5)
            };
            searchBox.Children.Add(searchImage);
            searchBox.Children.Add(entryLayout);

            var rightSeparator = new BoxView { Color = Color.LightGray, HeightRequest = 50, WidthRequest = 1 };

            var filterImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Source = "shaixuan.png",
                HeightRequest = 36,
                WidthRequest = 36,
                Margin = new Thickness(0, 5, 5, 5)
            };
            var filterTap = new TapGestureRecognizer();
            filterTap.SetBinding(TapGestureRecognizer.CommandProperty, "SearchGoods_Command");
            filterImage.GestureRecognizers.Add(filterTap);

            var toolbar = new StackLayout
            {
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(5, 0, 5, 0),
                BackgroundColor = Color.White
            };
            toolbar.Children.Add(scanImage);
            toolbar.Children.Add(leftSeparator);
            toolbar.Children.Add(searchBox);
            toolbar.Children.Add(rightSeparator);
            toolbar.Children.Add(filterImage);

            var toolbarBorder = new StackLayout
            {
                BackgroundColor = Color.LightGray,
                Padding = new Thickness(1),
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            toolbarBorder.Children.Add(toolbar);

            // 库存列表
            ListView_库存列表 = new CustomListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(ListView_库存列表, 0);
            ListView_库存列表.SetBinding(ListView.RowHeightProperty, "rowHeight");
            ListView_库存列表.ItemAppearing += ListView_库存列表_ItemAppearing;
            ListView_库存列表.SetBinding(ListView.ItemsSourceProperty, "Nowlibs");
            ListView_库存列表.ItemSelected += listViewTest_ItemSelected;

            var loadedAllLabel = new Label
            {
                Text = "已经加载全部",
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            loadedAllLabel.SetBinding(VisualElement.IsVisibleProperty, "IsLoadAll");
            var footer = new StackLayout { HeightRequest = 30 };
            footer.Children.Add(loadedAllLabel);
            ListView_库存列表.Footer = footer;

            ListView_库存列表.ItemTemplate = new OnPlatform<DataTemplate>
            {
                iOS = iosTemplate,
                Android = androidTemplate
            };

            var listLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(listLayout, 0);
            listLayout.Children.Add(toolbarBorder);
            listLayout.Children.Add(ListView_库存列表);

            // 条件搜索区域
            SearchLayout = new RelativeLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["TransparentBackColor"]
            };
            Grid.SetRow(SearchLayout, 1);
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += CloseSearchLayout_Click;
            SearchLayout.GestureRecognizers.Add(closeTap);

            SearchGrid = new StackLayout
            {
                Padding = new Thickness(0, 15, 0, 15),
                BackgroundColor = Color.LightGray,
                Spacing = 1
            };
            var searchGridTap = new TapGestureRecognizer();
            searchGridTap.Tapped += TapGestureRecognizer_Tapped;
            SearchGrid.GestureRecognizers.Add(searchGridTap);

            var categoryRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            var categoryTap = new TapGestureRecognizer();
            categoryTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectGoodsClass_Command");
            categoryRow.GestureRecognizers.Add(categoryTap);
            categoryRow.Children.Add(new Label
            {
                WidthRequest = 75,
                FontSize = 13,
                Text = "商品分类",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(8, 0, 0, 0)
            });
            var categoryNameLabel = new Label
            {
                FontSize = 13,
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            categoryNameLabel.SetBinding(Label.TextProperty, "商品分类_Now.名称");
            categoryRow.Children.Add(categoryNameLabel);
            categoryRow.Children.Add(new Image
            {
                Source = "jiantou.png",
                Margin = new Thickness(0, 0, 5, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 24,
                WidthRequest = 24
            });
            SearchGrid.Children.Add(categoryRow);

            var warehouseRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            warehouseRow.SetBinding(VisualElement.IsVisibleProperty, "是否为网络版");
            warehouseRow.Children.Add(new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "仓库",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            });
            Picker_仓库选择 = new Picker
            {
                Title = "请选择仓库",
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemDisplayBinding = new Binding("仓库名称")
            };
            Picker_仓库选择.SetBinding(Picker.ItemsSourceProperty, "Libs");
            Picker_仓库选择.SetBinding(Picker.SelectedItemProperty, "Lib_Now", BindingMode.TwoWay);
            Picker_仓库选择.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled仓库");
            warehouseRow.Children.Add(Picker_仓库选择);
            var warehouseDropDown = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            warehouseDropDown.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled仓库");
            var warehouseTap = new TapGestureRecognizer();
            warehouseTap.Tapped += Picker_仓库选择Tapped;
            warehouseDropDown.GestureRecognizers.Add(warehouseTap);
            warehouseRow.Children.Add(warehouseDropDown);
            SearchGrid.Children.Add(warehouseRow);

            var quantityRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            quantityRow.Children.Add(new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "库存数量",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            });
            Picker_运算符 = new Picker
            {
                Title = "请选择运算符号",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 60,
                FontSize = 14
            };
            Picker_运算符.SetBinding(Picker.ItemsSourceProperty, "运算符s");
            Picker_运算符.SetBinding(Picker.SelectedItemProperty, "运算符_Now", BindingMode.TwoWay);
            quantityRow.Children.Add(Picker_运算符);
            var operatorDropDown = new Image
            {
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(2, 2, 2, 2)
            };
            var operatorTap = new TapGestureRecognizer();
            operatorTap.Tapped += Picker_运算符Tapped;
            operatorDropDown.GestureRecognizers.Add(operatorTap);
            quantityRow.Children.Add(operatorDropDown);
            var quantityEntry = new Entry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Keyboard = Keyboard.Numeric,
                FontSize = 14
            };
            quantityEntry.SetBinding(Entry.TextProperty, "库存数量");
            quantityRow.Children.Add(quantityEntry);
            SearchGrid.Children.Add(quantityRow);

            var buttonRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 44,
                BackgroundColor = Color.White
            };
            var queryButton = new Button
            {
                HeightRequest = 40,
                Text = "查询",
                FontSize = 16,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(40, 2, 40, 2),
                Style = (Style)Application.Current.Resources["BlackFontColorBtn"]
            };
            queryButton.Clicked += Button_Clicked;
            buttonRow.Children.Add(queryButton);
            SearchGrid.Children.Add(buttonRow);

            SearchLayout.Children.Add(SearchGrid,
                xConstraint: Constraint.RelativeToParent(parent => parent.Width - 300),
                widthConstraint: Constraint.Constant(300));

            var contentGrid = new Grid();
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
            contentGrid.Children.Add(listLayout);
            contentGrid.Children.Add(SearchLayout);

            var rootLayout = new RelativeLayout();
            rootLayout.Children.Add(contentGrid,
                yConstraint: Constraint.Constant(40),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height - 40));

            // 顶部标题按钮
            TopTitleBtnView = new TopTitleButtonView();
            Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(TopTitleButtonView.TitleProperty, "Title");
            TopTitleBtnView.SetBinding(TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");

            var dialogTrigger = new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowDialogProperty,
                Value = true
            };
            dialogTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(dialogTrigger);

            var queryTrigger = new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowQueryProperty,
                Value = true
            };
            queryTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(queryTrigger);

            rootLayout.Children.Add(TopTitleBtnView,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.Constant(40));

            Content = rootLayout;
        }
       
    }
    
}
