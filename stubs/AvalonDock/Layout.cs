// Stands in for Xceed AvalonDock's layout model (Xceed.Wpf.AvalonDock.Layout, not served here).
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Markup;

namespace Xceed.Wpf.AvalonDock.Layout
{
    /// <summary>
    /// This stub's root holds only the root panel, unlike AvalonDock's LayoutRoot, which also keeps
    /// floating windows, side anchors and hidden contents.
    /// </summary>
    [ContentProperty(nameof(RootPanel))]
    public class LayoutRoot
    {
        public LayoutPanel RootPanel { get; set; }
    }

    /// <summary>
    /// Children accepts any object here and the panel has no orientation, unlike AvalonDock, whose
    /// panel takes only layout panel elements and has an Orientation.
    /// </summary>
    [ContentProperty(nameof(Children))]
    public class LayoutPanel
    {
        public ObservableCollection<object> Children { get; } = new ObservableCollection<object>();
    }

    [ContentProperty(nameof(Children))]
    public class LayoutDocumentPaneGroup
    {
        public ObservableCollection<LayoutDocumentPane> Children { get; } = new ObservableCollection<LayoutDocumentPane>();
    }

    [ContentProperty(nameof(Children))]
    public class LayoutDocumentPane
    {
        public LayoutDocumentPane()
        {
            Children.CollectionChanged += (s, e) =>
            {
                foreach (LayoutContent added in e.NewItems ?? new LayoutContent[0])
                {
                    added.Parent = this;
                }

                // A document that leaves the pane is no longer selected or active.
                foreach (LayoutContent removed in e.OldItems ?? new LayoutContent[0])
                {
                    removed.IsActive = false;
                    removed.IsSelected = false;
                }
            };
        }

        public ObservableCollection<LayoutContent> Children { get; } = new ObservableCollection<LayoutContent>();

        public void InsertChildAt(int index, LayoutContent element)
        {
            Children.Insert(index, element);
        }
    }

    [ContentProperty(nameof(Content))]
    public abstract class LayoutContent : INotifyPropertyChanged
    {
        private bool _isActive;
        private bool _isSelected;
        private string _title;
        private object _content;

        /// <summary>
        /// Shown in the document's tab.
        /// </summary>
        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Title)));
            }
        }

        /// <summary>
        /// Shown while the document's tab is selected.
        /// </summary>
        public object Content
        {
            get => _content;
            set
            {
                _content = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Content)));
            }
        }

        public bool IsActive
        {
            get => _isActive;
            set
            {
                if (_isActive != value)
                {
                    _isActive = value;
                    IsActiveChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    IsSelectedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler IsActiveChanged;

        public event EventHandler IsSelectedChanged;

        public event EventHandler<CancelEventArgs> Closing;

        public event PropertyChangedEventHandler PropertyChanged;

        public LayoutDocumentPane Parent { get; internal set; }

        /// <summary>
        /// Removes the document from its pane without raising Closing.
        /// </summary>
        public void Close()
        {
            Parent?.Children.Remove(this);
        }

        /// <summary>
        /// What the tab's close button does: raises Closing; unless a handler cancels, removes
        /// the document from its pane.
        /// </summary>
        internal void CloseFromTab()
        {
            var args = new CancelEventArgs();
            Closing?.Invoke(this, args);
            if (!args.Cancel)
            {
                Close();
            }
        }
    }

    public class LayoutDocument : LayoutContent
    {
    }
}
