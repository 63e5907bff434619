/*
 * Base for view models that push or pop other view models; both calls go straight to the changer
 * given at construction and do nothing while it is null.
 */
using TelleBex.Helpers;
using TelleBex.Interfaces;
using TelleBex.Models;

namespace TelleBex.ViewModels;
internal class BaseViewModel : ChangeNotifier, IChangeViewModel
{
	public BaseViewModel(IChangeViewModel viewModelChanger)
	{
		this.ViewModelChanger = viewModelChanger;
	}
	private IChangeViewModel _viewModelChanger;
	public IChangeViewModel ViewModelChanger
	{
		get { return _viewModelChanger; }
		set { _viewModelChanger = value; }
	}

	public void PopViewModel()
	{
		this._viewModelChanger?.PopViewModel();
	}

	public void PushViewModel(BaseViewModel model)
	{
		this._viewModelChanger?.PushViewModel(model);
	}
}
