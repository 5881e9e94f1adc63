/*
 * Models a two-level checkbox tree with tri-state selection: leaf items carry a bool selection and
 * a brush, a group sums up its leaves, and a top-level group sums up its groups. Each container
 * watches its Children collection. It hooks PropertyChanged on every item that enters and unhooks
 * items that leave. When a child's IsSelected changes, the container recounts: it sets itself to
 * false when no child is checked, true when all are, and null otherwise. Setting a container to
 * true or false pushes that value down to every child, and each child's change flows back up
 * through the same handlers, so changes travel both ways through all levels.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace SydeNex
{
    /// <summary>
    /// Leaf entry of the tree. Only ColorBrush and IsSelected raise change notifications, and the
    /// owning group relies on the IsSelected one to recount.
    /// </summary>
    public class DataTreeData : INotifyPropertyChanged
    {
        private Brush colorBrush;
        public string Name { get; set; }
        /// <summary>
        /// Drops the first two underscore-separated parts of Name and rejoins the rest with
        /// underscores, so "a_b_c_d" gives "c_d". A Name with fewer than three parts gives an empty
        /// string, and a null Name makes Split throw.
        /// </summary>
        public string DisplayName
        {
            get
            {
                string[] strs = Name.Split('_');
                string str = "";
                for (int i = 2; i < strs.Length; i++)
                {
                    if (i == 2)
                    {
                        str+=strs[i];
                    }
                    else
                    {
                        str+="_"+strs[i];
                    }
                }
                return str;
            }
        }
        public Brush ColorBrush
        {
            get
            {
                return colorBrush;
            }
            set
            {
                colorBrush=value;
                NotifyPropertyChanged("ColorBrush");
            }
        }
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached; with none, the call does
        /// nothing.
        /// </summary>
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged!=null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Assigning through the ColorBrush property goes through its notifying setter, but no
        /// handler can be attached to a new instance yet, so only the stored value matters.
        /// </summary>
        public DataTreeData(string Name, Brush ColorBrush)
        {
            this.Name=Name;
            this.ColorBrush=ColorBrush;
        }

        private bool isSelected=false;
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                // Sets and notifies even when the value is unchanged, so a parent group recounts
                // on every assignment.
                isSelected=value;
                NotifyPropertyChanged("IsSelected");

            }
        }
    }
    /// <summary>
    /// Middle level of the tree. Its IsSelected is derived from its leaves and is itself watched by
    /// DataTreeMAVGroup.
    /// </summary>
    public class DataTreeGroup : INotifyPropertyChanged
    {
        public string Name { get;set; }
        public ObservableCollection<DataTreeData> Children { get; set; }
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged!=null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private bool? isSelected = false;
        // The children whose changes are listened to. Clear raises a reset that carries no old
        // items, so these are unhooked then.
        private List<DataTreeData> hooked = new List<DataTreeData>();
        public DataTreeGroup(string Name)
        {
            this.Name=Name;
            isSelected=false;
            NotifyPropertyChanged("IsSelected");
            Children=new ObservableCollection<DataTreeData>();
            Children.CollectionChanged+=Children_CollectionChanged;
        }

        /// <summary>
        /// Old items are unhooked before the empty check because that check returns early;
        /// otherwise the item taken out by the last Remove would keep its handler. On Replace and
        /// Move, both OldItems and NewItems are set, so the item is unhooked and then hooked again,
        /// leaving one subscription each.
        /// </summary>
        private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            //监听CollectionChanged事件
            if (e.OldItems!=null)
            {
                //将旧项中的监听移除
                foreach (DataTreeData item in e.OldItems)
                {
                    item.PropertyChanged-=Item_PropertyChanged;
                    // Remove takes out one occurrence, matching the single subscription dropped
                    // above, so an instance added twice stays hooked once until it is removed
                    // again.
                    hooked.Remove(item);
                }
            }
            if (e.Action==NotifyCollectionChangedAction.Reset)
            {
                foreach (DataTreeData item in hooked)
                {
                    item.PropertyChanged-=Item_PropertyChanged;
                }
                hooked.Clear();
            }
            //计算选中状态
            if (this.Children.Count==0)
            {
                // Reached after Clear as well, since the reset leaves no children, so a cleared
                // group ends unchecked.
                isSelected=false;
                NotifyPropertyChanged("IsSelected");
                return;
            }
            if (e.NewItems!=null)
            {
                //监听新项中属性变化的事件
                foreach (DataTreeData item in e.NewItems)
                {
                    item.PropertyChanged+=Item_PropertyChanged;
                    hooked.Add(item);
                }
            }
            //统计选中
            int count = 0;
            // Example: with three children of which two are checked, count is 2, which is less
            // than 3, so the group becomes null (mixed); a count of 0 gives false and a count of 3
            // gives true.
            foreach (DataTreeData item in this.Children)
            {
                if (item.IsSelected)
                {
                    count++;
                }
            }
            if (count==0)
            {
                isSelected=false;
                NotifyPropertyChanged("IsSelected");
                return;
            }
            else if (count<this.Children.Count)
            {
                isSelected=null;
                NotifyPropertyChanged("IsSelected");
                return;
            }
            else
            {
                isSelected=true;
                NotifyPropertyChanged("IsSelected");
                return;
            }
        }

        /// <summary>
        /// Runs on every IsSelected assignment of a hooked child and repeats the recount from
        /// Children_CollectionChanged. Other property names, such as ColorBrush, are ignored.
        /// </summary>
        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //监听属性变化事件
            if (e.PropertyName=="IsSelected")
            {
                if (Children.Count==0)
                {
                    isSelected=false;
                    return;
                }
                //统计选中
                int count = 0;
                foreach (DataTreeData item in this.Children)
                {
                    if (item.IsSelected)
                    {
                        count++;
                    }
                }
                if (count==0)
                {
                    isSelected=false;
                    NotifyPropertyChanged("IsSelected");
                    return;
                }
                else if (count<this.Children.Count)
                {
                    isSelected=null;
                    NotifyPropertyChanged("IsSelected");
                    return;
                }
                else
                {
                    isSelected=true;
                    NotifyPropertyChanged("IsSelected");
                    return;
                }
            }
        }

        /// <summary>
        /// Setting true or false overwrites each child, and every child change fires
        /// Item_PropertyChanged, so the group raises IsSelected several times along the way. With
        /// three unchecked children, setting true gives null, null, then true from the recounts,
        /// and one more true at the end. Setting null stores and reports null but leaves the
        /// children untouched.
        /// </summary>
        public bool? IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                isSelected=value;
                if (isSelected==true||isSelected==false)
                {
                    foreach (DataTreeData item in this.Children)
                    {
                        // The check above rules out null, so Convert.ToBoolean always gets a plain
                        // true or false here.
                        item.IsSelected=Convert.ToBoolean(value);
                    }
                }
                NotifyPropertyChanged("IsSelected");
            }
        }
    }
    /// <summary>
    /// Top level of the tree, holding groups. It uses the same hook and recount scheme as
    /// DataTreeGroup, except that a mixed child group also keeps the result from being false.
    /// </summary>
    public class DataTreeMAVGroup : INotifyPropertyChanged
    {
        public string Name { get; set; }
        public ObservableCollection<DataTreeGroup> Children { get; set; }
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged!=null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private bool? isSelected = false;
        // The groups whose changes are listened to, unhooked on a reset as in DataTreeGroup.
        private List<DataTreeGroup> hooked = new List<DataTreeGroup>();
        public DataTreeMAVGroup(string Name)
        {
            this.Name=Name;
            isSelected=false;
            NotifyPropertyChanged("IsSelected");
            Children=new ObservableCollection<DataTreeGroup>();
            Children.CollectionChanged+=Children_CollectionChanged;
        }

        /// <summary>
        /// Follows the same order as DataTreeGroup: unhook old items, handle a reset, check for
        /// empty, then hook new items, for the same reasons.
        /// </summary>
        private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            //监听CollectionChanged事件
            if (e.OldItems!=null)
            {
                //将旧项中的监听移除
                foreach (DataTreeGroup item in e.OldItems)
                {
                    item.PropertyChanged-=Item_PropertyChanged;
                    hooked.Remove(item);
                }
            }
            if (e.Action==NotifyCollectionChangedAction.Reset)
            {
                foreach (DataTreeGroup item in hooked)
                {
                    item.PropertyChanged-=Item_PropertyChanged;
                }
                hooked.Clear();
            }
            //计算选中状态
            if (this.Children.Count==0)
            {
                isSelected=false;
                NotifyPropertyChanged("IsSelected");
                return;
            }
            if (e.NewItems!=null)
            {
                //监听新项中属性变化的事件
                foreach (DataTreeGroup item in e.NewItems)
                {
                    item.PropertyChanged+=Item_PropertyChanged;
                    hooked.Add(item);
                }
            }
            //统计选中
            int count = 0;
            int mixed = 0;
            foreach (DataTreeGroup item in this.Children)
            {
                // A mixed (null) group is not counted as checked here, but it keeps the top level
                // from showing unchecked. The same rule as the recount in Item_PropertyChanged
                // applies.
                if (item.IsSelected==true)
                {
                    count++;
                }
                else if (item.IsSelected==null)
                {
                    mixed++;
                }
            }
            // The result is unchecked only when every group is unchecked; any checked or mixed
            // group falls through to the next test.
            if (count==0&&mixed==0)
            {
                isSelected=false;
                NotifyPropertyChanged("IsSelected");
                return;
            }
            else if (count<this.Children.Count)
            {
                isSelected=null;
                NotifyPropertyChanged("IsSelected");
                return;
            }
            else
            {
                // Reached only when count equals Children.Count, meaning every group is fully
                // checked.
                isSelected=true;
                NotifyPropertyChanged("IsSelected");
                return;
            }
        }

        /// <summary>
        /// A leaf change inside a group reaches here through that group's own IsSelected
        /// notification, so clicking one leaf can update both levels.
        /// </summary>
        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //监听属性变化事件
            if (e.PropertyName=="IsSelected")
            {
                if (Children.Count==0)
                {
                    isSelected=false;
                    return;
                }
                //统计选中
                int count = 0;
                int mixed = 0;
                foreach (DataTreeGroup item in this.Children)
                {
                    // Only groups that are fully checked count as checked. A group in the mixed
                    // state makes the top level mixed, so two groups, one mixed and one
                    // unchecked, give null. Two checked and one mixed give null.
                    if (item.IsSelected==true)
                    {
                        count++;
                    }
                    else if (item.IsSelected==null)
                    {
                        mixed++;
                    }
                }
                if (count==0&&mixed==0)
                {
                    isSelected=false;
                    NotifyPropertyChanged("IsSelected");
                    return;
                }
                else if (count<this.Children.Count)
                {
                    isSelected=null;
                    NotifyPropertyChanged("IsSelected");
                    return;
                }
                else
                {
                    isSelected=true;
                    NotifyPropertyChanged("IsSelected");
                    return;
                }
            }
        }

        /// <summary>
        /// Setting true or false sets each group, which in turn sets each of its leaves. Every leaf
        /// change raises notifications on its group and then on this object, so one assignment
        /// produces a burst of recounts that ends at the assigned value. Setting null only stores
        /// and reports the value.
        /// </summary>
        public bool? IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                isSelected=value;
                if (isSelected==true||isSelected==false)
                {
                    foreach (DataTreeGroup item in this.Children)
                    {
                        item.IsSelected=Convert.ToBoolean(value);
                    }
                }
                NotifyPropertyChanged("IsSelected");
            }
        }
    }
}
