/*
 * Keeps each node's tri-state check in step with the rest of the tree. A change set through
 * IsChecked is pushed down to the children, then the parent recomputes its state from its children
 * and passes the result further up. The root's IsFiltered limits the downward push to visible
 * children, and every changed node raises PropertyChanged so the view follows.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using VELMELIN.RTK.WPF.ImportExport.Interfaces;

namespace VELMELIN.RTK.WPF.ImportExport.Models
{
    /// <summary>
    /// Node of the table selection tree. Checking a node checks its children; a parent is checked
    /// when all its children are, unchecked when none is, and null in between.
    /// </summary>
    public abstract class AbstractTableItem : IAbstractTableItem
    {
        /// <summary>
        /// Starts unchecked; null stands for a partly checked node.
        /// </summary>
        private bool? _isChecked = false;
        private bool _isExpanded;
        private Visibility _visibilityState = Visibility.Visible;

        public List<IAbstractTableItem> Children { get; set; } = new List<IAbstractTableItem>();

        public IAbstractTableItem Parent { get; set; }

        public abstract string Name { get; }

        public abstract string FilterString { get; }

        public bool? IsChecked
        {
            get => _isChecked;
            // A check set from outside updates both the children and the parent chain.
            set => SetIsChecked(value, true, true);
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                OnPropertyChanged(nameof(IsExpanded));
            }
        }

        public Visibility VisibilityState
        {
            get => _visibilityState;
            set
            {
                _visibilityState = value;
                OnPropertyChanged(nameof(VisibilityState));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Makes this node the parent of each child.
        /// </summary>
        protected void AddChildren(IEnumerable<AbstractTableItem> children)
        {
            // Only nodes added here get Parent set; items put straight into Children are not
            // linked, so checks on them never reach this node.
            foreach (AbstractTableItem child in children)
            {
                child.Parent = this;
                Children.Add(child);
            }
        }

        /// <summary>
        /// While the tree is filtered, a node's check reaches only its visible children.
        /// </summary>
        private void SetIsChecked(bool? value, bool updateChildren, bool updateParent)
        {
            // Stops the walk once a node's state is unchanged, so an upward recompute that yields
            // the same value ends there.
            if (value == _isChecked)
            {
                return;
            }

            _isChecked = value;

            // A null (partial) state is never pushed down, so recomputing a parent leaves its
            // children's checks alone.
            if (updateChildren && value.HasValue)
            {
                // The filter flag is read from the root, so a search affects checks at every
                // level.
                bool isFiltered = Root() is AllTablesItem { IsFiltered: true };
                foreach (AbstractTableItem child in Children.Cast<AbstractTableItem>().Where(child => !isFiltered || child.VisibilityState == Visibility.Visible))
                {
                    // Children skip the parent update because this node already holds the new
                    // value; this node's own parent is updated once, below.
                    child.SetIsChecked(value, true, false);
                }
            }

            if (updateParent && Parent is AbstractTableItem parent)
            {
                parent.UpdateCheckedStateFromChildren();
            }

            OnPropertyChanged(nameof(IsChecked));
        }

        private void UpdateCheckedStateFromChildren()
        {
            // Children true, true, false give two distinct values, so the state is null; all true
            // give true. A node with no children would also get null.
            bool? state = Children.Select(child => child.IsChecked).Distinct().Count() == 1 ? Children.First().IsChecked : null;
            // The children are not updated, and the change keeps going up through the parents.
            SetIsChecked(state, false, true);
        }

        /// <summary>
        /// Walks Parent links up to the node that has none.
        /// </summary>
        private IAbstractTableItem Root() => Parent is AbstractTableItem parent ? parent.Root() : this;

        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
