/*
 * Base type that lets any command be told to raise CanExecuteChanged.
 */
namespace VELMELIN.RTP.WPF.Commands
{
	public abstract class Command
	{
		public abstract void RaiseCanExecuteChanged();
	}
}
