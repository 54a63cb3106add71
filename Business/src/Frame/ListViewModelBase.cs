/*
 * Base view model for list views. It holds a comma-separated string of selected column names, sets
 * the row height from how many names are selected, and strips cost and profit columns for
 * operators without right 304. InitializeAsync edits the column strings and SetListViewRowHeight
 * reads BaseSelectedColumnNames, so a height computed after initialization counts only the columns
 * left.
 */
using System;
using System.Collections.Generic;
using Business;

namespace Frame
{
	public class ListViewModelBase : ViewModelBase
	{
		double _rowHeight = 0;
		public double rowHeight
		{
			get { return _rowHeight; }
			set { _rowHeight = value; OnPropertyChanged(nameof(rowHeight)); }
		}

		double _columnHeight = 28;
		public double columnHeight
		{
			get { return _columnHeight; }
			set { _columnHeight = value; OnPropertyChanged(nameof(columnHeight)); }
		}

		public override void SetListViewRowHeight()
		{
			var list = new List<string>();
			foreach (var item in BaseSelectedColumnNames.Split(new char[] { ',' }))
			{
				// Whitespace-only pieces, including the empty ones left behind by the removals in
				// InitializeAsync, are not counted.
				if (item.Trim() != "")
				{
					list.Add(item);
				}
			}
			// Two names per line: lines = ceil(count / 2), times columnHeight, plus 40. Example: 5
			// names with columnHeight 28 give ceil(2.5) = 3, so 3 * 28 + 40 = 124.
			this.rowHeight = Math.Ceiling(Convert.ToDouble(list.Count / 2.0)) * columnHeight + 40;
		}

		/// <summary>
		///  all和selected 字符串设置
		/// </summary>
		public string BaseAllColumnNames { get; set; } = "";//所有列名字字符串
		public string BaseSelectedColumnNames { get; set; } = "";//已选择的名字符串

		public override void InitializeAsync(object navigationData)
		{
			// Replace removes the text wherever it appears but leaves the commas, so empty entries
			// remain in both strings.
			if (Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权() == false)
			{
				BaseAllColumnNames = BaseAllColumnNames.Replace("成本", "");
				BaseSelectedColumnNames = BaseSelectedColumnNames.Replace("成本", "");

				// Longer names go before the shorter names they contain: removing 利润 first would
				// leave 优惠后 and 额 behind.
				BaseAllColumnNames = BaseAllColumnNames.Replace("优惠后利润", "");
				BaseSelectedColumnNames = BaseSelectedColumnNames.Replace("优惠后利润", "");

				BaseAllColumnNames = BaseAllColumnNames.Replace("利润额", "");
				BaseSelectedColumnNames = BaseSelectedColumnNames.Replace("利润额", "");

				BaseAllColumnNames = BaseAllColumnNames.Replace("进价", "");
				BaseSelectedColumnNames = BaseSelectedColumnNames.Replace("进价", "");

				BaseAllColumnNames = BaseAllColumnNames.Replace("利润", "");
				BaseSelectedColumnNames = BaseSelectedColumnNames.Replace("利润", "");


				BaseAllColumnNames = BaseAllColumnNames.Replace("金额", "");
				BaseSelectedColumnNames = BaseSelectedColumnNames.Replace("金额", "");

				BaseAllColumnNames = BaseAllColumnNames.Replace("付款额", "");
				BaseSelectedColumnNames = BaseSelectedColumnNames.Replace("付款额", "");
			}
		}
	}
}
