using System.Collections.Generic;
using System.Security;
using TelleBex.Helpers;
using TelleBex.Interfaces;

namespace TelleBex.ViewModels;

/// <summary>
/// The main window's state: the stack of screens, the top one shown, and the console's password
/// input, which commands run as admin hand on.
/// </summary>
internal class MainWindowViewModel : ChangeNotifier, IChangeViewModel
{
	private readonly Stack<BaseViewModel> _viewModels = new();

	public MainWindowViewModel()
	{
		CommandRunner.GetSecureInput = () => SecureInputForConsole;
		PushViewModel(new HomeViewModel(this));
	}

	public BaseViewModel CurrentViewModel => _viewModels.Count > 0 ? _viewModels.Peek() : null;

	public SecureString SecureInputForConsole { get; set; }

	public void PushViewModel(BaseViewModel model)
	{
		_viewModels.Push(model);
		NotifyPropertyChanged(nameof(CurrentViewModel));
	}

	/// <summary>
	/// The first screen stays.
	/// </summary>
	public void PopViewModel()
	{
		if (_viewModels.Count > 1)
		{
			_viewModels.Pop();
			NotifyPropertyChanged(nameof(CurrentViewModel));
		}
	}
}
