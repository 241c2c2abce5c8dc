using System.Collections;

namespace Common
{
    public enum OpenType
    {
        常规
    }

    /// <summary>
    /// 一个按键的键盘命令：ID 为 0xfe 时是普通键，0xfd 时是修饰键组合，1..127 时是按键表序号加 1
    /// </summary>
    public class KeyBoardCmd
    {
        public byte ID;
        public byte NormalKey;
        public byte SpecialKey;
    }

    /// <summary>
    /// 键盘协议：有线（USB）与无线（RF）两侧的按键命令
    /// </summary>
    public class CommonEntity
    {
        public KeyBoardCmd _myUsbKeyBoardCmd = new KeyBoardCmd();
        public KeyBoardCmd _myRFKeyBoardCmd = new KeyBoardCmd();
    }

    /// <summary>
    /// 鼠标按键的键值：ID 0xfe 为普通键，0xfd 为修饰键组合（Special_key 为修饰键位，Normal_key 为普通键）
    /// </summary>
    public class NewMouseEntity
    {
        public byte USBID;
        public byte USBNormal_key;
        public byte USBSpecial_key;
        public byte RFID;
        public byte RFNormal_key;
        public byte RFSpecial_key;
    }

    /// <summary>
    /// 鼠标坐标信息
    /// </summary>
    public class PointEntity
    {
    }

    /// <summary>
    /// 鼠标命令中的一项：命令类型与鼠标按键序号
    /// </summary>
    public struct MouseCmdType
    {
        public byte CmdType;
        public byte MouseIndex;
    }

    /// <summary>
    /// 一个宏：所在按键、命令列表、已下载长度与模式
    /// </summary>
    public class MacroList
    {
        public int KeyIndex;
        public int AccessLen;
        public int Mode;
        public ArrayList CmdList = new ArrayList();
    }
}
