/*
 * Builds the detail list page in code, with a title bar over a list of detail rows, and requests
 * further pages as the list scrolls.
 */
using Frame;
using Xamarin.Forms;

namespace Stock
{
	public partial class QueryZhangOutOrderDetailView : BaseContentPage
	{
		CustomListView listview_zhangdetail;
		TopTitleButtonView TopTitleBtnView;

		public QueryZhangOutOrderDetailView()
		{
			InitializeComponent();
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			if (BindingContext is ViewModelBase vm)
				vm.TitleView = TopTitleBtnView;
		}

		void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
		{
			var vm = (QueryZhangOutOrderDetailViewModel)BindingContext;
			// More rows load only when the last item appears and the list already holds at least
			// one 页长 of rows; true asks for the next page.
			if (vm.zhangOutQuery_PiaoOuts != null && vm.zhangOutQuery_PiaoOuts.Count >= global_Set.Instance.页长 && vm.zhangOutQuery_PiaoOuts[vm.zhangOutQuery_PiaoOuts.Count - 1] == e.Item)
				vm.RefreshPiao_Command.Execute(true);
		}

		void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Clearing the selection at once keeps rows from staying selected.
			listview_zhangdetail.SelectedItem = null;
		}

		/// <summary>
		/// Title bar is added last so it covers the list when stretched.
		/// </summary>
		void InitializeComponent()
		{
			var detailTemplate = new DataTemplate();
			var resources = new ResourceDictionary();
			var templateLoader = new DetailItemTemplate
			{
				root = this,
				parentValues = new object[] { detailTemplate, resources, this }
			};
			((Xamarin.Forms.Internals.IDataTemplate)detailTemplate).LoadTemplate = templateLoader.LoadDataTemplate;
			resources.Add("PiaoOutQueryDetial_DataTemplate", detailTemplate);
			Resources = resources;

			var layout = new RelativeLayout();

			var panel = new StackLayout { Padding = new Thickness(10) };
			RelativeLayout.SetYConstraint(panel, Constraint.RelativeToParent(parent => 40));
			RelativeLayout.SetHeightConstraint(panel, Constraint.RelativeToParent(parent => parent.Height - 40));

			listview_zhangdetail = new CustomListView { StyleId = "listview_zhangdetail" };
			listview_zhangdetail.SetBinding(ListView.RowHeightProperty, "rowHeight");
			listview_zhangdetail.ItemAppearing += ListView_ItemAppearing;
			listview_zhangdetail.ItemTemplate = (DataTemplate)Resources["PiaoOutQueryDetial_DataTemplate"];
			listview_zhangdetail.VerticalOptions = LayoutOptions.FillAndExpand;
			listview_zhangdetail.ItemSelected += ListView_ItemSelected;
			listview_zhangdetail.SetBinding(ListView.ItemsSourceProperty, "zhangOutQuery_PiaoOuts");
			panel.Children.Add(listview_zhangdetail);
			((Layout<View>)layout).Children.Add(panel);

			TopTitleBtnView = new TopTitleButtonView { StyleId = "TopTitleBtnView" };
			RelativeLayout.SetWidthConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => parent.Width));
			RelativeLayout.SetHeightConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => 40));
			Grid.SetRow(TopTitleBtnView, 0);
			TopTitleBtnView.SetValue(TopTitleButtonView.IsShowDialogProperty, false);
			TopTitleBtnView.SetBinding(TopTitleButtonView.TitleProperty, "Title");
			TopTitleBtnView.SetBinding(TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");

			var dialogTrigger = new Trigger(typeof(TopTitleButtonView))
			{
				Property = TopTitleButtonView.IsShowDialogProperty,
				Value = "True"
			};
			dialogTrigger.Setters.Add(new Setter
			{
				Property = RelativeLayout.HeightConstraintProperty,
				Value = Constraint.RelativeToParent(parent => parent.Height)
			});
			TopTitleBtnView.Triggers.Add(dialogTrigger);

			var queryTrigger = new Trigger(typeof(TopTitleButtonView))
			{
				Property = TopTitleButtonView.IsShowQueryProperty,
				Value = "True"
			};
			queryTrigger.Setters.Add(new Setter
			{
				Property = RelativeLayout.HeightConstraintProperty,
				Value = Constraint.RelativeToParent(parent => parent.Height)
			});
			TopTitleBtnView.Triggers.Add(queryTrigger);

			((Layout<View>)layout).Children.Add(TopTitleBtnView);

			Content = layout;
		}
	}
}
