/*
 * Holds one CyHidDevice, looked up by path in a fresh HID device list on each connect.
 * Disconnecting just drops the reference, reads wait at most 1000 ms, and both writes and reads
 * return false while no device is held.
 */
using CyUSB;

namespace PSoC1_USB_Bootloader_Host
{
    /// <summary>
    /// 经 CyUSB 与处于引导程序模式的设备收发 65 字节报告
    /// </summary>
    public class USBTransport : ITransport
    {
        private CyHidDevice device;

        public bool ConnectToUSBDevice(string Path)
        {
            device = new USBDeviceList(CyConst.DEVICES_HID)[Path];
            return device != null;
        }

        public bool DisconnectFromUSBDevice()
        {
            bool connected = device != null;
            device = null;
            return connected;
        }

        public bool WriteData(ref byte[] dataPkt)
        {
            return device != null && device.WriteOutput(dataPkt);
        }

        public bool ReadData(out byte[] statusPacket)
        {
            statusPacket = new byte[65];
            return device != null && device.ReadInput(statusPacket, 1000);
        }
    }
}
