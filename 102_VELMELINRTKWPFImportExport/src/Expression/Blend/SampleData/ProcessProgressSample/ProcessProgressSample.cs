/*
 * Sample data object for design-time use: the constructor tries to fill this instance from a XAML
 * resource inside the component assembly, and exposes a Steps object alongside StepsItem, whose
 * two string labels notify bindings when their text changes.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace Expression.Blend.SampleData.ProcessProgressSample
{
	public class ProcessProgressSample : INotifyPropertyChanged
	{
		#region INotifyPropertyChanged Members
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion

		/// <summary>
		/// Created once and exposed only through a getter, so the Steps instance is never replaced
		/// after construction.
		/// </summary>
		private Steps _Steps = new Steps();
		
		public ProcessProgressSample()
		{
			// A failed load is swallowed so it does not propagate out of the constructor, and
			// Steps keeps whatever its own constructor produced.
			try
			{
				// Relative URI naming the component assembly and the XAML path; RelativeOrAbsolute
				// lets it parse without a scheme.
				Uri resourceLocater = new Uri("/VELMELIN.RTK.WPF.ImportExport;component/SampleData/ProcessProgressSample/ProcessProgressSample.xaml", System.UriKind.RelativeOrAbsolute);

				System.Windows.Application.LoadComponent(this, resourceLocater);
			}
			catch
			{
			}
		}

		public Steps Steps
		{
			get 
			{ 
				return _Steps;
			}
		}
	}

	public class StepsItem : INotifyPropertyChanged
	{
		#region INotifyPropertyChanged Members
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion

		private string _NameLabel = string.Empty;
		public string NameLabel
		{
			get { return _NameLabel; }
			set 
			{
				// The equality check skips the PropertyChanged event when the same text is
				// assigned again.
				if (_NameLabel != value)
				{
					_NameLabel = value; 
					OnPropertyChanged("NameLabel");
				}
			}
		}

		private string _ProgressLabel = string.Empty;
		public string ProgressLabel
		{
			get { return _ProgressLabel; }
			set 
			{
				if (_ProgressLabel != value)
				{
					_ProgressLabel = value; 
					OnPropertyChanged("ProgressLabel");
				}
			}
		}
	}
}
