/*
 * Builds, in code, the cell shown for each row of a list of incoming stock bills. Each call
 * creates a ViewCell holding a two-row Grid. The fixed top row shows the supplier name bound to
 * 名称. The lower row is a WrapLayout of formatted field labels built by CreateLabel. Every named
 * element is registered in a name scope attached to that cell, and its StyleId is set to the same
 * name.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Stock; 

public partial class QueryPiaoInView : BaseContentPage {

	private sealed partial class PiaoItemTemplate {
		internal QueryPiaoInView root;
		internal object[] parentValues;

		/// <summary>
		/// A new view tree and name scope are made on every call, so rows share no views, and the
		/// same label names can repeat across rows without clashing.
		/// </summary>
		internal object LoadDataTemplate() {
			ViewCell viewCell = new ViewCell();
			INameScope nameScope = new NameScope();
			NameScope.SetNameScope(viewCell, nameScope);

			Label 供应商名称 = new Label {
				VerticalOptions = LayoutOptions.EndAndExpand,
				Margin = new Thickness(10.0, 0.0, 0.0, 0.0)
			};
			nameScope.RegisterName("供应商名称", 供应商名称);
			供应商名称.StyleId = "供应商名称";
			供应商名称.SetDynamicResource(VisualElement.StyleProperty, "TitleStyle");
			供应商名称.SetBinding(Label.TextProperty, "名称");

			StackLayout stackLayout = new StackLayout();
			Grid.SetRow(stackLayout, 0);
			stackLayout.Children.Add(供应商名称);

			WrapLayout wrapLayout = new WrapLayout {
				VerticalOptions = LayoutOptions.Start
			};
			nameScope.RegisterName("wrapLayout", wrapLayout);
			wrapLayout.StyleId = "wrapLayout";
			Grid.SetRow(wrapLayout, 1);

			DgvColumnSetBehavior dgvColumnSetBehavior = new DgvColumnSetBehavior();
			// Every cell's behavior gets the same static SelectedColumnNames value from
			// QueryPiaoInViewModel.
			dgvColumnSetBehavior.SetValue(DgvColumnSetBehavior.SelectedColumnNamesProperty, QueryPiaoInViewModel.SelectedColumnNames);
			wrapLayout.Behaviors.Add(dgvColumnSetBehavior);

			// The name and the binding path differ only for 仓库 and 入库额, so the StyleId uses a
			// different key from the property that is read.
			wrapLayout.Children.Add(CreateLabel(nameScope, "日期", "日期", "日期：{0:yyyy-MM-dd}"));
			wrapLayout.Children.Add(CreateLabel(nameScope, "票号", "票号", "票号：{0}"));
			wrapLayout.Children.Add(CreateLabel(nameScope, "地址", "地址", "地址：{0}"));
			wrapLayout.Children.Add(CreateLabel(nameScope, "仓库", "仓库名称", "仓库：{0}"));
			wrapLayout.Children.Add(CreateLabel(nameScope, "品种数", "品种数", "品种数：{0}"));
			// With the format 0.##, 12.5 shows as 12.5, 3 shows as 3, and 1.234 shows as 1.23.
			wrapLayout.Children.Add(CreateLabel(nameScope, "付款额", "付款额", "付款额：{0:0.##}"));
			wrapLayout.Children.Add(CreateLabel(nameScope, "优惠额", "优惠额", "优惠额：{0:0.##}"));
			wrapLayout.Children.Add(CreateLabel(nameScope, "欠款额", "欠款额", "欠款额：{0:0.##}"));
			wrapLayout.Children.Add(CreateLabel(nameScope, "操作员", "操作员", "操作员：{0}"));
			wrapLayout.Children.Add(CreateLabel(nameScope, "入库额", "入库金额", "入库金额：{0:0.##}"));
			wrapLayout.Children.Add(CreateLabel(nameScope, "付款方式", "付款方式", "付款方式：{0}"));

			Grid grid = new Grid {
				Padding = new Thickness(6.0),
				RowSpacing = 0.0
			};
			// Row 0 is fixed at 32 units, and row 1 takes the remaining height.
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32.0) });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			grid.Children.Add(stackLayout);
			grid.Children.Add(wrapLayout);

			viewCell.View = grid;
			return viewCell;
		}

		/// <summary>
		/// The style is set as a dynamic resource, so the labels pick up any later change to
		/// LabelEnd.
		/// </summary>
		private static Label CreateLabel(INameScope nameScope, string name, string path, string stringFormat) {
			Label label = new Label {
				FontSize = 13.0,
				Margin = new Thickness(10.0, 3.0, 0.0, 3.0)
			};
			nameScope.RegisterName(name, label);
			label.StyleId = name;
			label.SetDynamicResource(VisualElement.StyleProperty, "LabelEnd");
			label.SetBinding(Label.TextProperty, path, stringFormat: stringFormat);
			return label;
		}
	}
}
