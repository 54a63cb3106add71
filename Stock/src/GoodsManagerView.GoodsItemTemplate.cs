/*
 * Builds the row template for a goods list in code. Each call to LoadDataTemplate returns a new
 * ViewCell whose grid holds a title row, a tappable picture and a wrap of detail labels, all bound
 * by path to the row's binding context. Every control is registered under a name in a name scope
 * created for that cell. Styles and converters are looked up first in the owning page's resources
 * and then in the application's resources, and a key found in neither throws. root must be set
 * before the first call, because both the resource lookup and the picture's tap handler depend on
 * it.
 */
using Frame;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Stock;

namespace Stock
{
    public partial class GoodsManagerView : BaseContentPage
    {
        private sealed partial class GoodsItemTemplate
        {
            /// <summary>
            /// Owning page. If it is null, resource lookup falls through to application resources,
            /// but subscribing root.Picture_Click throws a NullReferenceException.
            /// </summary>
            internal GoodsManagerView root;
            /// <summary>
            /// Resource search chain checked before application resources; it holds only root, so
            /// the page's resources are tried first.
            /// </summary>
            IEnumerable<object> parentValues { get { return new object[] { root }; } }

            /// <summary>
            /// A fresh cell, name scope and set of controls is built per call, so rows never share
            /// controls.
            /// </summary>
            internal object LoadDataTemplate()
            {
                ViewCell cell = new ViewCell();
                INameScope nameScope = new NameScope();
                // The scope is attached to the cell, so names registered below resolve within that
                // cell; every row reuses the same names, which is why each cell needs its own
                // scope.
                NameScope.SetNameScope(cell, nameScope);

                Grid grid = new Grid
                {
                    Padding = new Thickness(5),
                    RowSpacing = 0
                };
                // Row 0 is a fixed 32-unit title strip and row 1 takes the remaining height.
                // Column 0 is 124 wide, enough for the 92-wide picture plus its 15 left margin;
                // column 1 takes the rest.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(124) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // Title row: name and specification
                StackLayout titleLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };
                Grid.SetRow(titleLayout, 0);
                // Spanning both columns lets the title use the full row width above the picture
                // and details.
                Grid.SetColumnSpan(titleLayout, 2);

                Label nameLabel = new Label();
                Register(nameScope, "品名", nameLabel);
                nameLabel.VerticalOptions = LayoutOptions.EndAndExpand;
                nameLabel.SetBinding(Label.TextProperty, new Binding("品名"));
                nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
                nameLabel.Style = (Style)FindResource("TitleStyle");
                nameLabel.Margin = new Thickness(10, 0, 0, 0);
                titleLayout.Children.Add(nameLabel);

                Label specLabel = new Label();
                Register(nameScope, "规格", specLabel);
                specLabel.VerticalOptions = LayoutOptions.EndAndExpand;
                specLabel.LineBreakMode = LineBreakMode.TailTruncation;
                // The spec text goes through a converter fetched from resources with "规格" as its
                // parameter, so its displayed text depends on that converter.
                specLabel.SetBinding(Label.TextProperty, new Binding("规格",
                    converter: (IValueConverter)FindResource("converter_规格斜杠"),
                    converterParameter: "规格"));
                specLabel.Style = (Style)FindResource("TitleStyle");
                titleLayout.Children.Add(specLabel);

                grid.Children.Add(titleLayout);

                // Picture column
                StackLayout pictureLayout = new StackLayout();
                Grid.SetColumn(pictureLayout, 0);
                Grid.SetRow(pictureLayout, 1);

                MyImage picture = new MyImage();
                Register(nameScope, "图片", picture);
                picture.HorizontalOptions = LayoutOptions.Start;
                picture.VerticalOptions = LayoutOptions.CenterAndExpand;
                picture.SetBinding(Image.SourceProperty, new Binding("图片"));
                picture.HeightRequest = 92;
                picture.Aspect = Aspect.AspectFill;
                picture.WidthRequest = 92;
                picture.Margin = new Thickness(15, 0, 0, 0);
                TapGestureRecognizer pictureTap = new TapGestureRecognizer();
                // Every cell's picture raises the same page handler, and the sender is the tapped
                // image.
                pictureTap.Tapped += root.Picture_Click;
                picture.GestureRecognizers.Add(pictureTap);
                pictureLayout.Children.Add(picture);

                grid.Children.Add(pictureLayout);

                // Detail column
                WrapLayout detailLayout = new WrapLayout();
                Grid.SetColumn(detailLayout, 1);
                Grid.SetRow(detailLayout, 1);

                GoodsDgvColumnSetBehavior columnBehavior = new GoodsDgvColumnSetBehavior();
                // The static SelectedColumnNames value is read once, when the cell is created, and
                // the same object is handed to every cell's behavior.
                columnBehavior.SetValue(GoodsDgvColumnSetBehavior.SelectedColumnNamesProperty, GoodsManagerViewModel.SelectedColumnNames);
                detailLayout.Behaviors.Add(columnBehavior);

