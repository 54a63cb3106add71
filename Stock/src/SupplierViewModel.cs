/*
 * Drives a paged, keyword-searched supplier list: each refresh fetches one page and appends it,
 * advancing the page number, or first clears the list when reloading. Initialization registers
 * message handlers, restores this type's saved column selection, then loads page one; closing the
 * page removes the handlers. A column message from the dialog saves the new selection and reloads,
 * as does the edit view's refresh message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
	public class SupplierViewModel : ListViewModelBase
	{
		public static string AllColumnNames { get; set; } = "";
		public static string SelectedColumnNames { get; set; } = "";

		/// <summary>
		/// True appends the next page; false clears the list and restarts at page one.
		/// </summary>
		public ICommand RefreshSupplier_Command => new Command<bool>(async (is_追加数据) =>
		{
			if (!is_追加数据)
			{
				Suppliers = new ObservableCollection<SupplierChoose>();
				页号 = 1;
			}
			// A first page shorter than the page length, e.g. 12 rows of 20, means there is
			// nothing more to fetch.
			if (页号 == 2 && Suppliers != null && Suppliers.Count < global_Set.Instance.页长) return;
			var res = Biz_所有业务.doc_供应商.querySupplier_仅用于供应商管理(关键字, 页号);
			if (!string.IsNullOrEmpty(res.ErrorMessage))
			{
				Toast(res.ErrorMessage);
				return;
			}
			// The page number only advances when rows arrived; a null or empty page marks the list
			// fully loaded.
			if (res.Result_Data != null && res.Result_Data.Count > 0)
			{
				ToolHepler.AddRange(Suppliers, res.Result_Data);
				页号++;
				IsLoadAll = false;
			}
			else IsLoadAll = true;
		});
		public ICommand OpenDialog_SetDgv_Command => new Command<object>(async (info) =>
		{
			// Re-reads the saved selection so the dialog opens with the current choice, or with
			// every column when nothing is saved.
			SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);
			await Service_界面跳转.ShowdgvDialog(
				TitleView
				, new SelectedColumn(AllColumnNames, SelectedColumnNames, GetType()));
		});
		public ICommand EditSupplier_Command => new Command<object> (async(info) =>
		{
			// Expects the tapped SupplierChoose; its ID tells the edit view which supplier to
			// load, while create passes null.
			await Service_界面跳转.ShowWindows(typeof(EditSupplierViewModel), ((SupplierChoose)info).供应商ID, false, "供应商编辑");
		});
		public ICommand CreateSupplier_Command => new Command<object> (async(info) =>
		{
			await Service_界面跳转.ShowWindows(typeof(EditSupplierViewModel), null, false, "供应商编辑");
		});
		int _页号;
		public int 页号
		{
			get => _页号;
			set
			{
				_页号 = value;
				OnPropertyChanged("页号");
			}
		}

		ObservableCollection<SupplierChoose> _suppliers;
		public ObservableCollection<SupplierChoose> Suppliers
		{
			get => _suppliers;
			set
			{
				_suppliers = value;
				OnPropertyChanged("Suppliers");
			}
		}

		string _关键字;
		public string 关键字
		{
			get => _关键字;
			set
			{
				_关键字 = value;
				OnPropertyChanged("关键字");
			}
		}

		string _电话;
		public string 电话
		{
			get => _电话;
			set
			{
				_电话 = value;
				OnPropertyChanged("电话");
			}
		}
		bool _IsLoadAll;
		public bool IsLoadAll
		{
			get => _IsLoadAll;
			set
			{
				_IsLoadAll = value;
				OnPropertyChanged("IsLoadAll");
			}
		}
		public SupplierViewModel()
		{
			MenubtnLists.Add(new Menubtn("jiahao.png", true, CreateSupplier_Command));
			MenubtnLists.Add(new Menubtn("liebiao.png", true, OpenDialog_SetDgv_Command));
		}

		public override void InitializeAsync(object navigationData)
		{
			do_注册消息();
			SupplierViewModel.AllColumnNames = "供应商分类,联系人,期初预付额,期初应付额,期初已付额,期初欠款额,期初优惠额,应付额,预付款,账号,税号,最近采购日期,默认供应商,已停用,默认付款方式,供应商备注,联系电话,联系电话2,地址";
			// On first open a default column subset is stored under this type's name, so the read
			// below returns it instead of all columns.
			if (!global_Set.Instance.NoFirstOpenSupplier)
			{
				Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(), "供应商分类,地址,联系电话,应付额");
			}
			SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);
			// The base class reads these during its initialization, and its values are copied back
			// afterward.
			BaseAllColumnNames = AllColumnNames;
			BaseSelectedColumnNames = SelectedColumnNames;
			base.InitializeAsync(navigationData);
			AllColumnNames = BaseAllColumnNames;
			SelectedColumnNames = BaseSelectedColumnNames;
			SetListViewRowHeight();
			global_Set.Instance.NoFirstOpenSupplier = true;
			IsShowMenu = true;
			IsShowCreate = true;
			Suppliers = new ObservableCollection<SupplierChoose>();
			// Set through the field so no change is raised; the append call below then loads page
			// one onto the empty list.
			_页号 = 1;
			RefreshSupplier_Command.Execute(true);
			MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
			{
				if (sender.parentWindowType != GetType()) return;
				SelectedColumnNames = arg;
				BaseAllColumnNames = AllColumnNames;
				BaseSelectedColumnNames = SelectedColumnNames;
				SetListViewRowHeight();
				Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(), arg);
				MessagingCenter.Send(this, "ScrollTop");
				RefreshSupplier_Command.Execute(false);
			});
		}
		public override void OnEvent_请求弹出菜单列表()
		{
			Service_对话框.ActionSheet(GetType(), "", new Acr.UserDialogs.ActionSheetOption("自定义列", () =>
			{
				OpenDialog_SetDgv_Command.Execute(SelectedColumnNames);
			}));
		}
		public override void OnEvent_执行新增命令()
		{
			base.OnEvent_执行新增命令();
			CreateSupplier_Command.Execute(null);
		}
		public override bool OnEvent_关闭页()
		{
			do_注销消息();
			return base.OnEvent_关闭页();
		}
		/// <summary>
		/// Removes both subscriptions made during initialization, so a closed page stops reacting
		/// to refresh and column messages.
		/// </summary>
		void do_注销消息()
		{
			MessagingCenter.Unsubscribe<EditSupplierViewModel>(this, "RefreshSupplierList");
			MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
		}
		void do_注册消息()
		{
			// When the edit view sends this message, the list is cleared and reloaded from page
			// one.
			MessagingCenter.Subscribe<EditSupplierViewModel>(this, "RefreshSupplierList", async (sender) =>
			{
				RefreshSupplier_Command.Execute(false);
			});
		}
	}
}
