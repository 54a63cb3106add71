/*
 * Builds the sales-ticket query page in code: a 40-high title bar above a grid whose rows hold the
 * date range and unit pickers, the ticket list, and a search panel in a zero-height row. Each
 * control binds to a named property on the binding context, and small images pass their taps on to
 * the matching picker. Triggers stretch the title bar to full height when its dialog or query flag
 * turns true.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 时间筛选销售票据
    /// </summary>
    public partial class QueryPiaoOutView : BaseContentPage
    {
        private Grid BackLayout;
        private DatePicker dp_开始日期;
        private DatePicker dp_结束日期;
        private Picker Picker_时间单位;
        private CustomListView myListView;
        /// <summary>
        /// Placed in the grid's third row, whose height is 0, so it takes no space until that row
        /// is resized.
        /// </summary>
        private RelativeLayout SearchLayout;
        private Picker Picker_仓库选择;
        private Picker Picker_销售方式选择;
        private Picker Picker_票状态选择;
        private TopTitleButtonView TopTitleBtnView;

        /// <summary>
        /// 构建页面布局
        /// </summary>
        private void InitializeComponent()
        {
            var rootLayout = new RelativeLayout();

            //主体布局
            BackLayout = new Grid();
            RelativeLayout.SetYConstraint(BackLayout, Constraint.Constant(40));
            RelativeLayout.SetHeightConstraint(BackLayout, Constraint.RelativeToParent(parent => parent.Height - 40));
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });

            //日期栏
            var dateLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 0, 10, 0)
            };
            Grid.SetRow(dateLayout, 0);

            dp_开始日期 = new DatePicker
            {
                WidthRequest = 90,
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            dp_开始日期.SetBinding(DatePicker.DateProperty, "开始日期", BindingMode.TwoWay);
            dateLayout.Children.Add(dp_开始日期);

            var toLabel = new Label
            {
                Text = "至",
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            dateLayout.Children.Add(toLabel);

            dp_结束日期 = new DatePicker
            {
                WidthRequest = 90,
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            dp_结束日期.SetBinding(DatePicker.DateProperty, "结束日期", BindingMode.TwoWay);
            dateLayout.Children.Add(dp_结束日期);

            //日期单位
            var unitLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            Picker_时间单位 = new Picker
            {
                FontSize = 14,
                WidthRequest = 70
            };
            Picker_时间单位.SetBinding(Picker.ItemsSourceProperty, "DateUnits");
            Picker_时间单位.SetBinding(Picker.SelectedItemProperty, "DateUnit_Now");
            unitLayout.Children.Add(Picker_时间单位);

            var unitImage = new Image
            {
                Source = "xialablue.png",
                HeightRequest = 25,
                WidthRequest = 25
            };
            var unitTap = new TapGestureRecognizer();
            unitTap.Tapped += Picker_时间单位选择;
            unitImage.GestureRecognizers.Add(unitTap);
            unitLayout.Children.Add(unitImage);

            dateLayout.Children.Add(unitLayout);
            BackLayout.Children.Add(dateLayout);

            //票据列表
            myListView = new CustomListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(myListView, 1);
            myListView.SetBinding(ListView.RowHeightProperty, "rowHeight");
            myListView.ItemSelected += listViewTest_ItemSelected;
            myListView.SetBinding(ListView.ItemsSourceProperty, "PiaoOutQueries");

            var footerLayout = new StackLayout
            {
                HeightRequest = 30
            };
            var loadAllLabel = new Label
            {
                Text = "已经加载全部",
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            loadAllLabel.SetBinding(VisualElement.IsVisibleProperty, "IsLoadAll");
            footerLayout.Children.Add(loadAllLabel);
            myListView.Footer = footerLayout;

            myListView.ItemTemplate = CreateItemTemplate();

            BackLayout.Children.Add(myListView);

            //搜索面板
            SearchLayout = new RelativeLayout();
            Grid.SetRow(SearchLayout, 2);
            SearchLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "TransparentBackColor");
            var searchTap = new TapGestureRecognizer();
            searchTap.Tapped += CloseSearchLayout;
            SearchLayout.GestureRecognizers.Add(searchTap);

            var searchPanel = new StackLayout
            {
                BackgroundColor = Color.LightGray,
                Spacing = 1
            };
            RelativeLayout.SetXConstraint(searchPanel, Constraint.RelativeToParent(parent => parent.Width - 300));
            RelativeLayout.SetWidthConstraint(searchPanel, Constraint.Constant(300));
            var panelTap = new TapGestureRecognizer();
            panelTap.Tapped += TapGestureRecognizer_Tapped;
            searchPanel.GestureRecognizers.Add(panelTap);

            //顾客名称
            var customerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            var customerLabel = new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "顾客名称",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            };
            customerLayout.Children.Add(customerLabel);
            var customerEntry = new Entry
            {
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            customerEntry.SetBinding(Entry.TextProperty, "CustOmerName", BindingMode.TwoWay);
            customerLayout.Children.Add(customerEntry);
            searchPanel.Children.Add(customerLayout);

            //仓库
            var libLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            var libLabel = new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "仓库",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            };
            libLayout.Children.Add(libLabel);
            Picker_仓库选择 = new Picker
            {
                Title = "请选择仓库",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemDisplayBinding = new Binding("仓库名称")
            };
            Picker_仓库选择.SetBinding(Picker.ItemsSourceProperty, "Libs");
            Picker_仓库选择.SetBinding(Picker.SelectedItemProperty, "Now_Lib", BindingMode.TwoWay);
            Picker_仓库选择.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled仓库");
            libLayout.Children.Add(Picker_仓库选择);
            var libImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            libImage.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled仓库");
            var libTap = new TapGestureRecognizer();
            libTap.Tapped += Picker_仓库选择Tapped;
            libImage.GestureRecognizers.Add(libTap);
            libLayout.Children.Add(libImage);
            searchPanel.Children.Add(libLayout);

            //销售方式
            var saleTypeLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            var saleTypeLabel = new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "销售方式",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            };
            saleTypeLayout.Children.Add(saleTypeLabel);
            Picker_销售方式选择 = new Picker
            {
                Title = "请选择销售方式",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Picker_销售方式选择.SetBinding(Picker.ItemsSourceProperty, "XiaoShouFangShis");
            Picker_销售方式选择.SetBinding(Picker.SelectedItemProperty, "Now_XiaoShouFangShi", BindingMode.TwoWay);
            saleTypeLayout.Children.Add(Picker_销售方式选择);
            var saleTypeImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            var saleTypeTap = new TapGestureRecognizer();
            saleTypeTap.Tapped += Picker_销售方式选择Tapped;
            saleTypeImage.GestureRecognizers.Add(saleTypeTap);
            saleTypeLayout.Children.Add(saleTypeImage);
            searchPanel.Children.Add(saleTypeLayout);

            //票状态
            var stateLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            var stateLabel = new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "票状态",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            };
            stateLayout.Children.Add(stateLabel);
            Picker_票状态选择 = new Picker
            {
                Title = "请选择票状态",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Picker_票状态选择.SetBinding(Picker.ItemsSourceProperty, "PiaoStates");
            Picker_票状态选择.SetBinding(Picker.SelectedItemProperty, "Now_PiaoState", BindingMode.TwoWay);
            stateLayout.Children.Add(Picker_票状态选择);
            var stateImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            var stateTap = new TapGestureRecognizer();
            stateTap.Tapped += Picker_票状态选择Tapped;
            stateImage.GestureRecognizers.Add(stateTap);
            stateLayout.Children.Add(stateImage);
            searchPanel.Children.Add(stateLayout);

            //查询按钮
            var buttonLayout = new StackLayout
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
                Margin = new Thickness(40, 2, 40, 2)
            };
            queryButton.Clicked += Button_Clicked;
            queryButton.SetDynamicResource(VisualElement.StyleProperty, "BlackFontColorBtn");
            buttonLayout.Children.Add(queryButton);
            searchPanel.Children.Add(buttonLayout);

            ((Layout<View>)SearchLayout).Children.Add(searchPanel);
            BackLayout.Children.Add(SearchLayout);
            ((Layout<View>)rootLayout).Children.Add(BackLayout);

            //顶部标题栏
            TopTitleBtnView = new TopTitleButtonView();
            RelativeLayout.SetWidthConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(TopTitleBtnView, Constraint.Constant(40));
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

            ((Layout<View>)rootLayout).Children.Add(TopTitleBtnView);

            //注册控件名称
            Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("BackLayout", BackLayout);
            nameScope.RegisterName("dp_开始日期", dp_开始日期);
            nameScope.RegisterName("dp_结束日期", dp_结束日期);
            nameScope.RegisterName("Picker_时间单位", Picker_时间单位);
            nameScope.RegisterName("myListView", myListView);
            nameScope.RegisterName("SearchLayout", SearchLayout);
            nameScope.RegisterName("Picker_仓库选择", Picker_仓库选择);
            nameScope.RegisterName("Picker_销售方式选择", Picker_销售方式选择);
            nameScope.RegisterName("Picker_票状态选择", Picker_票状态选择);
            nameScope.RegisterName("TopTitleBtnView", TopTitleBtnView);

            Content = rootLayout;
        }

        /// <summary>
        /// 点击弹出日期单位选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Picker_时间单位选择(object sender, EventArgs e)
        {
            // Focusing a picker opens its list, so the arrow image is a second way to open it.
            Picker_时间单位.Focus();
        }

        /// <summary>
        /// 搜索面板点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Taps on the panel close the search layout, just as taps on the backdrop do.
            CloseSearchLayout(sender, e);

        }

        /// <summary>
        /// 选择仓库
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Picker_仓库选择Tapped(object sender, EventArgs e)
        {
            Picker_仓库选择.Focus();
        }

        /// <summary>
        /// 选择销售方式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Picker_销售方式选择Tapped(object sender, EventArgs e)
        {
            Picker_销售方式选择.Focus();
        }

        /// <summary>
        /// 选择票状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Picker_票状态选择Tapped(object sender, EventArgs e)
        {
            Picker_票状态选择.Focus();
        }
    }
}
