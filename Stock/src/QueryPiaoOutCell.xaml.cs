/*
 * Shows or hides this list cell's six text fields whenever a column-selection message arrives for
 * the query window this cell belongs to.
 */
using Frame;
using System;
using System.Linq;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryPiaoOutCell : Xamarin.Forms.ViewCell
    {
        /// <summary>
        /// Each comma-separated name matches a Contains check below, so renaming a column means
        /// changing both places.
        /// </summary>
        public const string _allColumnNames = "票号,日期,品种数,业务员,收款额,销售额";
        public QueryPiaoOutCell()
        {
            InitializeComponent();
            //订阅选择显示的列
            Xamarin.Forms.MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
            Xamarin.Forms.MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {
                // Selections made for other windows' grids are ignored.
                if (sender.parentWindowType != typeof(QueryPiaoOutViewModel)) return;
                // Names must match exactly after splitting: for example, "票号,日期" shows those two
                // fields and hides the other four.
                var selecteds = arg.Split(',');
                txt_票号.IsVisible = selecteds.Contains("票号");
                txt_日期.IsVisible = selecteds.Contains("日期");
                txt_品种数.IsVisible = selecteds.Contains("品种数");
                txt_业务员.IsVisible = selecteds.Contains("业务员");
                txt_收款额.IsVisible = selecteds.Contains("收款额");
                txt_销售额.IsVisible = selecteds.Contains("销售额");
            });
        }
    }
}
