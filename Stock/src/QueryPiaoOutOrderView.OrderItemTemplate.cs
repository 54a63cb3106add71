/*
 * Builds, in code, the list cell for one outgoing order: a two-row grid with the bound customer
 * name in a fixed-height header and a wrapping block of labelled fields below, each bound to a
 * property of the row's data. Each named element is registered in a name scope attached to the
 * cell and gets that name as its StyleId when it has none. The wrap layout carries a column-set
 * behavior fed from the view model's shared selected column names, and each field starts visible
 * or hidden by the flag passed to AddField.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Stock
{
	public partial class QueryPiaoOutOrderView : BaseContentPage
	{
		#region 属性
		/// <summary>
		/// The as cast yields null when BindingContext is not a QueryPiaoOutOrderViewModel.
		/// </summary>
		QueryPiaoOutOrderViewModel vModel { get { return BindingContext as QueryPiaoOutOrderViewModel; } }
		#endregion

		private sealed partial class OrderItemTemplate
		{
			internal object LoadDataTemplate()
			{
				var cell = new ViewCell();
				var nameScope = new NameScope();
				// Each cell gets its own scope, so every cell built from this template can
				// register the same names without clashing.
				NameScope.SetNameScope(cell, nameScope);

				var grid = new Grid { Padding = new Thickness(6d), RowSpacing = 0d };
				// The header row is fixed at 32 units, and the star row below takes all remaining
				// height.
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32d) });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

				var header = new StackLayout();
				Grid.SetRow(header, 0);
				var customerName = new Label
				{
					VerticalOptions = LayoutOptions.EndAndExpand,
					Margin = new Thickness(10d, 0d, 0d, 0d)
				};
				Register(nameScope, "顾客名称", customerName);
				customerName.SetBinding(Label.TextProperty, "顾客名称");
				customerName.SetDynamicResource(VisualElement.StyleProperty, "TitleStyle");
				header.Children.Add(customerName);
				grid.Children.Add(header);

				var wrapLayout = new WrapLayout { VerticalOptions = LayoutOptions.Start };
				Register(nameScope, "wrapLayout", wrapLayout);
				Grid.SetRow(wrapLayout, 1);
				var columnSetBehavior = new DgvColumnSetBehavior();
				// The value is the view model's static SelectedColumnNames, so every cell receives
				// the same value.
				columnSetBehavior.SetValue(DgvColumnSetBehavior.SelectedColumnNamesProperty, QueryPiaoOutOrderViewModel.SelectedColumnNames);
				wrapLayout.Behaviors.Add(columnSetBehavior);

				AddField(wrapLayout, nameScope, new Label(), "票号", "票号", "票号：{0}", true);
				AddField(wrapLayout, nameScope, new DetailLabel(), "备注", "备注", "备注：{0}", false);
				AddField(wrapLayout, nameScope, new Label(), "品种数", "品种数", "品种数：{0}", true);
				AddField(wrapLayout, nameScope, new Label(), "单据号", "单据号", "单据号：{0}", false);
				AddField(wrapLayout, nameScope, new Label(), "联系人", "联系人", "联系人：{0}", true);
				AddField(wrapLayout, nameScope, new Label(), "经办人", "经办人", "经办人：{0}", true);
				AddField(wrapLayout, nameScope, new Label(), "操作员", "操作员", "操作员：{0}", true);
				AddField(wrapLayout, nameScope, new Label(), "操作员1", "操作员1", "操作员1：{0}", false);
				// The registered name and the binding path differ here: the label is named 订单总额
				// but shows the 订单金额 property.
				AddField(wrapLayout, nameScope, new Label(), "订单总额", "订单金额", "订单总额：{0}", true);
				// The format keeps only the year, month and day when the bound value is a date.
				AddField(wrapLayout, nameScope, new Label(), "交货日期", "交货日期", "交货日期：{0:yyyy-MM-dd}", true);
				AddField(wrapLayout, nameScope, new Label(), "录入日期", "录入日期", "录入日期：{0:yyyy-MM-dd}", true);
				AddField(wrapLayout, nameScope, new Label(), "联系电话", "联系电话", "联系电话：{0}", false);
				AddField(wrapLayout, nameScope, new Label(), "顾客地址", "顾客地址", "顾客地址：{0}", false);
				AddField(wrapLayout, nameScope, new Label(), "顾客分类", "顾客分类", "顾客分类：{0}", false);
				AddField(wrapLayout, nameScope, new Label(), "联系方式2", "联系方式2", "联系方式2：{0}", false);
				AddField(wrapLayout, nameScope, new Label(), "顾客分类2", "顾客分类2", "顾客分类2：{0}", false);
				AddField(wrapLayout, nameScope, new Label(), "顾客所属区域", "顾客所属区域", "顾客所属区域：{0}", false);

				grid.Children.Add(wrapLayout);
				cell.View = grid;
				return cell;
			}

			/// <summary>
			/// Labels are appended in call order, which sets their order in the wrap layout. The
			/// name (for lookup) and the path (for binding) are passed separately.
			/// </summary>
			static void AddField(WrapLayout layout, INameScope nameScope, Label label, string name, string path, string format, bool isVisible)
			{
				Register(nameScope, name, label);
				label.SetDynamicResource(VisualElement.StyleProperty, "LabelEnd");
				label.IsVisible = isVisible;
				label.SetBinding(Label.TextProperty, path, stringFormat: format);
				label.FontSize = 13d;
				label.Margin = new Thickness(10d, 3d, 0d, 3d);
				layout.Children.Add(label);
			}

			static void Register(INameScope nameScope, string name, Element element)
			{
				nameScope.RegisterName(name, element);
				// An existing StyleId is kept, and only a missing one takes the registered name.
				if (element.StyleId == null)
				{
					element.StyleId = name;
				}
			}
		}
	}
}
