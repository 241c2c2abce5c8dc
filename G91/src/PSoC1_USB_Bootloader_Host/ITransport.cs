/*
 * Declares a USB transport: connect by path, write and read packets, and disconnect, each
 * returning a bool.
 */
namespace PSoC1_USB_Bootloader_Host
{
    public interface ITransport
    {
        bool ConnectToUSBDevice(string Path);
        bool DisconnectFromUSBDevice();
        bool WriteData(ref byte[] dataPkt);
        bool ReadData(out byte[] statusPacket);
    }
}