                // Arguments are the registered name, which is also the default StyleId, the
                // binding path, the display format and an optional style key. The name and the
                // path can differ, as in 售价 bound to 零售价 and 库存数量 bound to 数量.
                AddDetail(nameScope, detailLayout, new Label(), "品牌", "品牌", "品牌：{0}", "LabelEnd");
                AddDetail(nameScope, detailLayout, new Label(), "分类", "分类", "分类：{0}", "LabelEnd");
                AddDetail(nameScope, detailLayout, new Label(), "单位", "单位", "单位：{0}", "LabelEnd");
                // {0:0.##} shows at most two decimals and drops trailing zeros: 3.456 shows as
                // 3.46, 12.50 as 12.5 and 7.00 as 7.
                AddDetail(nameScope, detailLayout, new Label(), "售价", "零售价", "售价：{0:0.##}", null);
                AddDetail(nameScope, detailLayout, new Label(), "特价", "特价", "特价：{0:0.##}", null);
                // DetailLabel is passed where a Label is expected, so it gets the same
                // registration, binding, font size and margin.
                AddDetail(nameScope, detailLayout, new DetailLabel(), "备注", "商品备注", "备注：{0}", "LabelEnd");
                AddDetail(nameScope, detailLayout, new Label(), "拼音码", "拼音码", "拼音码：{0}", "LabelEnd");
                AddDetail(nameScope, detailLayout, new Label(), "条码", "条码", "条码：{0}", null);
                AddDetail(nameScope, detailLayout, new Label(), "分类编号", "分类编号", "分类编号：{0}", null);
                AddDetail(nameScope, detailLayout, new Label(), "商家编码", "商家编码", "商家编码：{0}", null);
                AddDetail(nameScope, detailLayout, new Label(), "商品折扣", "商品折扣", "商品折扣：{0:0.##}", null);
                AddDetail(nameScope, detailLayout, new Label(), "积分金额", "积分金额", "积分金额：{0:0.##}", null);
                AddDetail(nameScope, detailLayout, new Label(), "预警下限", "预警下限", "预警下限：{0:0.##}", null);
                AddDetail(nameScope, detailLayout, new Label(), "库存数量", "数量", "库存数量：{0:0.##}", null);
                AddDetail(nameScope, detailLayout, new Label(), "最低限价", "最低限价", "最低限价：{0:0.##}", null);
                AddDetail(nameScope, detailLayout, new Label(), "普通限价", "普通限价", "普通限价1：{0:0.##}", null);
                AddDetail(nameScope, detailLayout, new Label(), "默认进价", "默认进价", "默认进价2：{0:0.##}", null);
                AddDetail(nameScope, detailLayout, new Label(), "是否已停用", "是否已停用", "是否已停用：{0}", null);
                AddDetail(nameScope, detailLayout, new Label(), "是否特价商品", "是否特价商品", "是否特价商品：{0}", null);
                AddDetail(nameScope, detailLayout, new Label(), "是否计算库存", "是否计算库存", "是否计算库存：{0}", null);
                AddDetail(nameScope, detailLayout, new Label(), "是否启用序列号", "是否启用序列号", "是否启用序列号：{0}", null);

                grid.Children.Add(detailLayout);

                cell.View = grid;
                return cell;
            }

            /// <summary>
            /// A null styleKey leaves the default style. FontSize and Margin are local values, so
            /// they take precedence over any setters for the same properties in the applied style.
            /// </summary>
            private void AddDetail(INameScope nameScope, WrapLayout layout, Label label, string name, string path, string format, string styleKey)
            {
                Register(nameScope, name, label);
                if (styleKey != null)
                {
                    label.Style = (Style)FindResource(styleKey);
                }
                label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: format));
                label.FontSize = 13;
                label.Margin = new Thickness(10, 3, 0, 3);
                layout.Children.Add(label);
            }

            /// <summary>
            /// Names must be unique within one cell's scope, since NameScope.RegisterName rejects a
            /// duplicate name with an ArgumentException.
            /// </summary>
            private static void Register(INameScope nameScope, string name, Element element)
            {
                nameScope.RegisterName(name, element);
                // A StyleId that is already set is kept; only a missing one takes the registered
                // name.
                if (element.StyleId == null)
                {
                    element.StyleId = name;
                }
            }

            /// <summary>
            /// Returns the first match from parentValues in order, then from
            /// Application.Current.Resources. Either side may be absent, in which case it is
            /// skipped.
            /// </summary>
            private object FindResource(string key)
            {
                object value;
                foreach (object parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out value))
                    {
                        return value;
                    }
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                {
                    return value;
                }
                // A missing key fails cell creation outright, rather than leaving the property
                // unset.
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
