/*
 * Holds a bindable status text that changes only when Refresh fetches it from
 * SystemCommandsService.NetworkStatus.
 */
using HtpcSettings.Services;

namespace HtpcSettings.ViewModels;

public class NetworkViewModel : ViewModelBase
{
    private string _status = "";

    public string Status
    {
        get => _status;
        set => SetField(ref _status, value);
    }

    public void Refresh()
    {
        Status = SystemCommandsService.NetworkStatus();
    }
}
