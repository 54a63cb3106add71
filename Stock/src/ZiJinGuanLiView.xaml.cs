/*
 * Builds a page in code with two tabs, an asset summary and a dated cash-flow list, plus a bottom
 * menu for recording income, expense and transfers. Visual state lives in the page's fields, while
 * data and actions come from the ZiJinGuanLiViewModel set as BindingContext, and each event
 * handler forwards to one of its commands. The BindingContext must be that view model before the
 * page appears or any event fires, because vm is otherwise null. Each time the page appears, it
 * hands its title bar to the view model.
 */
namespace Stock
{
    using Frame;
    using Plugin.Media;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZiJinGuanLiView : BaseContentPage
    {
        public ZiJinGuanLiView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the page in code; the 40-high title bar expands full-height while its dialog or
        /// query shows.
        /// </summary>
        private void InitializeComponent()
        {
            ThisLayout = this;

            var selectBtnStyle = new Style(typeof(Button));
            selectBtnStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White });
            selectBtnStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Color.Black });
            selectBtnStyle.Setters.Add(new Setter { Property = Button.FontAttributesProperty, Value = FontAttributes.Bold });
            selectBtnStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = 18d });
            selectBtnStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
            Resources.Add("ZJLSSelectBtnStyle", selectBtnStyle);

            var unSelectBtnStyle = new Style(typeof(Button));
            unSelectBtnStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.LightGray });
            unSelectBtnStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Color.Black });
            unSelectBtnStyle.Setters.Add(new Setter { Property = Button.FontAttributesProperty, Value = FontAttributes.None });
            unSelectBtnStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = 14d });
            unSelectBtnStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 10, 0, 0) });
            Resources.Add("ZJLSUnSelectBtnStyle", unSelectBtnStyle);

            var rootLayout = new RelativeLayout();

            var mainGrid = new Grid();
            RelativeLayout.SetYConstraint(mainGrid, Constraint.RelativeToParent(parent => 40));
            RelativeLayout.SetHeightConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Height - 40));
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });

            var contentStack = new StackLayout { BackgroundColor = Color.FromHex("#EEEEEE") };
            Grid.SetRow(contentStack, 0);

            var contentGrid = new Grid
            {
                Margin = new Thickness(20),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            btn_资金 = new Button { Text = "资产", BorderRadius = 0 };
            btn_资金.Clicked += Btn_资金_Clicked;
            Grid.SetRow(btn_资金, 0);
            Grid.SetColumn(btn_资金, 0);
            btn_资金.SetDynamicResource(VisualElement.StyleProperty, "ZLSelectBtnStyle");
            contentGrid.Children.Add(btn_资金);

            btn_流水 = new Button { Text = "流水", BorderRadius = 0 };
            btn_流水.Clicked += Btn_流水_Clicked;
            Grid.SetRow(btn_流水, 0);
            Grid.SetColumn(btn_流水, 1);
            btn_流水.SetDynamicResource(VisualElement.StyleProperty, "ZLSelectBtnStyle");
            contentGrid.Children.Add(btn_流水);

            layout_资金 = new StackLayout();
            Grid.SetRow(layout_资金, 1);
            Grid.SetColumnSpan(layout_资金, 2);

            var amountStack = new StackLayout
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            amountStack.Children.Add(CreateAmountRow("现金", "zijingaishu.现金"));
            amountStack.Children.Add(CreateAmountRow("银行", "zijingaishu.银行"));
            amountStack.Children.Add(CreateAmountRow("固定资产", "zijingaishu.固定资产"));

            var moreStack = new StackLayout
            {
                HeightRequest = 30,
                BackgroundColor = StaticColor("BackGroudBlueColor"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            txt_查看更多 = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = StaticColor("BackGroudBlueColor"),
                TextColor = Color.White,
                FontSize = 14
            };
            txt_查看更多.SetBinding(Label.TextProperty, "显示文字");
            var moreTap = new TapGestureRecognizer();
            moreTap.Tapped += TapGestureRecognizer_Tapped;
            txt_查看更多.GestureRecognizers.Add(moreTap);
            moreStack.Children.Add(txt_查看更多);
            amountStack.Children.Add(moreStack);

            amountStack.Children.Add(CreateMoreRow("库存商品", "zijinmingxi.库存商品"));
            amountStack.Children.Add(CreateMoreRow("总应收款", "zijinmingxi.总应收款"));
            amountStack.Children.Add(CreateMoreRow("总应付款", "zijinmingxi.总应付款"));
            amountStack.Children.Add(CreateMoreRow("总预收款", "zijinmingxi.总预收款"));
            amountStack.Children.Add(CreateMoreRow("总资产", "zijinmingxi.总资产"));

            layout_资金.Children.Add(amountStack);
            contentGrid.Children.Add(layout_资金);

            layout_流水 = new Grid
            {
                BackgroundColor = Color.White,
                IsVisible = false
            };
            Grid.SetRow(layout_流水, 1);
            Grid.SetColumnSpan(layout_流水, 2);
            layout_流水.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            layout_流水.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            layout_流水.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            layout_流水.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

            var dateGrid = new Grid { ColumnSpacing = 0 };
            Grid.SetRow(dateGrid, 0);
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.4, GridUnitType.Star) });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            var previousButton = new Button
            {
                Text = "前一天",
                BackgroundColor = StaticColor("BtnBlueColor")
            };
            previousButton.SetBinding(Button.CommandProperty, "SetOldQueryDateTimePrevious_Command");
            Grid.SetColumn(previousButton, 0);
            dateGrid.Children.Add(previousButton);

            var dateStack = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            Grid.SetColumn(dateStack, 1);
            var datePicker = new DatePicker();
            datePicker.SetBinding(DatePicker.DateProperty, "日期", BindingMode.TwoWay);
            datePicker.DateSelected += DatePicker_DateSelected;
            datePicker.BackgroundColor = Color.White;
            datePicker.FontSize = 14;
            datePicker.HorizontalOptions = LayoutOptions.CenterAndExpand;
            dateStack.Children.Add(datePicker);
            dateGrid.Children.Add(dateStack);

            var nextButton = new Button
            {
                Text = "后一天",
                BackgroundColor = StaticColor("BtnBlueColor")
            };
            nextButton.SetBinding(Button.CommandProperty, "SetOldQueryDateTimeNext_Command");
            Grid.SetColumn(nextButton, 2);
            dateGrid.Children.Add(nextButton);

            layout_流水.Children.Add(dateGrid);

            var hintLabel = new Label
            {
                Text = "长按屏幕选中记录可进行作废",
                FontSize = 14,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(hintLabel, 1);
            layout_流水.Children.Add(hintLabel);

            ListView_资金流水 = new CustomListView();
            ListView_资金流水.SetBinding(ListView.ItemsSourceProperty, "ZiJinLiuShuis");
            ListView_资金流水.RowHeight = 100;
            ListView_资金流水.ItemAppearing += ListView_ItemAppearing;
            Grid.SetRow(ListView_资金流水, 2);
            ListView_资金流水.ItemSelected += ListView_资金流水_ItemSelected;
            ListView_资金流水.ItemTemplate = new DataTemplate(LoadDataTemplate);
            layout_流水.Children.Add(ListView_资金流水);

            var footerStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(2, 2, 2, 2)
            };
            Grid.SetRow(footerStack, 3);
            footerStack.Children.Add(new BoxView
            {
                HeightRequest = 0.8,
                Color = Color.LightGray,
                HorizontalOptions = LayoutOptions.FillAndExpand
            });

            var voidStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(3)
            };
            var showVoidCheckBox = new global::Frame.CheckBox();
            showVoidCheckBox.SetBinding(global::Frame.CheckBox.CheckedProperty, "是否作废");
            showVoidCheckBox.WidthRequest = 25;
            showVoidCheckBox.HeightRequest = 25;
            showVoidCheckBox.CheckedChanged += CheckBox_CheckedChanged;
            voidStack.Children.Add(showVoidCheckBox);
            voidStack.Children.Add(new Label
            {
                Margin = new Thickness(5, 0, 0, 0),
                Text = "显示作废项",
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            footerStack.Children.Add(voidStack);
            layout_流水.Children.Add(footerStack);

            contentGrid.Children.Add(layout_流水);
            contentStack.Children.Add(contentGrid);
            mainGrid.Children.Add(contentStack);

            var menuGrid = new Grid
            {
                BackgroundColor = Color.White,
                HeightRequest = 80
            };
            Grid.SetRow(menuGrid, 1);
            menuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            menuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            menuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            menuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            menuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var incomeButton = new Menubutton { Title = "记收入", ImageSource = "jishouru.png" };
            Grid.SetColumn(incomeButton, 0);
            incomeButton.click += Btn_click;
            menuGrid.Children.Add(incomeButton);

            var expenseButton = new Menubutton { Title = "记支出", ImageSource = "jizhichu.png" };
            Grid.SetColumn(expenseButton, 2);
            expenseButton.click += Btn_click;
            menuGrid.Children.Add(expenseButton);

            var transferButton = new Menubutton { Title = "记流转", ImageSource = "jiliuzhuan.png" };
            Grid.SetColumn(transferButton, 4);
            transferButton.click += Btn_click;
            menuGrid.Children.Add(transferButton);

            var firstSeparator = new BoxView
            {
                HeightRequest = 60,
                Margin = new Thickness(0, 10, 0, 10),
                BackgroundColor = StaticColor("BackGroudGrayColor")
            };
            Grid.SetColumn(firstSeparator, 1);
            menuGrid.Children.Add(firstSeparator);

            var secondSeparator = new BoxView
            {
                HeightRequest = 60,
                Margin = new Thickness(0, 10, 0, 10),
                BackgroundColor = StaticColor("BackGroudGrayColor")
            };
            Grid.SetColumn(secondSeparator, 3);
            menuGrid.Children.Add(secondSeparator);

            mainGrid.Children.Add(menuGrid);
            ((System.Collections.Generic.ICollection<View>)rootLayout.Children).Add(mainGrid);

            TopTitleBtnView = new TopTitleButtonView();
            RelativeLayout.SetWidthConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => 40));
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

            ((System.Collections.Generic.ICollection<View>)rootLayout.Children).Add(TopTitleBtnView);

            Content = rootLayout;

            Color StaticColor(string key) => (Color)Application.Current.Resources[key];

            StackLayout CreateAmountRow(string title, string path)
            {
                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HeightRequest = 35,
                    Padding = new Thickness(10, 0, 10, 0)
                };
                row.Children.Add(new Label
                {
                    Text = title,
                    FontSize = 14,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 90
                });
                var valueLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    FontSize = 14,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                valueLabel.SetBinding(Label.TextProperty, new Binding(path, stringFormat: "{0:0.##}"));
                row.Children.Add(valueLabel);
                return row;
            }

            StackLayout CreateMoreRow(string title, string path)
            {
                var row = CreateAmountRow(title, path);
                row.SetBinding(VisualElement.IsVisibleProperty, "IsShowMore");
                return row;
            }
        }

        /// <summary>
        /// Holds the page itself, so that list-row bindings can reach the page's BindingContext
        /// instead of the row item.
        /// </summary>
        ZiJinGuanLiView ThisLayout;
        Button btn_资金, btn_流水;
        StackLayout layout_资金;
        Grid layout_流水;
        Label txt_查看更多;
        CustomListView ListView_资金流水;
        TopTitleButtonView TopTitleBtnView;

        /// <summary>
        /// Uses an as-cast, so any other BindingContext gives null and every handler that reads vm
        /// throws.
        /// </summary>
        ZiJinGuanLiViewModel vm { get { return BindingContext as ZiJinGuanLiViewModel; } }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            vm.TitleView = TopTitleBtnView;
        }

        /// <summary>
        /// true shows the asset tab and false shows the flow tab, and the shown tab's button gets
        /// the bold selected style. The same flag is then passed to the view model's switch
        /// command.
        /// </summary>
        void Show资金(bool is资金)
        {
            layout_资金.IsVisible = is资金;
            layout_流水.IsVisible = !is资金;
            btn_资金.SetDynamicResource(VisualElement.StyleProperty, is资金 ? "ZJLSSelectBtnStyle" : "ZJLSUnSelectBtnStyle");
            btn_流水.SetDynamicResource(VisualElement.StyleProperty, is资金 ? "ZJLSUnSelectBtnStyle" : "ZJLSSelectBtnStyle");
            vm.SwitchZiJinLiuShui_Command.Execute(is资金);
        }

        void Btn_资金_Clicked(object sender, System.EventArgs e) { Show资金(true); }

        void Btn_流水_Clicked(object sender, System.EventArgs e) { Show资金(false); }

        void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            vm.RefreshZiJinMingXi_Command.Execute(true);
        }

        void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Reloads the list with false, unlike the end-of-list load in ListView_ItemAppearing,
            // which passes true.
            vm.RefreshZiJinLiuShui_Command.Execute(false);
        }

        void CheckBox_CheckedChanged(object sender, bool e)
        {
            vm.RefreshZiJinLiuShui_Command.Execute(false);
        }

        void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Loads more only when the list holds at least 20 items and the appearing item is the
            // last one by reference. With 19 items nothing loads; with 20 items, showing index 19
            // loads more.
            if (vm.ZiJinLiuShuis != null && vm.ZiJinLiuShuis.Count >= 20 && vm.ZiJinLiuShuis[vm.ZiJinLiuShuis.Count - 1] == e.Item)
                vm.RefreshZiJinLiuShui_Command.Execute(true);
        }

        void ListView_资金流水_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            vm.ShowLiuShuiDetail_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again, and the null check above
            // ignores the event this reset raises.
            ListView_资金流水.SelectedItem = null;
        }

        /// <summary>
        /// 流水行；长按菜单“作废”
        /// </summary>
        object LoadDataTemplate()
        {
            var grid = new Grid { Padding = new Thickness(10, 5) };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            void Add(string path, int row, int column, string format = null)
            {
                var label = new Label { FontSize = 14 };
                label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: format));
                Grid.SetRow(label, row);
                Grid.SetColumn(label, column);
                grid.Children.Add(label);
            }
            Add("经营分类", 0, 0);
            Add("金额", 0, 1, "金额：{0:0.##}");
            Add("资产分类", 1, 0);
            Add("日期", 1, 1, "{0:yyyy-MM-dd}");
            Add("备注", 2, 0);
            Add("已作废", 2, 1, "作废：{0}");
            var cell = new ViewCell { View = grid };
            var zuoFei = new MenuItem { Text = "作废", IsDestructive = true };
            // The row's own BindingContext is its data item, so the command is taken from the page
            // through ThisLayout. The row's 费用记录ID is passed as the parameter.
            zuoFei.SetBinding(MenuItem.CommandProperty, new Binding("BindingContext.LiuShuiZuoFei_Command", source: ThisLayout));
            zuoFei.SetBinding(MenuItem.CommandParameterProperty, "费用记录ID");
            cell.ContextActions.Add(zuoFei);
            return cell;
        }

        void Btn_click(object sender)
        {
            // Dispatches on the button's Title text. Any title other than the two income and
            // expense titles, 记流转 included, runs JiLiuZhuan_Command.
            switch (((Menubutton)sender).Title)
            {
                case "记收入": vm.JiShouRuZhiChu_Command.Execute(Business.JingYingFenLeiType.收入); break;
                case "记支出": vm.JiShouRuZhiChu_Command.Execute(Business.JingYingFenLeiType.支出); break;
                default: vm.JiLiuZhuan_Command.Execute(null); break;
            }
        }
    }
}
