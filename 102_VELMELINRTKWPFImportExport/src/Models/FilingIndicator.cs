using System.ComponentModel;
using System.Linq;
using System.Windows;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.FilingIndicatorRepository;

namespace VELMELIN.RTK.WPF.ImportExport.Models
{
    /// <summary>
    /// A report's filing indicator as a row the user edits: its reported and filed flags can be
    /// set, and a search shows or hides it. Two rows of the same XBRL filing indicator are equal.
    /// </summary>
    public class FilingIndicator : IFilingIndicator, INotifyPropertyChanged
    {
        private bool _isReported;
        private bool _isFiled;
        // Kept as a flag, so that the import's commit step, which runs off the screen, can build
        // rows without loading WPF.
        private bool _isHidden;

        public FilingIndicator(IFilingIndicator filingIndicator)
        {
            XBRLFilingIndicator = filingIndicator.XBRLFilingIndicator;
            Table = filingIndicator.Table;
            _isReported = filingIndicator.IsReported;
            _isFiled = filingIndicator.IsFiled;
        }

        public string XBRLFilingIndicator { get; }

        public ITable Table { get; }

        public bool IsReported
        {
            get => _isReported;
            set
            {
                // A table newly ticked is filed; an unticked one is removed whatever its flag.
                if (value && !_isReported)
                    _isFiled = true;
                _isReported = value;
                OnPropertyChanged(nameof(IsReported));
            }
        }

        public bool IsFiled
        {
            get => _isFiled;
            set
            {
                _isFiled = value;
                OnPropertyChanged(nameof(IsFiled));
            }
        }

        public Visibility IsVisible
        {
            get => _isHidden ? Visibility.Hidden : Visibility.Visible;
            set
            {
                _isHidden = value != Visibility.Visible;
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        /// <summary>
        /// The indicator and its table's label, in lower case.
        /// </summary>
        public string FilterString => $"{XBRLFilingIndicator} {Table?.Label.Values.FirstOrDefault()}".ToLower();

        public event PropertyChangedEventHandler PropertyChanged;

        public override bool Equals(object obj) => obj is FilingIndicator other && other.XBRLFilingIndicator == XBRLFilingIndicator;

        public override int GetHashCode() => XBRLFilingIndicator?.GetHashCode() ?? 0;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
