using HtpcSettings.Services;

namespace HtpcSettings.ViewModels;

/// <summary>Drives the Bluetooth page's bluetoothctl readout.</summary>
public class BluetoothViewModel : ViewModelBase
{
    /// <summary>
    /// Empty until Refresh is first called; nothing runs the commands at construction.
    /// </summary>
    private string _status = "";
    /// <summary>Output from the last <see cref="Refresh"/> run.</summary>
    public string Status { get => _status; set => SetField(ref _status, value); }

    /// <summary>Re-runs the bluetoothctl show + paired-devices shell-outs.</summary>
    public void Refresh() => Status = SystemCommandsService.BluetoothStatus();
}
