/*
 * A Xamarin.Forms view that shows a header for one ItemSource and a collapsible list, itemList, of
 * that source's 子级分类 entries. Tapping the button or the gesture toggles the list, recomputes
 * HeightRequest from the header height and the entry count, and raises click. Selecting an entry
 * marks only that entry IsCheck and raises itemClick. ItemChecked set to false clears every mark
 * and the list selection, while IsChecked colours btn_layout. ItemSource must be set before the
 * handlers or the ItemChecked setter run, because they dereference it.
 */
using Frame;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Business
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewTreeView : ContentView
    {
        /// <summary>
        /// Raised after an entry is selected, with the list's original event args passed through.
        /// </summary>
        public delegate void ItemSelectEventHandler(object Sender, SelectedItemChangedEventArgs e);
        public event ItemSelectEventHandler itemClick;

        /// <summary>
        /// Raised after every expand or collapse, whichever control caused it.
        /// </summary>
        public delegate void ClickEventHandler(object Sender);
        public event ClickEventHandler click;

        public static readonly BindableProperty ItemSourceProperty = BindableProperty.Create("ItemSource", typeof(GoodsType上级), typeof(NewTreeView), default(GoodsType上级), BindingMode.TwoWay, null, null, null, null);
        public GoodsType上级 ItemSource
        {
            get { return (GoodsType上级)GetValue(ItemSourceProperty); }
            set
            {
                SetValue(ItemSourceProperty, value);
                // Header height follows the length of the parent name: a 6-character name gives
                // 40, and a 5-character one gives 30.
                if (ItemSource.父级分类.名称.Length > 5)
                {
                    this.CustHeight = 40;
                }
                else
                {
                    this.CustHeight = 30;
                }
            }
        }


        /// <summary>
        /// The default of 30 matches the header height for a short name.
        /// </summary>
        public static readonly BindableProperty CustHeightProperty = BindableProperty.Create("CustHeight", typeof(double), typeof(NewTreeView), 30.0, BindingMode.TwoWay, null, null, null, null);
        public double CustHeight
        {
            get { return (double)GetValue(CustHeightProperty); }
            set
            {
                SetValue(CustHeightProperty, value);
            }
        }



        public static readonly BindableProperty ItemCheckedProperty = BindableProperty.Create("ItemChecked", typeof(bool), typeof(NewTreeView), default(bool), BindingMode.TwoWay, null, null, null, null);
        public bool ItemChecked
        {
            get { return (bool)GetValue(ItemCheckedProperty); }
            set
            {
                SetValue(ItemCheckedProperty, value);

                // Only a false value does more work, clearing the child marks below.
                if (this.ItemChecked == true)
                    return;

                if (this.ItemSource.子级分类 == null || this.ItemSource.子级分类.Count <= 0)
                    return;

                for (int i = 0; i < this.ItemSource.子级分类.Count; i++)
                {
                    this.ItemSource.子级分类[i].IsCheck = false;
                }
                // A null selection is ignored by ItemList_ItemSelected, so clearing it here raises
                // no itemClick.
                this.itemList.SelectedItem = null;

            }
        }

        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create("IsChecked", typeof(bool), typeof(NewTreeView), default(bool), BindingMode.TwoWay, null, null, null, null);
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set
            {
                SetValue(IsCheckedProperty, value);

                if (this.IsChecked == true)
                {
                    // The resource key must exist in the application resources, or this lookup
                    // throws.
                    this.btn_layout.BackgroundColor = (Color)Application.Current.Resources["CheckedOrangeColor"];
                }
                else
                {
                    this.btn_layout.BackgroundColor = Color.White;
                }
            }
        }


        public NewTreeView()
        {
            InitializeComponent();
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            this.itemList.IsVisible = !this.itemList.IsVisible;

            // Each entry adds 26 to the height, so 4 entries under a 6-character name expand to
            // 4*26+40 = 144 and collapse back to 40.
            double equalHeigh = ItemSource.父级分类.名称.Length > 5 ? 40 : 30;
            if (this.itemList.IsVisible == true)
                this.HeightRequest = this.ItemSource.子级分类.Count * 26 + equalHeigh;
            else
                this.HeightRequest = equalHeigh;

            if (click != null)
            {
                click(this);
            }

        }

        private void ItemList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            // Selection is exclusive: every other entry is unmarked in the same pass.
            foreach (GoodsTypeQuery gt in this.ItemSource.子级分类)
            {
                // Entries are matched by 分类编号 rather than by reference, and the selected item must
                // be a GoodsTypeQuery or the cast throws.
                if (gt.分类编号.Equals(((GoodsTypeQuery)e.SelectedItem).分类编号))
                {
                    gt.IsCheck = true;
                }
                else
                {
                    gt.IsCheck = false;
                }
            }
            if (itemClick != null)
            {
                itemClick(this, (SelectedItemChangedEventArgs)e);
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            this.itemList.IsVisible = !this.itemList.IsVisible;

            // The height logic repeats Button_Clicked, so a change to one should be made in both.
            double equalHeigh = ItemSource.父级分类.名称.Length > 5 ? 40 : 30;
            if (this.itemList.IsVisible == true)
                this.HeightRequest = this.ItemSource.子级分类.Count * 26 + equalHeigh;
            else
            {
                this.HeightRequest = equalHeigh;
                // On collapse, a checked child moves the highlight to the header. IsChecked is set
                // first, then ItemChecked false clears the child marks and the selection.
                if (this.ItemChecked == true)
                {
                    this.IsChecked = true;
                    this.ItemChecked = false;
                }
            }


            if (click != null)
            {
                click(this);
            }
        }
    }
}
