// 替身（stand-in）：Cypress 的 CyUSB 库无法取得，这里只有 HIDCommonClass 和引导程序传输层
// 调用的成员。总线上唯一的设备是 G91Mouse.cs 里的 G91 鼠标替身。
using System.Collections.Generic;

namespace CyUSB
{
    public static class CyConst
    {
        public const byte DEVICES_HID = 0x08;
    }

    /// <summary>
    /// 某类设备在总线上的当前列表
    /// </summary>
    public class USBDeviceList
    {
        private readonly List<CyHidDevice> devices = new List<CyHidDevice>();

        public USBDeviceList(byte deviceMask)
        {
            if ((deviceMask & CyConst.DEVICES_HID) != 0 && G91Mouse.Device.IsAttached)
            {
                devices.Add(new CyHidDevice(G91Mouse.Device));
            }
        }

        public int Count
        {
            get { return devices.Count; }
        }

        public CyHidDevice this[int index]
        {
            get { return devices[index]; }
        }

        /// <summary>
        /// 按设备路径查找，找不到时为 null
        /// </summary>
        public CyHidDevice this[string path]
        {
            get { return devices.Find(d => d.Path == path); }
        }
    }

    /// <summary>
    /// 一个 HID 设备：65 字节的报告（第 0 字节为报告 ID）写出、读入
    /// </summary>
    public class CyHidDevice
    {
        private readonly G91Mouse mouse;
        public readonly int VendorID;
        public readonly int ProductID;
        public readonly string Path;

        internal CyHidDevice(G91Mouse mouse)
        {
            this.mouse = mouse;
            VendorID = G91Mouse.VendorID;
            ProductID = mouse.ProductID;
            Path = mouse.Path;
        }

        /// <summary>
        /// 设备仍以枚举时的身份接在总线上
        /// </summary>
        public bool IsConnected
        {
            get { return mouse.IsAttached && mouse.ProductID == ProductID; }
        }

        public bool WriteOutput(byte[] report)
        {
            if (!IsConnected)
                return false;
            mouse.Receive((byte[])report.Clone());
            return true;
        }

        /// <summary>
        /// 等待下一份输入报告，超时返回 false（设备退出引导程序前的最后答复仍可读到）
        /// </summary>
        public bool ReadInput(byte[] report, int timeout)
        {
            return mouse.TryRead(report, timeout);
        }
    }
}
