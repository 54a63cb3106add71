/*
 * Builds the row template for the customer list. Each row is a two-row grid: a fixed 32-unit title
 * row shows the bound customer name, and a star row below holds a WrapLayout of labelled field
 * values. The column-name string is read once, when the template is built, and handed to a
 * DgvColumnSetBehavior on the WrapLayout. Every field label uses its binding path as its StyleId.
 * Several labels start hidden.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Business;
using Frame;
using Acr.UserDialogs;
using Plugin.Media;	
using Plugin.Media.Abstractions;

namespace Stock
{
    /// <summary>
    /// CustomerView.xaml 的交互逻辑
    /// </summary>
    public partial class CustomerView : BaseContentPage
    {
        /// <summary>
        /// 顾客列表的行模板：标题行显示顾客名称，下方按列设置显示各项信息。
        /// </summary>
        private DataTemplate loadDataTemplate()
        {
            // Read outside the lambda, so every cell made from this template gets the same
            // selection string. A later change to SelectedColumnNames only reaches cells built
            // from a template created after that change.
            string CusList = CustomerViewModel.SelectedColumnNames;
            // The factory runs once for each cell the list creates, so each row gets its own grid,
            // labels and behavior instance.
            return new DataTemplate(() =>{
                Grid grid = new Grid{ Padding=new Thickness(6) ,RowSpacing=0};
                // The converter turns "32" into an absolute height of 32, so the title row stays
                // fixed whatever the label measures.
                grid.RowDefinitions.Add(new RowDefinition() { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("32") });
                // "*" gives the field row all the height left after the 32-unit title row.
                grid.RowDefinitions.Add(new RowDefinition() { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });

                StackLayout divTitle = new StackLayout();
                Grid.SetRow(divTitle, 0);
                // EndAndExpand pushes the name to the bottom of the 32-unit title row, close to
                // the fields beneath it. The Resources indexer throws if no "TitleStyle" key is
                // defined in the application resources.
                Label lblCusName = new Label{ StyleId= "顾客名称", Style=(Style)App.Current.Resources["TitleStyle"], Margin=new Thickness(10,0,0,0), VerticalOptions=LayoutOptions.EndAndExpand};
                lblCusName.SetBinding(Label.TextProperty, new Binding("顾客名称"));
                divTitle.Children.Add(lblCusName);
                grid.Children.Add(divTitle);

                WrapLayout divRow = new WrapLayout{ Margin = new Thickness(0)}; 
                Grid.SetRow(divRow, 1);
                // The behavior is created inside the factory, so no behavior instance is shared
                // between rows.
                DgvColumnSetBehavior customerDgvBehavior = new DgvColumnSetBehavior{ SelectedColumnNames =CusList};
                divRow.Behaviors.Add(customerDgvBehavior);

                // From here down, each label's StyleId repeats the binding path it shows. This
                // keeps one name per field across the StyleId, the binding and the label prefix.
                Label lblCusClassName = new Label{ StyleId = "分类", HeightRequest = 28, FontSize = 13};
                lblCusClassName.SetBinding(Label.TextProperty, new Binding("分类", stringFormat: "分类：{0}"));
                lblCusClassName.Margin=new Thickness(10,3,0,3);
                divRow.Children.Add(lblCusClassName);

                Label lblCusPoints = new Label{ StyleId = "积分", HeightRequest = 28, FontSize = 13};
                // "0.##" keeps at most two decimals and drops trailing zeros. For example, 7 shows
                // as "积分：7", 12.5 as "积分：12.5" and 3.456 as "积分：3.46". The same format is used for
                // the other amount fields.
                lblCusPoints.SetBinding(Label.TextProperty, new Binding("积分", stringFormat: "积分：{0:0.##}"));
                lblCusPoints.Margin=new Thickness(10,3,0,3);
                divRow.Children.Add(lblCusPoints);

                Label lblCusBarcode = new Label{ StyleId = "条码", HeightRequest = 28, Style=(Style)App.Current.Resources["LabelEnd"], FontSize = 13};
                lblCusBarcode.SetBinding(Label.TextProperty, new Binding("条码", stringFormat: "条码：{0}"));
                lblCusBarcode.Margin=new Thickness(10,3,0,3);
                divRow.Children.Add(lblCusBarcode);

                Label lblCusSumAmount = new Label { StyleId = "应收额", HeightRequest = 28, FontSize = 13 };
                lblCusSumAmount.SetBinding(Label.TextProperty, new Binding("应收额", stringFormat: "应收额：{0:0.##}"));
                lblCusSumAmount.Margin = new Thickness(10, 3, 0, 3);
                divRow.Children.Add(lblCusSumAmount);

                Label lblCusAdpos = new Label { StyleId = "预收款", HeightRequest = 28, FontSize = 13 };
                lblCusAdpos.SetBinding(Label.TextProperty, new Binding("预收款", stringFormat: "预收款：{0:0.##}"));
                lblCusAdpos.Margin = new Thickness(10, 3, 0, 3);
                divRow.Children.Add(lblCusAdpos);

                // Starts hidden. The same holds for 顾客备注, 所属区域, 期初应收额, 期初预收额 and 是否允许欠款. Any later
                // change to IsVisible has to happen after the cell is built.
                Label lblCusIsStop = new Label { StyleId = "已停用", HeightRequest = 28, FontSize = 13, IsVisible = false };
                lblCusIsStop.SetBinding(Label.TextProperty, new Binding("已停用", stringFormat: "已停用：{0}"));
                lblCusIsStop.Margin = new Thickness(10, 3, 0, 3);
                divRow.Children.Add(lblCusIsStop);

                // What this label shows is set by the "顾客类型" binding path, not by the variable
                // name.
                Label lblCreditSumJAmount = new Label { StyleId = "顾客类型", HeightRequest = 28,Style=(Style)App.Current.Resources["LabelEnd"], FontSize = 13 };
                lblCreditSumJAmount.SetBinding(Label.TextProperty, new Binding("顾客类型", stringFormat: "顾客类型：{0}"));
                lblCreditSumJAmount.Margin = new Thickness(10, 3, 0, 3);
                divRow.Children.Add(lblCreditSumJAmount);

                Label lblPhone = new Label { StyleId = "联系电话", HeightRequest = 28, Style = (Style)App.Current.Resources["LabelEnd"], FontSize = 13 };
                lblPhone.SetBinding(Label.TextProperty, new Binding("联系电话", stringFormat: "联系电话：{0}"));
                lblPhone.Margin = new Thickness(10, 3, 0, 3);
                divRow.Children.Add(lblPhone);

                // DetailLabel is used in place of Label for the comment text, but it is bound
                // through Label.TextProperty like the other fields.
                DetailLabel lblComment = new DetailLabel { StyleId = "顾客备注", HeightRequest = 28, Style = (Style)App.Current.Resources["LabelEnd"], FontSize = 13, IsVisible = false };
                lblComment.SetBinding(Label.TextProperty, new Binding("顾客备注", stringFormat: "顾客备注：{0}"));
                lblComment.Margin = new Thickness(10, 3, 0, 3);
                divRow.Children.Add(lblComment);

                Label lblAddress = new Label { StyleId = "顾客地址", HeightRequest = 28, Style = (Style)App.Current.Resources["LabelEnd"], FontSize = 13 };
                lblAddress.SetBinding(Label.TextProperty, new Binding("顾客地址", stringFormat: "顾客地址：{0}"));
                lblAddress.Margin = new Thickness(10, 3, 0, 3);
                divRow.Children.Add(lblAddress);

                Label lblRegion = new Label { StyleId = "所属区域", HeightRequest = 28, Style = (Style)App.Current.Resources["LabelEnd"], FontSize = 13, IsVisible = false };
                lblRegion.SetBinding(Label.TextProperty, new Binding("所属区域", stringFormat: "所属区域：{0}"));
                lblRegion.Margin = new Thickness(10, 3, 0, 3);
                divRow.Children.Add(lblRegion);

                Label lblStartSumAmount = new Label { StyleId = "期初应收额", HeightRequest = 28, FontSize = 13, IsVisible = false };
                lblStartSumAmount.SetBinding(Label.TextProperty, new Binding("期初应收额", stringFormat: "期初应收额：{0:0.##}"));
                lblStartSumAmount.Margin = new Thickness(10, 3, 0, 3);
                divRow.Children.Add(lblStartSumAmount);

                Label lblStartAdpos = new Label { StyleId = "期初预收额", HeightRequest = 28, FontSize = 13, IsVisible = false };
                lblStartAdpos.SetBinding(Label.TextProperty, new Binding("期初预收额", stringFormat: "期初预收额：{0:0.##}"));
                lblStartAdpos.Margin = new Thickness(10, 3, 0, 3);
				divRow.Children.Add(lblStartAdpos);

                Label lblLinesOfCredit = new Label { StyleId = "是否允许欠款", HeightRequest = 28, FontSize = 13, IsVisible = false };
                // With a plain "{0}" format, the value's own ToString output follows the prefix.
                lblLinesOfCredit.SetBinding(Label.TextProperty, new Binding("是否允许欠款", stringFormat: "是否允许欠款：{0}"));
                lblLinesOfCredit.Margin = new Thickness(10, 3, 0, 3);
				divRow.Children.Add(lblLinesOfCredit);

                // The WrapLayout is added only after all of its children, and they appear in the
                // order they were added above.
                grid.Children.Add(divRow);

                // The list needs a Cell from its DataTemplate, so the grid is wrapped as the View
                // of a ViewCell.
                ViewCell viewCell = new ViewCell();
				viewCell.View = grid;
                return viewCell;
            });
        }
    }
}
