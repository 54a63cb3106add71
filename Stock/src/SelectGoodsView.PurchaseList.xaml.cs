/*
 * Shows a purchase list as editable rows and keeps each row's stored record in step with edits.
 * The constructor loads the saved purchase entries, oldest first, and wraps each in a 商品展示 row.
 * Searching adds a row for the first product whose name fuzzily matches. Editing a row's quantity
 * entry writes the new amount to the record with that row's Guid. The delete handlers look a row
 * up by Guid and call MyRemove to drop it from the bound collection.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Stock;
using System.Linq;
using Frame;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectGoodsView : Frame.BaseContentPage
    {
        public SelectGoodsView()
        {
            InitializeComponent();

            ToolbarItem仓库搜索.Clicked += ToolbarItem仓库搜索_Clicked;

            var 采购 = new 采购清单Query().获取().OrderBy(o => o.创建时间).ToList();

            var list = new List<商品展示>();
            foreach (var l in 采购)
            {
                list.Add(new 商品展示(l));
            }
            商品List = list;


        }

        private void ToolbarItem仓库搜索_Clicked(object sender, EventArgs e)
        {
            // The item stays disabled while the search runs and is re-enabled on both the no-match
            // and the success path.
            ToolbarItem仓库搜索.IsEnabled = false;
          // FirstOrDefault yields null when the search finds nothing.
          var 商品 = new 商品库BLL().按模糊名称搜索(ToolbarItem仓库搜索.Text).FirstOrDefault();
            if (商品 == null)
            {
                ToolbarItem仓库搜索.IsEnabled = true;
                return;
            }

            Guid guid = Guid.NewGuid();
            // A new row gets a fresh Guid, quantity 1 and the matched product's purchase price.
            商品List.Add(new 商品展示( new 采购清单BLL { Guid = guid, amount = 1, 商品Guid = 商品.Guid, 进价 = 商品.进价, 创建时间=Utils.当前时间 }));
            ToolbarItem仓库搜索.Text = String.Empty;
            ToolbarItem仓库搜索.IsEnabled = true;
        }

        private void MenuItem_删除商品行_Clicked(object sender, EventArgs e)
        {
            var menuItem = sender as MenuItem;
            // The menu item's CommandParameter must hold the row Guid, or this cast throws.
            var guid = (Guid)menuItem.CommandParameter;
            var item = 商品List?.FirstOrDefault(o => o.Guid == guid);
            if (item == null)
                return;
            item.MyRemove(商品List);
        }

        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Decimal.TryParse(((Entry)sender).Text, out var 进货数量))
            {
                // The entry's StyleId carries the row Guid as text, so Guid.Parse throws if it is
                // not a valid Guid.
                var 采购清单bll= new 采购清单BLL { Guid = Guid.Parse(((Entry)sender).StyleId), 创建时间=Utils.当前时间, amount = 进货数量 };
                // The amount is written only when Load reports that a record was found.
                if(采购清单bll.Load())
                {
                    var 采购清单Model = new 采购清单Model { amount = 进货数量 };
                    采购清单Model.UpdateBy("Guid", 采购清单bll.Guid.ToGuid());
                }
            }
            else
            {
                ((Entry)sender).Text = null;
            }
        }

        private void ListViewDeleteBtn_click(object sender, EventArgs e)
        {
            var btn = sender as ListViewDeleteBtn;
            if (btn == null)
                return;
            var listView=btn.FindSender<ListView>();
            if (listView == null)
                return;
            var 采购单select = listView.SelectedItem as 商品展示;
            // Nothing is deleted unless the list has a selected row, although the row removed is
            // the one matching the button's Guid.
            if (采购单select == null)
            {
                return;
            }

            var guid = (Guid)btn.Guid;
            var 采购list = (List<商品展示>)listView.ItemsSource;
            var item = 采购list?.FirstOrDefault(o => o.Guid == guid);
            if (item == null)
                return;
            item.MyRemove(采购list);
        }
    }

    public class 商品展示 : 采购清单BLL
    {

        public 商品展示(采购清单BLL 清单)
        {
            Guid = 清单.Guid;
            商品Guid = 清单.商品Guid;
            进价 = 清单.进价;
            创建时间 = 清单.创建时间;
            amount = 清单.amount;
            LoadWithoutBusyView();
            // A stored amount of 0 shows as quantity 1, and any other amount, such as 2.5, shows
            // unchanged.
            if (0 == 清单.amount)
            {
                数量 = 1;
            }
            else
            {
                数量 = 清单.amount;
            }
        }

        public 采购清单BLL MyUpdate()
        {
            var 采购清单Model = new 采购清单Model {  amount = amount };
            采购清单Model.UpdateBy("Guid", Guid.ToGuid());
            return this;
        }

        public 采购清单BLL MyRemove<T>(ICollection<T> 弹窗items)
        {
            var 采购清单Model = new 采购清单Model() { Guid = Guid.ToGuid() };
            采购清单Model.UpdateBy("Guid", Guid.ToGuid());
            // The cast succeeds only when T is 商品展示 or one of its base types.
            弹窗items.Remove((T)(object)this);
            return this;
        }
    }
}
