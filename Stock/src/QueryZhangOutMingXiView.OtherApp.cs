/*
 * A query page that takes a start date, an end date and a time unit, and slides a search panel in
 * from the right edge. On query, it splits the bound cell's parameter on '#' into header and
 * region, then runs the cell's command with the date range.
 */
using Frame;
using Stock;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryZhangOutMingXiView : BaseContentPage
    {
        private string 回调Method;
        public QueryZhangOutMingXiView(string era, string 回调Method)
        {
            InitializeComponent();
            try
            {
                // The start picker defaults to the era's base day, and any failure propagates out
                // of the constructor.
                dp_开始日期.Date = Era.GetEraBaseDay(era);
                this.回调Method = 回调Method;
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        string 开始日期
        {
            get
            {
                return dp_开始日期.Date.ToString("yyyy-MM-dd");
            }
        }

        string 结束日期
        {
            get
            {
                return dp_结束日期.Date.ToString("yyyy-MM-dd");
            }
        }

        string 时间单位
        {
            get
            {
                return Picker_时间单位.SelectedItem.ToString();
            }
        }

        protected override void customLayoutChildrenMethodStart(double x, double y, double width, double height)
        {
            if (!DesignMode.IsDesignModeEnabled)
            {
                // The panel is 240 wide (300 * 0.8), and it appears to switch between a visible
                // rectangle at the right edge and a hidden one starting at x = width. For example,
                // with width 1000 the visible panel starts at x 760.
                BackLayout.CustomLayoutChildren(SearchLayout, new Rectangle(width - 300 * 0.8, TopTitleBtnView.Height, 300 * 0.8, height - TopTitleBtnView.Height), new Rectangle(width, TopTitleBtnView.Height, 300 * 0.8, height - TopTitleBtnView.Height));
            }
        }

        private void btn_确定_Clicked(object sender, EventArgs e)
        {
            DisplayAlert("提示", "确定时间范围为：\r\n" + 开始日期 + "和" + 结束日期, "确定");
        }

        private void btn_查询_Clicked(object sender, EventArgs e)
        {
            try
            {
                Button btn = (Button)sender;
                // The move left by a fifth of the width is not awaited, so the command runs while
                // it animates.
                View.TranslateTo(View.Width * -0.2, 0);
                ToPage cell = (ToPage)btn.BindingContext;
                // A value without '#' makes sp[1] throw, and the catch below shows that as an
                // alert. A value like "A#B" gives header A, region B and area "A#B". Segments past
                // the second are dropped.
                var sp = cell.Parameter.用.Split('#');
                cell.Parameter.时间头 = sp[0];
                cell.Parameter.地区 = sp[1];
                cell.Parameter.查询区域 = sp[0] + "#" + sp[1];
                // Both dates are yyyy-MM-dd, so the joining '-' also appears inside each date.
                cell.Parameter.查询日期 = 开始日期 + "-" + 结束日期;
                cell.Command.Execute(cell);
            }
            catch(Exception ex)
            {
                DisplayAlert("提示", ex.Message, "确定");
            }
        }
    }
}
