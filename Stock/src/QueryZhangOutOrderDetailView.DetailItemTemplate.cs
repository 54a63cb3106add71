/*
 * Builds the row template for a list of outgoing order detail lines: each call to LoadDataTemplate
 * produces a fresh ViewCell whose grid holds a header label over a wrap layout of bound field
 * labels. CreateField and RegisterName are the shared helpers. Each field is registered in the
 * cell's name scope under the same string it binds to, so one string names, styles and binds it.
 * The wrap layout also carries a column-set behavior fed from the view model's static
 * selected-column list.
 */
using Business;
using Stock;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
namespace Stock
{
    public partial class QueryZhangOutOrderDetailView : Frame.BaseContentPage
    {
        private sealed partial class DetailItemTemplate
        {
            internal QueryZhangOutOrderDetailView root;
            internal object[] parentValues;
            /// <summary>
            /// Each call returns a new cell with its own name scope, so every row can reuse the
            /// same names without clashing.
            /// </summary>
            internal object LoadDataTemplate()
            {
                ViewCell viewCell = new ViewCell();
                NameScope nameScope = new NameScope();
                // Attaching the scope to the cell lets names registered below resolve from within
                // that cell.
                NameScope.SetNameScope(viewCell, nameScope);
                INameScope scope = nameScope;

                Grid grid = new Grid();
                grid.Padding = new Thickness(6.0);
                grid.RowSpacing = 0.0;
                // Row 0 is fixed at 32 units for the header; row 1 takes all remaining height for
                // the field list.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32.0) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                StackLayout stackLayout = new StackLayout();
                Grid.SetRow(stackLayout, 0);
                stackLayout.Orientation = StackOrientation.Horizontal;
                stackLayout.Spacing = 0.0;

                Label customerName = new Label();
                RegisterName(scope, "顾客名称", customerName);
                // EndAndExpand pushes the header text to the bottom of the 32-unit row, next to
                // the fields below it.
                customerName.VerticalOptions = LayoutOptions.EndAndExpand;
                customerName.SetBinding(Label.TextProperty, new Binding("顾客名称"));
                // A dynamic resource keeps the style in step if the page's resource is replaced
                // later.
                customerName.SetDynamicResource(VisualElement.StyleProperty, "TitleStyle");
                customerName.Margin = new Thickness(10.0, 0.0, 0.0, 0.0);
                stackLayout.Children.Add(customerName);
                grid.Children.Add(stackLayout);

                Frame.WrapLayout wrapLayout = new Frame.WrapLayout();
                RegisterName(scope, "wrapLayout", wrapLayout);

                // Format strings shape the text: "{0:0.##}" shows at most two decimals, so 2.50
                // gives "2.5" and 3 gives "3"; the date fields show only year-month-day.
                View[] fields = new View[]
                {
                    CreateField<Label>(scope, "票号", "票号：{0}", false, true),
                    CreateField<Label>(scope, "品名", "品名：{0}", false, true),
                    CreateField<Label>(scope, "品牌", "品牌：{0}", false, true),
                    CreateField<Label>(scope, "规格", "规格：{0}", false, true),
                    CreateField<Label>(scope, "单位", "单位：{0}", false, true),
                    CreateField<Label>(scope, "条码", "条码：{0}", false, true),
                    CreateField<Label>(scope, "数量", "数量：{0:0.##}", false, true),
                    CreateField<Label>(scope, "售价", "售价：{0:0.##}", false, true),
                    CreateField<Frame.DetailLabel>(scope, "备注", "备注：{0}", true, false),
                    CreateField<Label>(scope, "备注1", "备注1：{0}", true, false),
                    CreateField<Label>(scope, "零售价", "零售价：{0}", true, true),
                    CreateField<Label>(scope, "单据号", "单据号：{0}", false, true),
                    CreateField<Label>(scope, "经办人", "经办人：{0}", true, true),
                    CreateField<Label>(scope, "已销售", "已销售：{0}", true, true),
                    CreateField<Label>(scope, "未出库", "未出库：{0}", true, true),
                    CreateField<Label>(scope, "操作员", "操作员：{0}", true, true),
                    CreateField<Frame.DetailLabel>(scope, "帐备注", "帐备注：{0}", true, false),
                    CreateField<Label>(scope, "顾客分类", "顾客分类：{0}", true, false),
                    CreateField<Label>(scope, "录入日期", "录入日期：{0:yyyy-MM-dd}", true, true),
                    CreateField<Label>(scope, "交货日期", "交货日期：{0:yyyy-MM-dd}", true, true),
                    CreateField<Label>(scope, "仓库名称", "仓库名称：{0}", true, true),
                    CreateField<Label>(scope, "联系电话", "联系电话：{0}", true, false),
                    CreateField<Label>(scope, "顾客地址", "顾客地址：{0}", true, false),
                    CreateField<Frame.DetailLabel>(scope, "商品备注", "商品备注：{0}", true, false),
                    CreateField<Label>(scope, "商家编码", "商家编码：{0}", true, false),
                    CreateField<Label>(scope, "顾客分类2", "顾客分类2：{0}", true, false),
                    CreateField<Label>(scope, "联系方式2", "联系方式2：{0}", true, false),
                    CreateField<Label>(scope, "顾客所属区域", "顾客所属区域：{0}", true, false),
                };

                wrapLayout.VerticalOptions = LayoutOptions.Start;
                Grid.SetRow(wrapLayout, 1);
                Frame.DgvColumnSetBehavior dgvColumnSetBehavior = new Frame.DgvColumnSetBehavior();
                // SetValue stores the list object held by the view-model type when this cell is
                // built; every cell receives that same object.
                dgvColumnSetBehavior.SetValue(Frame.DgvColumnSetBehavior.SelectedColumnNamesProperty, QueryZhangOutOrderDetailViewModel.SelectedColumnNames);
                wrapLayout.Behaviors.Add(dgvColumnSetBehavior);
                // Fields are added in array order, which is the order the wrap layout places them.
                foreach (View field in fields)
                {
                    wrapLayout.Children.Add(field);
                }
                grid.Children.Add(wrapLayout);

                viewCell.View = grid;
                return viewCell;
            }

            /// <summary>
            /// T is only known to be a View, so text and font size are set through Label's bindable
            /// property objects rather than typed members.
            /// </summary>
            private static T CreateField<T>(INameScope nameScope, string name, string stringFormat, bool useEndStyle, bool isVisible) where T : View, new()
            {
                T field = new T();
                RegisterName(nameScope, name, field);
                if (useEndStyle)
                {
                    field.SetDynamicResource(VisualElement.StyleProperty, "LabelEnd");
                }
                // Only a false flag is written; visible fields keep the default.
                if (!isVisible)
                {
                    field.IsVisible = false;
                }
                field.SetBinding(Label.TextProperty, new Binding(name, stringFormat: stringFormat));
                // This local value takes precedence over any font size set by the style applied
                // above.
                field.SetValue(Label.FontSizeProperty, 13.0);
                // A left margin of 10 lines the fields up with the header label.
                field.Margin = new Thickness(10.0, 3.0, 0.0, 3.0);
                return field;
            }

            private static void RegisterName(INameScope nameScope, string name, Element element)
            {
                // All names registered within one cell's scope must be distinct.
                nameScope.RegisterName(name, element);
                // An existing StyleId is kept; only an unset one takes the registered name.
                if (element.StyleId == null)
                {
                    element.StyleId = name;
                }
            }
        }
    }
}
