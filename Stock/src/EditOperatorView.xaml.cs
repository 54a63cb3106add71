/*
 * Shows seven lists that share one row layout built in code: a checkbox two-way bound to each
 * item's IsShowMain, beside a label showing its Title.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditOperatorView : Frame.BaseContentPage
    {
        public EditOperatorView()
        {
            InitializeComponent();
            // The list fields exist only after InitializeComponent, so the template must be
            // assigned after that call.
            foreach (var list in new[] { list_资料, list_销售, list_采购, list_财务, list_库存, list_其他, list_业务 })
                list.ItemTemplate = new DataTemplate(CreateRightCell);
        }

        private ViewCell CreateRightCell()
        {
            var checkBox = new Frame.CheckBox
            {
                HeightRequest = 35,
                WidthRequest = 35,
                Margin = new Thickness(5, 0, 5, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // TwoWay writes the user's tick back to the item's IsShowMain property.
            checkBox.SetBinding(Frame.CheckBox.CheckedProperty, "IsShowMain", BindingMode.TwoWay);

            var label = new Label
            {
                FontSize = 12,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            label.SetBinding(Label.TextProperty, "Title");

            var layout = new StackLayout { Orientation = StackOrientation.Horizontal };
            layout.Children.Add(checkBox);
            layout.Children.Add(label);

            // DataTemplate calls this once per row, so no controls are shared between rows.
            return new ViewCell { View = layout };
        }
    }
}
