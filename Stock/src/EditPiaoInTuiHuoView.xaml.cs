/*
 * Builds the goods-return edit page in code: a form for supplier, buyer, warehouse and date, a
 * goods list whose rows come from ZhangItemTemplate, a totals area, and a title bar laid over the
 * top 40 units of a RelativeLayout. Controls bind to the view model's properties and commands; the
 * handlers below forward to the same commands through vm. While the audit button is visible, the
 * total style hides the payment and person rows, and the button spans those two rows in their
 * place.
 */
using Frame;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditPiaoInTuiHuoView : BaseContentPage
    {
        public EditPiaoInTuiHuoView()
        {
            // This builds every control, including TopTitleBtnView, so it must run before the menu
            // list is assigned below.
            InitializeComponent();
        }

        Picker BuyerPicker, LibPicker;
        Image ImageBuyer, ImageLib;
        CustomListView listview_Zhang;
        Button Btn_审核;
        TopTitleButtonView TopTitleBtnView;

        /// <summary>
        /// Null when the binding context is not an EditPiaoInTuiHuoViewModel; only
        /// OnBindingContextChanged checks for that.
        /// </summary>
        EditPiaoInTuiHuoViewModel vm { get { return BindingContext as EditPiaoInTuiHuoViewModel; } }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Each new view model is handed the title bar, so menus it adds appear on this page.
            if (vm != null)
                vm.TitleView = TopTitleBtnView;
        }

        private void MenuItem_删除商品行_Clicked(object sender, EventArgs e)
        {
            // The parameter is the row's Guid bound by the item template.
            vm.DeleteGoods_Command.Execute(((MenuItem)sender).CommandParameter);
        }

        #region ============页面布局============
        /// <summary>
        /// 初始化页面布局
        /// </summary>
        private void InitializeComponent()
        {
            //命名控件
            BuyerPicker = new Picker();
            ImageBuyer = new Image();
            LibPicker = new Picker();
            ImageLib = new Image();
            listview_Zhang = new CustomListView();
            Btn_审核 = new Button();
            TopTitleBtnView = new TopTitleButtonView();

            //页面资源
            var resources = new ResourceDictionary();

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White });
            labelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            resources.Add(labelStyle);

            var hiddenTrigger = new DataTrigger(typeof(StackLayout))
            {
                Binding = new Binding("IsVisible", source: Btn_审核),
                Value = true
            };
            hiddenTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });

            var shownTrigger = new DataTrigger(typeof(StackLayout))
            {
                Binding = new Binding("IsVisible", source: Btn_审核),
                Value = false
            };
            shownTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });

            var totalLayoutStyle = new Style(typeof(StackLayout));
            totalLayoutStyle.Triggers.Add(hiddenTrigger);
            totalLayoutStyle.Triggers.Add(shownTrigger);
            resources.Add("Total_LayoutStyle", totalLayoutStyle);

            var zhangCellTemplate = new ZhangItemTemplate { root = this };
            resources.Add("ZhangListViewCell", new DataTemplate(zhangCellTemplate.LoadDataTemplate));

            Resources = resources;

            var blackFontColorBtn = (Style)Application.Current.Resources["BlackFontColorBtn"];

            //主体
            var mainGrid = new Grid
            {
                RowSpacing = 0,
                BackgroundColor = Color.White
            };
            RelativeLayout.SetYConstraint(mainGrid, Constraint.RelativeToParent(parent => 40));
            RelativeLayout.SetHeightConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Height - 40));

            var totalRowHeight = new OnPlatform<GridLength>();
            totalRowHeight.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = new GridLength(81) });
            totalRowHeight.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = new GridLength(90) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = totalRowHeight });

            var contentStack = new StackLayout();
            Grid.SetRow(contentStack, 0);

            var formGrid = new Grid
            {
                RowSpacing = 1,
                ColumnSpacing = 0,
                BackgroundColor = Color.LightGray
            };
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(46) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            //供应商
            var supplierGrid = new Grid
            {
                BackgroundColor = Color.White,
                HeightRequest = 48
            };
            Grid.SetRow(supplierGrid, 0);
            supplierGrid.SetBinding(VisualElement.IsEnabledProperty, "Is草稿票");
            supplierGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) });
            supplierGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            supplierGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) });

            var supplierTap = new TapGestureRecognizer();
            supplierTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChooseSupplier_Command");
            supplierGrid.GestureRecognizers.Add(supplierTap);

            var supplierTitle = new Label
            {
                Text = "供应商",
                FontSize = 13,
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetColumn(supplierTitle, 0);
            supplierGrid.Children.Add(supplierTitle);

            var supplierName = new Label
            {
                FontSize = 13,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            supplierName.SetBinding(Label.TextProperty, "Supplier.名称");
            Grid.SetColumn(supplierName, 1);
            supplierGrid.Children.Add(supplierName);

            var supplierMore = new Label
            {
                Text = "···",
                Margin = new Thickness(0, 0, 10, 0),
                FontSize = 22,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(supplierMore, 2);
            supplierMore.SetBinding(VisualElement.IsVisibleProperty, "Is草稿票");
            supplierGrid.Children.Add(supplierMore);

            formGrid.Children.Add(supplierGrid);

            //采购员
            var buyerGrid = new Grid
            {
                Padding = new Thickness(0, 0, 5, 0),
                HeightRequest = 48,
                BackgroundColor = Color.White
            };
            Grid.SetRow(buyerGrid, 1);
            buyerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) });
            buyerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            buyerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) });

            var buyerTitle = new Label
            {
                Text = "采购员",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 13,
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetColumn(buyerTitle, 0);
            buyerGrid.Children.Add(buyerTitle);

            BuyerPicker.Title = "请选择操作员";
            BuyerPicker.SetBinding(VisualElement.IsEnabledProperty, "Is草稿票");
            BuyerPicker.VerticalOptions = LayoutOptions.CenterAndExpand;
            Grid.SetColumn(BuyerPicker, 1);
            BuyerPicker.FontSize = 13;
            BuyerPicker.ItemDisplayBinding = new Binding("姓名");
            BuyerPicker.SetBinding(Picker.ItemsSourceProperty, "Employes");
            BuyerPicker.SetBinding(Picker.SelectedItemProperty, "EmployeNow");
            buyerGrid.Children.Add(BuyerPicker);

            ImageBuyer.Source = "dropdown.png";
            ImageBuyer.HeightRequest = 34;
            ImageBuyer.WidthRequest = 34;
            ImageBuyer.SetBinding(VisualElement.IsEnabledProperty, "Is草稿票");
            Grid.SetColumn(ImageBuyer, 2);
            var buyerImageTap = new TapGestureRecognizer();
            buyerImageTap.Tapped += Onclick_BuyerImage;
            ImageBuyer.GestureRecognizers.Add(buyerImageTap);
            buyerGrid.Children.Add(ImageBuyer);

            formGrid.Children.Add(buyerGrid);

            //仓库
            var libGrid = new Grid
            {
                Padding = new Thickness(0, 0, 5, 2),
                HeightRequest = 48,
                BackgroundColor = Color.White
            };
            Grid.SetRow(libGrid, 2);
            libGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) });
            libGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            libGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) });

            var libTitle = new Label
            {
                Text = "仓库",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 13,
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetColumn(libTitle, 0);
            libGrid.Children.Add(libTitle);

            LibPicker.Title = "请选择仓库";
            LibPicker.VerticalOptions = LayoutOptions.CenterAndExpand;
            Grid.SetColumn(LibPicker, 1);
            LibPicker.FontSize = 13;
            LibPicker.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled仓库");
            LibPicker.ItemDisplayBinding = new Binding("仓库名称");
            LibPicker.SetBinding(Picker.ItemsSourceProperty, "Libs");
            LibPicker.SetBinding(Picker.SelectedItemProperty, "Lib");
            libGrid.Children.Add(LibPicker);

            ImageLib.Source = "dropdown.png";
            ImageLib.HeightRequest = 34;
            ImageLib.WidthRequest = 34;
            ImageLib.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled仓库");
            Grid.SetColumn(ImageLib, 2);
            var libImageTap = new TapGestureRecognizer();
            libImageTap.Tapped += Onclick_LibImage;
            ImageLib.GestureRecognizers.Add(libImageTap);
            libGrid.Children.Add(ImageLib);

            formGrid.Children.Add(libGrid);

            //日期
            var dateGrid = new Grid
            {
                Padding = new Thickness(0, 2, 5, 0),
                HeightRequest = 48,
                BackgroundColor = Color.White
            };
            Grid.SetRow(dateGrid, 3);
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.51, GridUnitType.Star) });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) });

            var dateTitle = new Label
            {
                Text = "日期",
                FontSize = 13,
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetColumn(dateTitle, 0);
            dateGrid.Children.Add(dateTitle);

            var datePicker = new DatePicker
            {
                Margin = new Thickness(2, 0, 2, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                FontSize = 13
            };
            Grid.SetColumn(datePicker, 1);
            datePicker.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled日期");
            datePicker.SetBinding(DatePicker.DateProperty, "PiaoDate");
            dateGrid.Children.Add(datePicker);

            formGrid.Children.Add(dateGrid);

            //添加商品
            var addGoodsLayout = new StackLayout
            {
                BackgroundColor = Color.White
            };
            Grid.SetRow(addGoodsLayout, 4);

            var addGoodsButton = new Button
            {
                Text = "添加商品",
                FontSize = 15,
                Style = blackFontColorBtn,
                Margin = new Thickness(20, 5, 20, 5)
            };
            addGoodsButton.SetBinding(VisualElement.IsVisibleProperty, "Is草稿票");
            addGoodsButton.SetBinding(Button.CommandProperty, "AddGoods_Command");
            addGoodsLayout.Children.Add(addGoodsButton);

            formGrid.Children.Add(addGoodsLayout);

            contentStack.Children.Add(formGrid);

            //商品信息
            var goodsTitleLayout = new StackLayout
            {
                BackgroundColor = Color.LightGray,
                HorizontalOptions = LayoutOptions.Fill
            };
            Grid.SetRow(goodsTitleLayout, 1);
            goodsTitleLayout.Children.Add(new Label
            {
                Text = "商品信息",
                BackgroundColor = Color.LightGray,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 13
            });
            contentStack.Children.Add(goodsTitleLayout);

            //商品列表
            listview_Zhang.RowHeight = 50;
            Grid.SetRow(listview_Zhang, 2);
            listview_Zhang.Margin = new Thickness(10);
            listview_Zhang.VerticalOptions = LayoutOptions.FillAndExpand;
            listview_Zhang.BackgroundColor = Color.White;
            listview_Zhang.ItemTemplate = (DataTemplate)resources["ZhangListViewCell"];
            listview_Zhang.ItemSelected += listview_Zhang_ItemSelected;
            listview_Zhang.SetBinding(ListView.ItemsSourceProperty, "InZhangInfos");
            contentStack.Children.Add(listview_Zhang);

            mainGrid.Children.Add(contentStack);

            //合计
            Label CreateTotalLabel(string path, string format)
            {
                var label = new Label { BackgroundColor = Color.LightGray };
                label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: format));
                return label;
            }

            var totalGrid = new Grid
            {
                BackgroundColor = Color.LightGray,
                RowSpacing = 0
            };
            Grid.SetRow(totalGrid, 1);
            totalGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            totalGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            totalGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var countLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(countLayout, 0);
            countLayout.Children.Add(CreateTotalLabel("品种数", "品种数：{0:0.##}"));
            countLayout.Children.Add(CreateTotalLabel("入库金额", "入库金额：{0:0.##}"));
            countLayout.Children.Add(CreateTotalLabel("总数量", "总数量：{0:0.##}"));
            totalGrid.Children.Add(countLayout);

            var moneyLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Style = totalLayoutStyle
            };
            Grid.SetRow(moneyLayout, 1);
            moneyLayout.Children.Add(CreateTotalLabel("inPiaoInfo.付款额", "付款额：{0:0.##}"));
            moneyLayout.Children.Add(CreateTotalLabel("inPiaoInfo.优惠额", "优惠额：{0:0.##}"));
            moneyLayout.Children.Add(CreateTotalLabel("inPiaoInfo.欠款额", "欠款额：{0:0.##}"));
            totalGrid.Children.Add(moneyLayout);

            var personLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Style = totalLayoutStyle
            };
            Grid.SetRow(personLayout, 2);
            personLayout.Children.Add(CreateTotalLabel("inPiaoInfo.收款人", "收款人：{0}"));
            personLayout.Children.Add(CreateTotalLabel("inPiaoInfo.付款人", "付款人：{0}"));
            totalGrid.Children.Add(personLayout);

            //审核
            Btn_审核.Text = "审核";
            Grid.SetRow(Btn_审核, 1);
            Btn_审核.FontSize = 15;
            Grid.SetRowSpan(Btn_审核, 2);
            Btn_审核.Style = blackFontColorBtn;
            Btn_审核.SetBinding(Button.CommandProperty, "AuditPiao_Command");
            Btn_审核.SetBinding(VisualElement.IsVisibleProperty, "Is草稿票");
            Btn_审核.Margin = new Thickness(20, 5, 20, 5);
            totalGrid.Children.Add(Btn_审核);

            mainGrid.Children.Add(totalGrid);

            //标题栏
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

            var rootLayout = new RelativeLayout();
            ((Layout<View>)rootLayout).Children.Add(mainGrid);
            ((Layout<View>)rootLayout).Children.Add(TopTitleBtnView);

            Content = rootLayout;
        }
        #endregion

        #region ============选择供应商============
        /// <summary>
        /// 选择供应商
        /// </summary>
        private void ChooseSupplier_Command(object sender, EventArgs e)
        {
            vm.ChooseSupplier_Command.Execute(null);
        }
        #endregion

        #region ============选择操作员============
        /// <summary>
        /// 选择操作员图片被点击
        /// </summary>
        private void Onclick_BuyerImage(object sender, EventArgs e)
        {
            // Focusing the picker opens its list, so tapping the arrow acts like tapping the
            // picker.
            this.BuyerPicker.Focus();
        }
        #endregion

        #region ============选择仓库============
        /// <summary>
        /// 选择仓库被点击
        /// </summary>
        private void Onclick_LibImage(object sender, EventArgs e)
        {
            // Same as the buyer arrow, for the warehouse picker.
            this.LibPicker.Focus();
        }
        #endregion

        #region ============添加商品============
        /// <summary>
        /// 添加商品
        /// </summary>
        private void AddGoods_Command(object sender, EventArgs e)
        {
            vm.AddGoods_Command.Execute(null);
        }
        #endregion

        #region ============商品单击事件============
        /// <summary>
        /// 商品单击事件
        /// </summary>
        private void listview_Zhang_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises this event again with null; this return stops a
            // second edit call.
            if (e.SelectedItem == null)
                return;
            vm.EditGoods_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again to edit it.
            listview_Zhang.SelectedItem = null;
        }
        #endregion

        #region ============审核按件============
        /// <summary>
        /// 审核按件
        /// </summary>
        private void AuditPiao_Command(object sender, EventArgs e)
        {
            vm.AuditPiao_Command.Execute(null);
        }
        #endregion

    }
}
