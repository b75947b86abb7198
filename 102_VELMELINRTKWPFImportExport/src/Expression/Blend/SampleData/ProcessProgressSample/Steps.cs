/*
 * Observable collection of StepsItem entries that notifies bound views when items change.
 */
namespace Expression.Blend.SampleData.ProcessProgressSample
{
    using System.Windows;
    using System.Collections.ObjectModel;

    public class Steps : ObservableCollection<StepsItem>
    {
        public Steps() {
        }
    }
}
