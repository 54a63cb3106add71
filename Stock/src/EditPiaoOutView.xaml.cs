/*
 * Builds the sales ticket edit page in code: header fields and a goods list bound to the view
 * model, totals whose payment rows hide while the audit button shows, and a 40-unit title bar on
 * top.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditPiaoOutView : Frame.BaseContentPage
    {
        /// <summary>
        /// These fields are assigned only in InitializeComponent, so they stay null until it runs.
        /// </summary>
        private Picker BuyerPicker;
        private Image ImageBuyer;
        private Picker LibPicker;
        private Image ImageLib;
        private Entry RemarksEntry;
        private Frame.CustomListView listview_Zhang;
        /// <summary>
        /// Its IsVisible, bound to Is草稿票, drives the triggers that hide the payment and payer rows.
        /// </summary>
        private Button Btn_审核;
        private Frame.TopTitleButtonView TopTitleBtnView;

        /// <summary>
        /// Builds the page in code; the total block is shown only while the audit button is hidden.
        /// </summary>
        private void InitializeComponent()
        {
            BuyerPicker = new Picker();
            ImageBuyer = new Image();
            LibPicker = new Picker();
            ImageLib = new Image();
            RemarksEntry = new Entry();
            listview_Zhang = new Frame.CustomListView();
            Btn_审核 = new Button();
            TopTitleBtnView = new Frame.TopTitleButtonView();

            // Page resources
            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White });
            labelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });

            DataTrigger AuditVisibilityTrigger(bool auditVisible, bool layoutVisible)
            {
                var trigger = new DataTrigger(typeof(StackLayout))
                {
                    Binding = new Binding("IsVisible", source: Btn_审核),
                    Value = auditVisible
                };
                trigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = layoutVisible });
                return trigger;
            }

            var totalLayoutStyle = new Style(typeof(StackLayout));
            totalLayoutStyle.Triggers.Add(AuditVisibilityTrigger(true, false));
            totalLayoutStyle.Triggers.Add(AuditVisibilityTrigger(false, true));

            var zhangListViewCell = LoadDataTemplate();

            var resources = new ResourceDictionary();
            resources.Add(labelStyle);
            resources.Add("Total_LayoutStyle", totalLayoutStyle);
            resources.Add("ZhangListViewCell", zhangListViewCell);
            Resources = resources;

            this.SetBinding(HeightRequestProperty, "ContentHeight");

            var buttonStyle = (Style)Application.Current.Resources["BlackFontColorBtn"];

            Label CaptionLabel(string text)
            {
                return new Label
                {
                    Text = text,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 13,
                    Margin = new Thickness(10, 0, 0, 0)
                };
            }

            Grid FieldGrid(int row, Thickness padding)
            {
                return new Grid
                {
                    Padding = padding,
                    HeightRequest = 48,
                    BackgroundColor = Color.White,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) }
                    }
                };
            }

            // Header fields
            var headerGrid = new Grid
            {
                BackgroundColor = Color.LightGray,
                RowSpacing = 1,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = 40 },
                    new RowDefinition { Height = 40 },
                    new RowDefinition { Height = 40 },
                    new RowDefinition { Height = 46 },
                    new RowDefinition { Height = 40 },
                    new RowDefinition { Height = 40 },
                    new RowDefinition { Height = 50 }
                }
            };

            // Customer
            var customerGrid = new Grid
            {
                BackgroundColor = Color.White,
                HeightRequest = 48,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.16, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) }
                }
            };
            customerGrid.SetBinding(IsEnabledProperty, "Is草稿票");
            var chooseCustomerTap = new TapGestureRecognizer();
            chooseCustomerTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChooseCustomer_Command");
            customerGrid.GestureRecognizers.Add(chooseCustomerTap);
            customerGrid.Children.Add(new Label { Text = "顾客名称", FontSize = 13, Margin = new Thickness(10, 0, 0, 0) }, 0, 0);
            var customerNameLabel = new Label { FontSize = 13, HorizontalOptions = LayoutOptions.FillAndExpand };
            customerNameLabel.SetBinding(Label.TextProperty, "Customer.顾客名称");
            customerGrid.Children.Add(customerNameLabel, 1, 0);
            var moreLabel = new Label
            {
                Text = "···",
                Margin = new Thickness(0, 0, 10, 0),
                FontSize = 22,
                HorizontalOptions = LayoutOptions.End
            };
            moreLabel.SetBinding(IsVisibleProperty, "Is草稿票");
            customerGrid.Children.Add(moreLabel, 2, 0);
            headerGrid.Children.Add(customerGrid, 0, 0);

            // Salesperson
            var buyerGrid = FieldGrid(1, new Thickness(0, 0, 5, 0));
            buyerGrid.Children.Add(CaptionLabel("业务员"), 0, 0);
            BuyerPicker.Title = "请选择业务员";
            BuyerPicker.SetBinding(IsEnabledProperty, "Is草稿票");
            BuyerPicker.VerticalOptions = LayoutOptions.CenterAndExpand;
            BuyerPicker.FontSize = 13;
            BuyerPicker.ItemDisplayBinding = new Binding("姓名");
            BuyerPicker.SetBinding(Picker.ItemsSourceProperty, "Employes");
            BuyerPicker.SetBinding(Picker.SelectedItemProperty, "EmployeNow", BindingMode.TwoWay);
            buyerGrid.Children.Add(BuyerPicker, 1, 0);
            ImageBuyer.Source = "dropdown.png";
            ImageBuyer.HeightRequest = 34;
            ImageBuyer.WidthRequest = 34;
            ImageBuyer.SetBinding(IsEnabledProperty, "Is草稿票");
            var buyerImageTap = new TapGestureRecognizer();
            buyerImageTap.Tapped += Onclick_BuyerImage;
            ImageBuyer.GestureRecognizers.Add(buyerImageTap);
            buyerGrid.Children.Add(ImageBuyer, 2, 0);
            headerGrid.Children.Add(buyerGrid, 0, 1);

            // Warehouse
            var libGrid = FieldGrid(2, new Thickness(0, 0, 5, 0));
            libGrid.Children.Add(CaptionLabel("仓库"), 0, 0);
            LibPicker.Title = "请选择仓库";
            LibPicker.SetBinding(IsEnabledProperty, "IsEnabled仓库");
            LibPicker.VerticalOptions = LayoutOptions.CenterAndExpand;
            LibPicker.FontSize = 13;
            LibPicker.ItemDisplayBinding = new Binding("仓库名称");
            LibPicker.SetBinding(Picker.ItemsSourceProperty, "Libs");
            LibPicker.SetBinding(Picker.SelectedItemProperty, "LibNow", BindingMode.TwoWay);
            libGrid.Children.Add(LibPicker, 1, 0);
            ImageLib.Source = "dropdown.png";
            ImageLib.HeightRequest = 34;
            ImageLib.WidthRequest = 34;
            ImageLib.SetBinding(IsEnabledProperty, "IsEnabled仓库");
            var libImageTap = new TapGestureRecognizer();
            libImageTap.Tapped += Onclick_LibImage;
            ImageLib.GestureRecognizers.Add(libImageTap);
            libGrid.Children.Add(ImageLib, 2, 0);
            headerGrid.Children.Add(libGrid, 0, 2);

            // Date
            GridLength dateCaptionWidth = Device.RuntimePlatform == Device.iOS ? new GridLength(0.14, GridUnitType.Star)
                : Device.RuntimePlatform == Device.Android ? new GridLength(0.145, GridUnitType.Star)
                : default(GridLength);
            var dateGrid = new Grid
            {
                Padding = new Thickness(0, 2, 5, 0),
                HeightRequest = 48,
                BackgroundColor = Color.White,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = dateCaptionWidth },
                    new ColumnDefinition { Width = new GridLength(0.6, GridUnitType.Star) }
                }
            };
            dateGrid.Children.Add(new Label { Text = "日期", FontSize = 13, Margin = new Thickness(10, 0, 0, 0) }, 0, 0);
            var datePicker = new DatePicker
            {
                Margin = new Thickness(2),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                FontSize = 13
            };
            datePicker.SetBinding(IsEnabledProperty, "IsEnabled日期");
            datePicker.SetBinding(DatePicker.DateProperty, "PiaoDate");
            dateGrid.Children.Add(datePicker, 1, 0);
            headerGrid.Children.Add(dateGrid, 0, 3);

            // Ticket number
            var numberGrid = FieldGrid(4, new Thickness(0, 0, 5, 2));
            numberGrid.Children.Add(CaptionLabel("单据号"), 0, 0);
            var numberEntry = new Entry { VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 13 };
            numberEntry.SetBinding(Entry.TextProperty, "单据号", BindingMode.TwoWay);
            numberEntry.SetBinding(IsEnabledProperty, "Is草稿票");
            numberGrid.Children.Add(numberEntry, 1, 0);
            headerGrid.Children.Add(numberGrid, 0, 4);

            // Remarks
            var remarksGrid = FieldGrid(5, new Thickness(0, 0, 5, 2));
            remarksGrid.Children.Add(CaptionLabel("备注"), 0, 0);
            RemarksEntry.VerticalOptions = LayoutOptions.CenterAndExpand;
            RemarksEntry.FontSize = 13;
            RemarksEntry.SetBinding(Entry.TextProperty, "备注", BindingMode.TwoWay);
            RemarksEntry.SetBinding(IsEnabledProperty, "Is草稿票");
            remarksGrid.Children.Add(RemarksEntry, 1, 0);
            headerGrid.Children.Add(remarksGrid, 0, 5);

            // Add goods buttons
            var addGoodsLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var addGoodsButton = new Button
            {
                Text = "添加商品",
                FontSize = 16,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = buttonStyle,
                Margin = new Thickness(20, 5, 3, 5)
            };
            addGoodsButton.SetBinding(IsVisibleProperty, "Is草稿票");
            addGoodsButton.SetBinding(Button.CommandProperty, "AddGoods_Command");
            addGoodsLayout.Children.Add(addGoodsButton);
            var addBySerialButton = new Button
            {
                Text = "序列号添加",
                FontSize = 13,
                HorizontalOptions = LayoutOptions.End,
                Style = buttonStyle,
                Margin = new Thickness(3, 5, 20, 5),
                WidthRequest = 100
            };
            addBySerialButton.SetBinding(IsVisibleProperty, "Is草稿票");
            addBySerialButton.SetBinding(Button.CommandProperty, "AddGoods_ByXlh_Command");
            addGoodsLayout.Children.Add(addBySerialButton);
            headerGrid.Children.Add(addGoodsLayout, 0, 6);

            // Goods caption and list
            var goodsCaptionLayout = new StackLayout
            {
                BackgroundColor = Color.LightGray,
                HorizontalOptions = LayoutOptions.Fill
            };
            goodsCaptionLayout.Children.Add(new Label
            {
                Text = "商品信息",
                BackgroundColor = Color.LightGray,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 13
            });

            listview_Zhang.RowHeight = 50;
            listview_Zhang.Margin = new Thickness(10);
            listview_Zhang.VerticalOptions = LayoutOptions.FillAndExpand;
            listview_Zhang.BackgroundColor = Color.White;
            listview_Zhang.ItemTemplate = zhangListViewCell;
            listview_Zhang.ItemSelected += listview_Zhang_ItemSelected;
            listview_Zhang.SetBinding(ListView.ItemsSourceProperty, "OutZhangInfos");

            var contentLayout = new StackLayout();
            contentLayout.Children.Add(headerGrid);
            contentLayout.Children.Add(goodsCaptionLayout);
            contentLayout.Children.Add(listview_Zhang);

            // Totals
            Label TotalLabel(string path, string format)
            {
                var label = new Label { BackgroundColor = Color.LightGray };
                label.SetBinding(Label.TextProperty, path, stringFormat: format);
                return label;
            }

            var totalsGrid = new Grid
            {
                BackgroundColor = Color.LightGray,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                }
            };

            var amountLayout = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.CenterAndExpand };
            amountLayout.Children.Add(TotalLabel("品种数", "品种数：{0:0.##}"));
            amountLayout.Children.Add(TotalLabel("金额", "金额：{0:0.##}"));
            amountLayout.Children.Add(TotalLabel("总数量", "总数量：{0:0.##}"));
            totalsGrid.Children.Add(amountLayout, 0, 0);

            var paymentLayout = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.CenterAndExpand };
            paymentLayout.Triggers.Add(AuditVisibilityTrigger(true, false));
            paymentLayout.Children.Add(TotalLabel("outpiao.收款额", "收款额：{0:0.##}"));
            paymentLayout.Children.Add(TotalLabel("outpiao.优惠额", "优惠额：{0:0.##}"));
            paymentLayout.Children.Add(TotalLabel("outpiao.欠款额", "欠款额：{0:0.##}"));
            totalsGrid.Children.Add(paymentLayout, 0, 1);

            var payerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Style = totalLayoutStyle
            };
            payerLayout.Children.Add(TotalLabel("outpiao.收款人", "收款人：{0}"));
            payerLayout.Children.Add(TotalLabel("outpiao.付款人", "付款人：{0}"));
            totalsGrid.Children.Add(payerLayout, 0, 2);

            Btn_审核.Text = "审核";
            Btn_审核.FontSize = 15;
            Btn_审核.Style = buttonStyle;
            Btn_审核.Margin = new Thickness(20, 5, 20, 5);
            Btn_审核.SetBinding(Button.CommandProperty, "AuditPiao_Command");
            Btn_审核.SetBinding(IsVisibleProperty, "Is草稿票");
            Grid.SetRowSpan(Btn_审核, 2);
            totalsGrid.Children.Add(Btn_审核, 0, 1);

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                BackgroundColor = Color.White,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = 90 }
                }
            };
            mainGrid.Children.Add(contentLayout, 0, 0);
            mainGrid.Children.Add(totalsGrid, 0, 1);
            RelativeLayout.SetYConstraint(mainGrid, Constraint.RelativeToParent(parent => 40));
            RelativeLayout.SetHeightConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Height - 40));

            // Title bar
            RelativeLayout.SetWidthConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => 40));
            Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(Frame.TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(Frame.TopTitleButtonView.TitleProperty, "Title");
            TopTitleBtnView.SetBinding(Frame.TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");

            var showDialogTrigger = new Trigger(typeof(Frame.TopTitleButtonView))
            {
                Property = Frame.TopTitleButtonView.IsShowDialogProperty,
                Value = true
            };
            showDialogTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(showDialogTrigger);

            var showQueryTrigger = new Trigger(typeof(Frame.TopTitleButtonView))
            {
                Property = Frame.TopTitleButtonView.IsShowQueryProperty,
                Value = true
            };
            showQueryTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(showQueryTrigger);

            var rootLayout = new RelativeLayout();
            ((Layout<View>)rootLayout).Children.Add(mainGrid);
            ((Layout<View>)rootLayout).Children.Add(TopTitleBtnView);
            Content = rootLayout;
        }
    }
}
