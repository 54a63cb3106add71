/*
 * Lets the current operator change their password. InitializeAsync takes the operator from the
 * business-layer singleton. The three bound string properties hold the old, new and confirmed
 * passwords. The command checks them, asks the business layer to change the password for that
 * operator's ID, and closes the window when it succeeds.
 */
using System;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
	/// <summary>
	/// 修改密码
	/// </summary>
	public class ChangePassViewModel : ViewModelBase
	{
		#region 属性

		Operator _oper操作员;
		public Operator oper操作员
		{
			get { return _oper操作员; }
			set
			{
				_oper操作员 = value;
				OnPropertyChanged("oper操作员");
			}
		}

		string _str原密码;
		public string str原密码
		{
			get { return _str原密码; }
			set
			{
				_str原密码 = value;
				OnPropertyChanged("str原密码");
			}
		}
		string _str新密码;
		public string str新密码
		{
			get { return _str新密码; }
			set
			{
				_str新密码 = value;
				OnPropertyChanged("str新密码");
			}
		}
		string _str确认新密码;
		public string str确认新密码
		{
			get { return _str确认新密码; }
			set
			{
				_str确认新密码 = value;
				OnPropertyChanged("str确认新密码");
			}
		}

		#endregion

		/// <summary>
		/// A new Command is built on every get. Inputs left null are set to "" first, so the Equals
		/// checks below can run on them.
		/// </summary>
		public ICommand ChangePassWord_Command
		{
			get
			{
				return new Command<object>(async (obj) =>
				{
					if (str原密码 == null)
					{
						str原密码 = "";
					}
					if (str新密码 == null)
					{
						str新密码 = "";
					}
					if (str确认新密码 == null)
					{
						str确认新密码 = "";
					}
					// Mismatch is checked before reuse of the old password; either failure shows a
					// toast and stops.
					if (!str新密码.Equals(str确认新密码))
					{
						Toast("请确认两次输入密码一致");
						return;
					}

					if (str原密码.Equals(str新密码))
					{
						Toast("新密码不能与老密码相同");
						return;
					}
					BizResult<bool> bizResult = Biz_所有业务.sys_操作员.Change_OperatorPass(oper操作员.操作员ID, str原密码,str新密码);
					// Any non-empty ErrorMessage counts as failure; the bool result is not read.
					if (!string.IsNullOrEmpty(bizResult.ErrorMessage))
					{
						Toast(bizResult.ErrorMessage);
						return;
					}
					Toast("修改成功!");
					await Service_界面跳转.CloseWindows();
				});
			}
		}


		public override void InitializeAsync(object navigationData)
		{
			// With no current operator only a toast is shown, and oper操作员 stays null.
			oper操作员 = Business.Biz_操作员和权限.Instance.nowOperator;
			if (oper操作员 == null)
			{
				Toast("当前操作员为空!");
				return;
			}
		}
	}
}
