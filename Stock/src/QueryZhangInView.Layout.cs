/*
 * Builds the in-stock (入库) query page in code and binds it to view-model properties by name. A
 * 40-unit title bar sits at the top of a RelativeLayout root, and a three-row Grid fills the rest
 * below it. The Grid holds a 60-unit date-range row, the bill list, and a filter panel in a row of
 * height 0. Tapping a dropdown image gives focus to its picker.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    public partial class QueryZhangInView : Frame.BaseContentPage
    {
        private Grid BackLayout;
        private DatePicker dp_开始日期;
        private DatePicker dp_结束日期;
        private Picker Picker_时间单位;
        private Frame.CustomListView ZhangInListView;
        /// <summary>
        /// Filter overlay in the zero-height Grid row; a tap on its translucent area runs
        /// CloseSearchLayout.
        /// </summary>
        private RelativeLayout SearchLayout;
        private Picker Picker_仓库;
        private Picker Picker_票状态;
        private Picker Picker_入库方式;
        private Frame.TopTitleButtonView TopTitleBtnView;

        /// <summary>
        /// Creates every picker and list field, so the tap handlers below depend on this having run
        /// first.
        /// </summary>
        private void InitializeComponent()
        {
            RelativeLayout rootLayout = new RelativeLayout();

            BackLayout = new Grid();
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });

            //日期选择
            StackLayout dateLayout = new StackLayout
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

            dateLayout.Children.Add(new Label
            {
                Text = "至",
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });

            dp_结束日期 = new DatePicker
            {
                WidthRequest = 90,
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            dp_结束日期.SetBinding(DatePicker.DateProperty, "结束日期", BindingMode.TwoWay);
            dateLayout.Children.Add(dp_结束日期);

            StackLayout dateUnitLayout = new StackLayout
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
            dateUnitLayout.Children.Add(Picker_时间单位);

            Image dateUnitImage = new Image
            {
                Source = "xialablue.png",
                HeightRequest = 25,
                WidthRequest = 25
            };
            TapGestureRecognizer dateUnitTap = new TapGestureRecognizer();
            dateUnitTap.Tapped += Picker_时间单位选择;
            dateUnitImage.GestureRecognizers.Add(dateUnitTap);
            dateUnitLayout.Children.Add(dateUnitImage);

            dateLayout.Children.Add(dateUnitLayout);
            BackLayout.Children.Add(dateLayout);

            //单据列表
            ZhangInListView = new Frame.CustomListView
            {
                Margin = new Thickness(10),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            ZhangInListView.SetBinding(ListView.RowHeightProperty, "rowHeight");
            Grid.SetRow(ZhangInListView, 1);
            ZhangInListView.ItemAppearing += ListView_ItemAppearing;
            ZhangInListView.ItemSelected += listViewTest_ItemSelected;
            ZhangInListView.SetBinding(ListView.ItemsSourceProperty, "zhangInQueries");

            StackLayout footerLayout = new StackLayout { HeightRequest = 30 };
            Label loadAllLabel = new Label
            {
                Text = "已经加载全部",
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            loadAllLabel.SetBinding(VisualElement.IsVisibleProperty, "IsLoadAll");
            footerLayout.Children.Add(loadAllLabel);
            ZhangInListView.Footer = footerLayout;

            ZhangInListView.ItemTemplate = new DataTemplate(CreateItemCell);
            BackLayout.Children.Add(ZhangInListView);

            //筛选面板
            SearchLayout = new RelativeLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["TransparentBackColor"]
            };
            Grid.SetRow(SearchLayout, 2);
            TapGestureRecognizer closeSearchTap = new TapGestureRecognizer();
            closeSearchTap.Tapped += CloseSearchLayout;
            SearchLayout.GestureRecognizers.Add(closeSearchTap);

            StackLayout searchPanel = new StackLayout
            {
                BackgroundColor = Color.LightGray,
                Spacing = 1
            };
            RelativeLayout.SetXConstraint(searchPanel, Constraint.RelativeToParent(parent => parent.Width - 300));
            RelativeLayout.SetWidthConstraint(searchPanel, Constraint.Constant(300));
            TapGestureRecognizer searchPanelTap = new TapGestureRecognizer();
            searchPanelTap.Tapped += TapGestureRecognizer_Tapped;
            searchPanel.GestureRecognizers.Add(searchPanelTap);

            StackLayout keywordLayout = CreateFilterRow("商品");
            Entry keywordEntry = new Entry
            {
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            keywordEntry.SetBinding(Entry.TextProperty, "搜索关键字");
            keywordLayout.Children.Add(keywordEntry);
            searchPanel.Children.Add(keywordLayout);

            StackLayout libLayout = CreateFilterRow("仓库");
            Picker_仓库 = new Picker
            {
                Title = "请选择仓库",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Picker_仓库.SetBinding(Picker.ItemsSourceProperty, "Libs");
            Picker_仓库.SetBinding(Picker.SelectedItemProperty, "Lib_Now", BindingMode.TwoWay);
            Picker_仓库.ItemDisplayBinding = new Binding("仓库名称");
            Picker_仓库.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled仓库");
            libLayout.Children.Add(Picker_仓库);
            Image libImage = CreateDropDownImage(Picker_仓库Tapped);
            libImage.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled仓库");
            libLayout.Children.Add(libImage);
            searchPanel.Children.Add(libLayout);

            StackLayout stateLayout = CreateFilterRow("票状态");
            Picker_票状态 = new Picker
            {
                Title = "请选择票状态",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Picker_票状态.SetBinding(Picker.ItemsSourceProperty, "票状态s");
            Picker_票状态.SetBinding(Picker.SelectedItemProperty, "票状态_Now", BindingMode.TwoWay);
            stateLayout.Children.Add(Picker_票状态);
            stateLayout.Children.Add(CreateDropDownImage(Picker_票状态Tapped));
            searchPanel.Children.Add(stateLayout);

            StackLayout modeLayout = CreateFilterRow("入库方式");
            Picker_入库方式 = new Picker
            {
                Title = "请选择入库方式",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Picker_入库方式.SetBinding(Picker.ItemsSourceProperty, "入库方式s");
            Picker_入库方式.SetBinding(Picker.SelectedItemProperty, "入库方式_Now", BindingMode.TwoWay);
            modeLayout.Children.Add(Picker_入库方式);
            modeLayout.Children.Add(CreateDropDownImage(Picker_入库方式Tapped));
            searchPanel.Children.Add(modeLayout);

            StackLayout buttonLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 44,
                BackgroundColor = Color.White
            };
            Button queryButton = new Button
            {
                HeightRequest = 40,
                Text = "查询",
                FontSize = 16,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(40, 2, 40, 2)
            };
            queryButton.Clicked += Button_Clicked;
            queryButton.SetBinding(Button.CommandProperty, "RefreshPiao_Command");
            queryButton.Style = (Style)Application.Current.Resources["BlackFontColorBtn"];
            buttonLayout.Children.Add(queryButton);
            searchPanel.Children.Add(buttonLayout);

            ((Layout<View>)SearchLayout).Children.Add(searchPanel);
            BackLayout.Children.Add(SearchLayout);

            RelativeLayout.SetYConstraint(BackLayout, Constraint.Constant(40));
            RelativeLayout.SetHeightConstraint(BackLayout, Constraint.RelativeToParent(parent => parent.Height - 40));
            ((Layout<View>)rootLayout).Children.Add(BackLayout);

            //顶部标题栏
            TopTitleBtnView = new Frame.TopTitleButtonView();
            RelativeLayout.SetWidthConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(TopTitleBtnView, Constraint.Constant(40));
            Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(Frame.TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(Frame.TopTitleButtonView.TitleProperty, "Title");
            TopTitleBtnView.SetBinding(Frame.TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");
            TopTitleBtnView.Triggers.Add(CreateFullHeightTrigger(Frame.TopTitleButtonView.IsShowDialogProperty));
            TopTitleBtnView.Triggers.Add(CreateFullHeightTrigger(Frame.TopTitleButtonView.IsShowQueryProperty));
            ((Layout<View>)rootLayout).Children.Add(TopTitleBtnView);

            Content = rootLayout;
        }

        /// <summary>
        /// Returns a white row 40 high that already holds an 80-wide title label; callers append
        /// their input control after it.
        /// </summary>
        private static StackLayout CreateFilterRow(string title)
        {
            StackLayout rowLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            rowLayout.Children.Add(new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = title,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            });
            return rowLayout;
        }

        /// <summary>
        /// Each call makes a new recognizer, so every image fires only the handler passed in.
        /// </summary>
        private static Image CreateDropDownImage(EventHandler tapped)
        {
            Image image = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            image.GestureRecognizers.Add(tap);
            return image;
        }

        /// <summary>
        /// While the property is true, the title view is stretched to the parent's full height;
        /// when it turns false, the trigger restores the 40-unit constraint.
        /// </summary>
        private static Trigger CreateFullHeightTrigger(BindableProperty property)
        {
            return new Trigger(typeof(Frame.TopTitleButtonView))
            {
                Property = property,
                Value = true,
                Setters =
                {
                    new Setter
                    {
                        Property = RelativeLayout.HeightConstraintProperty,
                        Value = Constraint.RelativeToParent(parent => parent.Height)
                    }
                }
            };
        }


        //选择时间单位
        private void Picker_时间单位选择(object sender, EventArgs e)
        {
            // Focusing a Picker opens its choice list, so tapping the image works like tapping the
            // picker itself.
            Picker_时间单位.Focus();
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }


        //选择仓库
        private void Picker_仓库Tapped(object sender, EventArgs e)
        {
            Picker_仓库.Focus();
        }

        //票状态筛选
        private void Picker_票状态Tapped(object sender, EventArgs e)
        {
            Picker_票状态.Focus();
        }

        //方式筛选
        private void Picker_入库方式Tapped(object sender, EventArgs e)
        {
            Picker_入库方式.Focus();
        }

    }
}
