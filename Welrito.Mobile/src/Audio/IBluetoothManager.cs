/*
 * Declares one check for whether a Bluetooth device is connected.
 */
namespace Welrito.Mobile.Audio;

public interface IBluetoothManager
{
    bool IsBluetoothDeviceConnected();
}
