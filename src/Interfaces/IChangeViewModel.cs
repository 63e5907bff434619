/*
 * Contract to push a view model and to pop one back off.
 */
namespace TelleBex.Interfaces;

internal interface IChangeViewModel
{
    public void PushViewModel(ViewModels.BaseViewModel model);
    public void PopViewModel();
}
