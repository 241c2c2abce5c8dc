using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CyUSB;

namespace Common
{
    public delegate void HidEventHandler();

    /// <summary>
    /// HID 通讯层：查找 G91 鼠标，发送 65 字节报告（第 0 字节为报告 ID 0，第 1 字节为命令），
    /// 在读线程 myMouseThread 上接收答复并触发事件
    /// </summary>
    public class HIDCommonClass
    {
        public const int VendorID = 0x04B4;
        public const int MouseProductID = 0x0091;
        public const int MouseUpdateProductID = 0xB091;
        /// <summary>
        /// 0x400 is WM_USER, so the main window must handle WM_USER+101.
        /// </summary>
        public const int MSG_DEVICEINFO = 0x400 + 101;

        /// <summary>接收设备状态消息的主窗体</summary>
        public IntPtr frmMainHandle;
        /// <summary>鼠标存在（普通或升级模式）</summary>
        public bool endthreadMouse;
        /// <summary>鼠标处于固件升级（引导程序）模式</summary>
        public bool isMouseUpdate;
        /// <summary>找到的鼠标的设备路径</summary>
        public string MouseDevicePath;
        /// <summary>键盘读线程；G91 没有键盘接口，不会启动</summary>
        public Thread myThread;
        /// <summary>鼠标读线程</summary>
        public Thread myMouseThread;
        /// <summary>写宏时设备给出的宏起始地址</summary>
        public int DataAccessMouse;
        /// <summary>写宏时设备给出的下一个地址</summary>
        public int LastAccessMouse;
        /// <summary>当前宏已写完，等待下一个宏的写入许可</summary>
        public bool End;

        /// <summary>写宏许可或写宏答复到达</summary>
        public event HidEventHandler down_event;
        /// <summary>一个宏的数据已读完，见 MacroNameList.myMouseMacroData</summary>
        public event HidEventHandler MouseReadMacro_event;

        private CyHidDevice myMouse;
        private readonly List<byte> macroData = new List<byte>();

        /// <summary>
        /// 查找鼠标，有则启动读线程，并把状态（wparam 2，lparam 1 存在 / 0 不存在）告诉主窗体
        /// </summary>
        public void ExitfindMyDeviceMouse()
        {
            USBDeviceList list = new USBDeviceList(CyConst.DEVICES_HID);
            CyHidDevice found = null;
            // There is no break, so with several matching devices the last one listed wins.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].VendorID == VendorID && (list[i].ProductID == MouseProductID || list[i].ProductID == MouseUpdateProductID))
                    found = list[i];
            }
            myMouse = found;
            endthreadMouse = found != null;
            isMouseUpdate = endthreadMouse && found.ProductID == MouseUpdateProductID;
            MouseDevicePath = endthreadMouse ? found.Path : null;
            // In update mode no reader starts, but presence is still posted as 1. A live reader is
            // kept, and it picks up a new myMouse on its next pass.
            if (endthreadMouse && !isMouseUpdate && (myMouseThread == null || !myMouseThread.IsAlive))
            {
                myMouseThread = new Thread(ReadMouse);
                myMouseThread.IsBackground = true;
                myMouseThread.Start();
            }
            // Posted rather than sent, so the caller never waits on the main window.
            CommonClass.PostMessage(frmMainHandle, MSG_DEVICEINFO, 2, endthreadMouse ? 1 : 0);
        }

        /// <summary>
        /// WM_DEVICECHANGE：设备插拔后重新查找
        /// </summary>
        public void OnDeviceChange(Message m)
        {
            ExitfindMyDeviceMouse();
        }

        /// <summary>
        /// 发送一份 65 字节报告；type 1 为鼠标，0 为键盘（G91 没有，返回 false）。
        /// isFeature 不起作用：G91 的命令都以输出报告发送。
        /// </summary>
        public bool SendToDevice64(byte[] buf, bool isFeature, int type)
        {
            // The field is read once so that a replug between the check and the write cannot null
            // it.
            CyHidDevice device = myMouse;
            if (type != 1 || device == null)
                return false;
            return device.WriteOutput(buf);
        }

        /// <summary>
        /// 读线程：读当前找到的鼠标，鼠标拔出时结束
        /// </summary>
        private void ReadMouse()
        {
            // One report ID byte plus 64 data bytes.
            byte[] buf = new byte[65];
            CyHidDevice mouse;
            // The 100 ms read timeout keeps the loop checking for unplug and device swaps.
            while ((mouse = myMouse) != null && mouse.IsConnected)
            {
                if (mouse.ReadInput(buf, 100))
                    OnMouseReport(buf);
            }
            endthreadMouse = false;
        }

        private void OnMouseReport(byte[] buf)
        {
            // Byte 0 is the report ID, so the command is byte 1; unknown commands are ignored.
            switch (buf[1])
            {
                case 0x07:
                    if (buf[2] == 0x02)
                        OnMacroList(buf);
                    else if (buf[2] == 0x01)
                        OnMacroData(buf);
                    break;
                case 0x01:
                    // 01 01 id 地址(高,低)：宏的写入许可
                    DataAccessMouse = (buf[4] << 8) | buf[5];
                    End = false;
                    // Events fire on the reader thread, so handlers that touch controls must
                    // marshal to the UI thread.
                    if (down_event != null) down_event();
                    break;
                case 0x02:
                    // 02 id 下一个地址(高,低)
                    LastAccessMouse = (buf[3] << 8) | buf[4];
                    if (down_event != null) down_event();
                    break;
            }
        }

        /// <summary>
        /// 07 02 总数 序号 id 类型 大小(高,低) 名称30字节：序号 0 的报告开始一份新的列表
        /// </summary>
        private void OnMacroList(byte[] buf)
        {
            // buf[4] is the sequence number and buf[3] the total. A report with total 0 at
            // sequence 0 clears the list and adds nothing.
            if (buf[4] == 0)
                MacroNameList.myMouseMacroName.Clear();
            if (buf[3] == 0)
                return;
            MacroNameList macro = new MacroNameList();
            macro.MacroID = buf[5];
            macro.PowerType = buf[6];
            // Size is big-endian: 0x01, 0x00 give 256.
            macro.Size = (buf[7] << 8) | buf[8];
            // 名称为 15 个大端 UTF-16 字符，全零的字符不计
            macro.Name = Encoding.BigEndianUnicode.GetString(buf, 9, 30).Replace("\0", "");
            MacroNameList.myMouseMacroName.Add(macro);
        }

        /// <summary>
        /// 07 01 id 总长(高,低) 偏移(高,低) 块长 数据：收齐后去掉 30 字节名称，存入 myMouseMacroData
        /// </summary>
        private void OnMacroData(byte[] buf)
        {
            // The total includes the 30-byte name that is skipped below.
            int total = (buf[4] << 8) | buf[5];
            int offset = (buf[6] << 8) | buf[7];
            // Offset 0 starts a new macro and drops any partial data.
            if (offset == 0)
                macroData.Clear();
            // Data runs from byte 9 to byte 64 of the report, so a chunk holds at most 56 bytes.
            for (int i = 0; i < buf[8]; i++)
                macroData.Add(buf[9 + i]);
            // The macro is complete once offset plus chunk reaches the total: with total 100,
            // chunks of 56 at offset 0 and 44 at offset 56.
            if (offset + buf[8] < total)
                return;
            // Data is appended, not replaced, so whoever reads myMouseMacroData must clear it
            // between macros.
            for (int i = 30; i < macroData.Count; i++)
                MacroNameList.myMouseMacroData.Add(macroData[i].ToString());
            if (MouseReadMacro_event != null) MouseReadMacro_event();
        }
    }
}
