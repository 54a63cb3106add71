/*
 * Groups one parent GoodsTypeQuery with a list of child GoodsTypeQuery items, and gives each group
 * its own Guid string at construction. The constructor with arguments stores both references
 * exactly as passed, while the parameterless one leaves them null.
 */
using System;
using System.Collections.Generic;

namespace Business
{
    public class GoodsType上级 : Xamarin.Forms.BindableObject
    {
       

        private string _Guid;
        private GoodsTypeQuery _父级分类;
        private IList<GoodsTypeQuery> _子级分类;
        public string Guid
        {
            get => _Guid;
            private set
            {
                _Guid = value;
                OnPropertyChanged(nameof(Guid));
            }
        }
        public GoodsTypeQuery 父级分类
        {
            get => _父级分类;
            set
            {
                _父级分类 = value;
                OnPropertyChanged(nameof(父级分类));
            }
        }
        /// <summary>
        /// Replacing the whole list raises PropertyChanged. Adding or removing items through IList
        /// raises nothing, so a view sees item changes only if the list object itself reports them.
        /// </summary>
        public IList<GoodsTypeQuery> 子级分类
        {
            get => _子级分类;
            set
            {
                _子级分类 = value;
                OnPropertyChanged(nameof(子级分类));
            }
        }
        
        public GoodsType上级(GoodsTypeQuery 父级,IList<GoodsTypeQuery> 子级)
        {
            Guid = System.Guid.NewGuid().ToString();
            this.父级分类 = 父级;
            // The list reference is kept, not copied, so later changes the caller makes to that
            // list are visible through 子级分类.
            this.子级分类 = 子级;
        }

        public GoodsType上级() 
        { 
            Guid = System.Guid.NewGuid().ToString();
        }
    }
}
