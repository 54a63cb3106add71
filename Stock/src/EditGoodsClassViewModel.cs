/*
 * A view model for a dialog that adds, edits or shows one goods category and its parent category.
 * InitializeAsync fills the parent picker from the business layer, then reads the navigation
 * argument to choose add, edit, view-only or preselected-parent mode. The save and delete commands
 * call the same business object and show its error as a toast if one comes back. On success they
 * broadcast "RefreshGoodsType" through MessagingCenter and close the dialog.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Input;

using Business;
using Frame;
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace Stock
{
    public class EditGoodsClassViewModel : ViewModelBase
    {
        /// <summary>
        /// Builds a Save_GoodsType from the bound fields, so the current 分类ID, 名称 and selected
        /// parent are what get saved. A new Command is created on each property read.
        /// </summary>
        public ICommand SaveGoodsClass_Command
        {
          get
          {
            return new Command(async (obj) =>
            {
              Save_GoodsType goodsType = new Save_GoodsType();

              // When a parent is selected, its 分类ID is sent as 上级ID, including when the selection
              // is the "无" placeholder entry.
              if (上级分类_Now != null)
              {
                goodsType.上级ID = 上级分类_Now.分类ID;
              }
              goodsType.分类ID = 分类ID;
              goodsType.名称 = 名称;

              BizResult<bool> result = Biz_所有业务.doc_商品.Save_商品分类(goodsType);

              // A non-empty ErrorMessage counts as failure, and the dialog stays open with its
              // values intact.
              if (!string.IsNullOrEmpty(result.ErrorMessage))
              {
                Toast(result.ErrorMessage);

                return;
              }

              Toast("保存成功！");

              // The message goes out before the dialog closes, so subscribers can reload their
              // category lists.
              MessagingCenter.Send<EditGoodsClassViewModel>(this, "RefreshGoodsType");

              await Service_界面跳转.CloseDialog();
            });
          }
        }

        /// <summary>
        /// Deletes by the current 分类ID after the user confirms. Cancelling stops before any
        /// business call.
        /// </summary>
        public ICommand DeleteGoodsClass_Command
        {
          get
          {
            return new Command(async (obj) =>
            {
              if (!await ShowConfirmAsync("确定删除吗?", "提示", "确定", "取消"))
              {
                return;
              }

              var result = Biz_所有业务.doc_商品.Delete_商品分类(分类ID);

              if (!string.IsNullOrEmpty(result.ErrorMessage))
              {
                Toast(result.ErrorMessage);

                return;
              }

              Toast("删除成功！");

              MessagingCenter.Send<EditGoodsClassViewModel>(this, "RefreshGoodsType");

              await Service_界面跳转.CloseDialog();
            });
          }
        }

        /// <summary>
        /// Options for the parent picker: the "无" placeholder first, then the top-level categories.
        /// </summary>
        private ObservableCollection<GoodsTypeQuery> _上级分类s;
        public ObservableCollection<GoodsTypeQuery> 上级分类s
        {
            get { return _上级分类s; }
            set
            {
                _上级分类s = value;
                OnPropertyChanged("上级分类s");
            }
        }

        private GoodsTypeQuery _上级分类_Now;
        public GoodsTypeQuery 上级分类_Now
        {
            get { return _上级分类_Now; }
            set
            {
                _上级分类_Now = value;
                OnPropertyChanged("上级分类_Now");
            }
        }

        private int _分类ID;

        /// <summary>
        /// 分类ID
        /// </summary>
        public int 分类ID
        {
            get { return _分类ID; }
            set
            {
                _分类ID = value;
                OnPropertyChanged("分类ID");
            }
        }

        private string _名称;

        /// <summary>
        ///  名称
        /// </summary>
        public string 名称
        {
            get { return _名称; }
            set
            {
                _名称 = value;
                OnPropertyChanged("名称");
            }
        }

        /// <summary>
        /// Shows this placeholder text until an existing category is loaded in edit mode.
        /// </summary>
        private string _分类编号 = "(自动生成)";
        /// <summary>
        /// 分类编号
        /// </summary>
        public string 分类编号
        {
            get => _分类编号;
            set
            {
                _分类编号 = value;
                OnPropertyChanged("分类编号");
            }
        }

        private bool _IsShowDelete;
        /// <summary>
        /// 档案记录详情中 是否显示删除按钮 true 显示 false 不显示
        /// </summary>
        public bool IsShowDelete
        {
            get { return _IsShowDelete; }
            set
            {
                _IsShowDelete = value;
                OnPropertyChanged("IsShowDelete");
            }
        }


        private bool _IsEditable;
        /// <summary>
        /// 是否可操作 控制名称的可编辑状态 查看是不可编辑的 
        /// </summary>
        public bool IsEditable
        {
            get { return _IsEditable; }
            set
            {
                _IsEditable = value;
                OnPropertyChanged("IsEditable");
            }
        }

        /// <summary>
        /// 标题 页面 默认为 新增状态 修改时为 修改
        /// </summary>
        private string _title = "新增";
        public string title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged("title");
            }
        }

        public EditGoodsClassViewModel()
        {
           
        }

        /// <summary>
        /// Order matters: the parent list must be filled before navigationData is read, because
        /// every mode selects its parent by searching this list.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            IsEditable = true;//默认可编辑
            上级分类s = new ObservableCollection<GoodsTypeQuery>();
            GoodsTypeQuery goodsTypeQuery = new GoodsTypeQuery();
            goodsTypeQuery.名称 = "无";
            上级分类s.Add(goodsTypeQuery);

            // An empty string is passed as the query argument.
            BizResult<IList<GoodsTypeQuery>> result = Biz_所有业务.doc_商品.Query_商品分类("");

            // On a query error, navigationData is never read, so the form stays in add mode with
            // only the placeholder to choose from.
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);

                return;
            }

            if (result.Result_Data != null && result.Result_Data.Count > 0)
            {
                foreach (GoodsTypeQuery goodsType in result.Result_Data)
                {
                    // Only categories with 上级ID 0 are offered as parents.
                    if (goodsType.上级ID == 0)
                    {
                        上级分类s.Add(goodsType);
                    }
                }
            }

            if (上级分类s != null && 上级分类s.Count > 0)
            {
                // Defaults the selection to the "无" placeholder at index 0.
                上级分类_Now = 上级分类s[0];
            }

            // No argument means adding a new category with the defaults.
            if (navigationData == null)
            {
                return;
            }

            GoodsTypeQuery edit = new GoodsTypeQuery();

            if (navigationData.GetType() == typeof(GoodsTypeQuery))
            {
                edit = (GoodsTypeQuery)navigationData;
            }
            else if (navigationData.GetType() == typeof(GoodsType上级))
            {
                GoodsType上级 goodsType上级 = (GoodsType上级)navigationData;
                edit = goodsType上级.父级分类;
                IsEditable = false;
            }
            else if (navigationData.GetType() == typeof(int))
            {
                for (int i = 0; i < 上级分类s.Count; i++)
                {
                    if (上级分类s[i].分类ID == (int)navigationData)
                    {
                        上级分类_Now = 上级分类s[i];
                    }
                }

                return;
            }

            // Reaching here means an existing category was passed, so the form switches to edit
            // mode.
            IsShowDelete = true;
            title = "修改";
            名称 = edit.名称;
           
            分类编号 = edit.分类编号;
            分类ID = edit.分类ID;
            // For example, with 上级ID 5 the picker selects the entry whose 分类ID is 5. If no
            // top-level entry has that ID, the placeholder chosen earlier stays selected.
            if (edit.上级ID != 0)
            {
                for (int i = 0; i < 上级分类s.Count; i++)
                {
                    if (上级分类s[i].分类ID == edit.上级ID)
                    {
                        上级分类_Now = 上级分类s[i];
                    }
                }
            }
            else
            {
                上级分类_Now = 上级分类s[0];
            }

        }
    }
}
