/*
 * Builds the page's view tree in code: a 40-unit header across the top, then a body with a search
 * bar, a row of four quarter-width tabs and four lists stacked in the same area below them. Only
 * the goods list starts visible, and only its tab underline starts red. The entry, lists and
 * header get their data through bindings to named properties. InitializeComponent creates every
 * field here, so it must run before they are used.
 */
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public partial class QueryAllView : BaseContentPage
    {
        QueryAllView ThisLayout;
        BoxView Line_商品, Line_客户, Line_供应商, Line_功能;
        CustomListView 商品_Layout, 客户_Layout, 供应商_Layout, 功能_Layout;
        TopTitleButtonView TopTitleBtnView;

        /// <summary>
        /// Body rows stack vertically: search bar from 0 to 55, tabs from 55 to 105, lists from 105
        /// to the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            ThisLayout = this;

            RelativeLayout rootLayout = new RelativeLayout();

            StackLayout contentLayout = new StackLayout { Spacing = 0 };
            RelativeLayout bodyLayout = new RelativeLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            #region 搜索栏
            StackLayout searchBar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(15, 8, 15, 8)
            };
            searchBar.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackGroudBlueColor");

            StackLayout searchBox = new StackLayout
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 55,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Entry searchEntry = new Entry
            {
                FontSize = 13,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            searchEntry.SetBinding(Entry.TextProperty, "搜索关键字");
            searchEntry.SetBinding(Entry.PlaceholderProperty, "Placeholder");
            searchBox.Children.Add(searchEntry);
            searchBar.Children.Add(searchBox);

            Image queryImage = new Image
            {
                Source = "query.png",
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 35,
                WidthRequest = 35
            };
            TapGestureRecognizer queryTap = new TapGestureRecognizer();
            queryTap.Tapped += Query_Clicked;
            queryImage.GestureRecognizers.Add(queryTap);
            searchBar.Children.Add(queryImage);

            bodyLayout.Children.Add(searchBar,
                Constraint.RelativeToParent(parent => 0),
                Constraint.RelativeToParent(parent => 0),
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.Constant(55));
            #endregion

            #region 下方按钮
            Line_商品 = new BoxView();
            Line_客户 = new BoxView();
            Line_供应商 = new BoxView();
            Line_功能 = new BoxView();

            bodyLayout.Children.Add(CreateTab("商品", Line_商品, Color.Red, LineBreakMode.NoWrap, Btn商品_Tapped),
                Constraint.RelativeToParent(parent => 0),
                Constraint.Constant(55),
                Constraint.RelativeToParent(parent => parent.Width * 0.25),
                Constraint.Constant(50));
            bodyLayout.Children.Add(CreateTab("客户", Line_客户, Color.White, LineBreakMode.WordWrap, Btn客户_Tapped),
                Constraint.RelativeToParent(parent => parent.Width * 0.25),
                Constraint.Constant(55),
                Constraint.RelativeToParent(parent => parent.Width * 0.25),
                Constraint.Constant(50));
            bodyLayout.Children.Add(CreateTab("供应商", Line_供应商, Color.White, LineBreakMode.WordWrap, Btn供应商_Tapped),
                Constraint.RelativeToParent(parent => parent.Width * 0.5),
                Constraint.Constant(55),
                Constraint.RelativeToParent(parent => parent.Width * 0.25),
                Constraint.Constant(50));
            bodyLayout.Children.Add(CreateTab("功能", Line_功能, Color.White, LineBreakMode.WordWrap, Btn功能_Tapped),
                Constraint.RelativeToParent(parent => parent.Width * 0.75),
                Constraint.Constant(55),
                Constraint.RelativeToParent(parent => parent.Width * 0.25),
                Constraint.Constant(50));
            #endregion

            #region 列表
            商品_Layout = new CustomListView { RowHeight = 60 };
            商品_Layout.ItemAppearing += Goods_ItemAppearing;
            商品_Layout.ItemSelected += 商品_Layout_ItemSelected;
            商品_Layout.SetBinding(ListView.ItemsSourceProperty, "GoodsQueries");
            商品_Layout.ItemTemplate = CreateGoodsItemTemplate();
            AddList(bodyLayout, 商品_Layout);

            客户_Layout = new CustomListView { IsVisible = false, RowHeight = 60 };
            客户_Layout.ItemAppearing += Customer_ItemAppearing;
            客户_Layout.ItemSelected += 顾客_Layout_ItemSelected;
            客户_Layout.SetBinding(ListView.ItemsSourceProperty, "CustomersQueries");
            客户_Layout.ItemTemplate = CreateCustomerTemplate();
            AddList(bodyLayout, 客户_Layout);

            供应商_Layout = new CustomListView { IsVisible = false, RowHeight = 60 };
            供应商_Layout.ItemAppearing += Supplier_ItemAppearing;
            供应商_Layout.ItemSelected += 供应商_Layout_ItemSelected;
            供应商_Layout.SetBinding(ListView.ItemsSourceProperty, "Suppliers");
            供应商_Layout.ItemTemplate = new DataTemplate(CreateSupplierCell);
            AddList(bodyLayout, 供应商_Layout);

            功能_Layout = new CustomListView();
            Grid.SetColumnSpan(功能_Layout, 4);
            Grid.SetRow(功能_Layout, 2);
            功能_Layout.IsVisible = false;
            功能_Layout.ItemSelected += 功能_Layout_ItemSelected;
            功能_Layout.RowHeight = 60;
            功能_Layout.SetBinding(ListView.ItemsSourceProperty, "MenuButtons");
            功能_Layout.ItemTemplate = new DataTemplate(CreateMenuCell);
            AddList(bodyLayout, 功能_Layout);
            #endregion

            contentLayout.Children.Add(bodyLayout);
            rootLayout.Children.Add(contentLayout,
                yConstraint: Constraint.Constant(40),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height - 40));

            //设置头部 - TopTitleBtnView
            TopTitleBtnView = new TopTitleButtonView();
            rootLayout.Children.Add(TopTitleBtnView,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.Constant(40));
            Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(TopTitleButtonView.IsShowDialogProperty, false);//关闭右角的按钮
            TopTitleBtnView.SetBinding(TopTitleButtonView.TitleProperty, "Title");//给头部title绑定Title
            TopTitleBtnView.SetBinding(TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");//给Combo列表绑定MenubtnLists

            Trigger dialogTrigger = new Trigger(typeof(TopTitleButtonView));
            dialogTrigger.Property = TopTitleButtonView.IsShowDialogProperty;
            dialogTrigger.Value = "True";
            Setter heightSetter = new Setter();
            heightSetter.Property = RelativeLayout.HeightConstraintProperty;
            heightSetter.Value = Constraint.RelativeToParent(parent => parent.Height);
            dialogTrigger.Setters.Add(heightSetter);
            TopTitleBtnView.Triggers.Add(dialogTrigger);

            //显示出右上角的
            Trigger queryTrigger = new Trigger(typeof(TopTitleButtonView));
            queryTrigger.Property = TopTitleButtonView.IsShowQueryProperty;
            queryTrigger.Value = "True";
            Setter heightSetter1 = new Setter();
            heightSetter1.Property = RelativeLayout.HeightConstraintProperty;
            heightSetter1.Value = Constraint.RelativeToParent(parent => parent.Height);
            queryTrigger.Setters.Add(heightSetter1);
            TopTitleBtnView.Triggers.Add(queryTrigger);

            Content = rootLayout;
        }

        //底部tab: 文字 + 下划线
        private StackLayout CreateTab(string text, BoxView line, Color lineColor, LineBreakMode lineBreakMode, System.EventHandler tapped)
        {
            StackLayout tab = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White
            };
            // The tap is attached to the outer tab, so a tap anywhere in its quarter-width cell
            // fires the handler.
            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            tab.GestureRecognizers.Add(tap);

            StackLayout inner = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };
            inner.Children.Add(new Label
            {
                Text = text,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = lineBreakMode
            });

            // The caller's BoxView is styled and placed here as the tab's underline.
            line.HeightRequest = 1.5;
            line.WidthRequest = 35;
            line.Color = lineColor;
            line.HorizontalOptions = LayoutOptions.Center;
            line.VerticalOptions = LayoutOptions.Center;
            inner.Children.Add(line);

            tab.Children.Add(inner);
            return tab;
        }

        //列表占满tab下方区域
        private static void AddList(RelativeLayout bodyLayout, View list)
        {
            // The list fills the body below the tabs: a 600-high body gives a 495-high list.
            bodyLayout.Children.Add(list,
                Constraint.RelativeToParent(parent => 0),
                Constraint.Constant(105),
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.RelativeToParent(parent => parent.Height - 105));
        }
    }
}
