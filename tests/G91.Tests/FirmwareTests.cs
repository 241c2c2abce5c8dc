using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Common;
using CyUSB;
using PSoC1_USB_Bootloader_Host;
using Xunit;

namespace G91.Tests
{
    /// <summary>
    /// 固件升级：UpdateFW 与引导程序，对着处于引导程序模式的替身鼠标
    /// </summary>
    public class FirmwareTests : TestEnv
    {
        private readonly List<string> steps = new List<string>();
        private readonly List<string> packets = new List<string>();

        /// <summary>
        /// 在传输途中把第 2 块的一个数据位弄错
        /// </summary>
        private class Corrupting : ITransport
        {
            private readonly USBTransport usb = new USBTransport();
            public bool ConnectToUSBDevice(string Path) { return usb.ConnectToUSBDevice(Path); }
            public bool DisconnectFromUSBDevice() { return usb.DisconnectFromUSBDevice(); }
            public bool ReadData(out byte[] statusPacket) { return usb.ReadData(out statusPacket); }

            public bool WriteData(ref byte[] dataPkt)
            {
                if (dataPkt[1] == Bootloader.WRITE && dataPkt[3] == 2)
                    dataPkt[10] ^= 1;
                return usb.WriteData(ref dataPkt);
            }
        }

        private int Update(ITransport transport, string file, string path)
        {
            Bootloader bootloader = new Bootloader(transport);
            bootloader.OnStatusChange += (step, result) => steps.Add(step + " " + result[0]);
            bootloader.OnSendPacket += (type, data) => packets.Add(type + " " + data[1].ToString("X2") + " " + (type == Packets.IN ? data[2] : data[3]));
            return bootloader.UpdateFirmware(file, path);
        }

        private static string Shipped
        {
            get { return Path.Combine(Application.StartupPath, "DataFile", "UpdateFile", "G91.dld"); }
        }

        [Fact]
        public void StartInBootloaderModeUpdatesTheMouseAndFindsItAgain()
        {
            FirstRun();
            dialogs.Answer("G91 固件升级", DialogResult.OK, f => Find<Label>(f, "lblResult").Text.Length > 0);
            LoadMain("bootloader");
            Form update = dialogs.Answered.Single();
            Assert.Equal(new[] { "解析固件文件", "连接 USB 设备", "进入引导程序", "写入固件", "退出引导程序", "断开 USB 设备" },
                Find<ListBox>(update, "lstSteps").Items.Cast<string>().Select(s => s.Substring(0, s.IndexOf('：'))));
            Assert.Equal("固件升级成功", Find<Label>(update, "lblResult").Text);
            Assert.Equal(4, G91Mouse.Device.Flash.Count);
            HIDCommonClass hid = DeviceInfo._findHidBll._myHid;
            Assert.True(hid.endthreadMouse && !hid.isMouseUpdate);
        }

        [Fact]
        public void AFileThatDoesNotParseStopsAtTheFirstStep()
        {
            G91Mouse.Device = new G91Mouse("bootloader");
            string file = Path.Combine(AppData, "bad.dld");
            File.WriteAllLines(file, File.ReadAllLines(Shipped).Select(l => l.Substring(0, 68) + "00"));
            Assert.Equal(0, Update(new USBTransport(), file, G91Mouse.Device.Path));
            Assert.Equal(new[] { "PARSEDDLD False" }, steps);
            Assert.Empty(G91Mouse.Device.Received);
        }

        [Fact]
        public void NoDeviceAtThePathStopsAtTheSecondStep()
        {
            G91Mouse.Device = new G91Mouse("attached");
            Assert.Equal(1, Update(new USBTransport(), Shipped, new G91Mouse("bootloader").Path));
            Assert.Equal(new[] { "PARSEDDLD True", "CONNECTTOUSB False" }, steps);
        }

        [Fact]
        public void AnErrorStatusWhileProgrammingStopsThere()
        {
            G91Mouse.Device = new G91Mouse("bootloader");
            Assert.Equal(3, Update(new Corrupting(), Shipped, G91Mouse.Device.Path));
            Assert.Equal(new[] { "PARSEDDLD True", "CONNECTTOUSB True", "ENTERBOOTLOADER True", "PROGRAM False" }, steps);
            Assert.Equal(new[] { "OUT 38 0", "IN 38 0", "OUT 39 0", "IN 39 0", "OUT 39 1", "IN 39 0", "OUT 39 2", "IN 39 12" }, packets);
            Assert.Equal("bootloader", G91Mouse.Device.Mode);
        }
    }
}
