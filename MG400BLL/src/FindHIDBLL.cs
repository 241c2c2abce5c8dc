/*
 * Converts keyboard codes between Windows virtual-key values, the device's key codes and display
 * text, and builds command frames of 64 or 65 bytes that go to a HID device through
 * HIDCommonClass.SendToDevice64. Key-binding text is built from CommonEntity or NewMouseEntity
 * records using the KeyCodeIndex tables plus modifier labels that LoadLanToSpicalText must set
 * first; until then the Ctrl, Shift and Alt bits render as empty text. SendOut dispatches named
 * commands whose frames come from protocol or mouseprotocl, and the mouse-protocol frames get a
 * byte-sum checksum in their last byte. Macro methods fill fixed command bytes and log each frame
 * with its send result through CountStr. Hook methods install or remove the keyboard and mouse
 * hooks held in _Cmd and _myMouseHook.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Common;


namespace MG400BLL
{
    /// <summary>
    /// Holds the device, hook and protocol objects as public fields, which callers fill before
    /// calling the send methods, for example the myMList entries for SentMouseCmd and ByteSum for
    /// AskSpace.
    /// </summary>
    public class FindHIDBLL
    {
        public OpenType type = OpenType.常规;
        public HIDCommonClass _myHid = new HIDCommonClass();//hid设备初始化
        public CommonClass _Cmd = new CommonClass();//进行钩子的安装与卸载
        public CommonEntity _CmdEntity = new CommonEntity();//存储键盘协议
        public protocol _myProtocol = new protocol();//组合协议
        public int SendIndex = 0;
        public PointEntity _pEntity = new PointEntity();    //存储鼠标坐标信息
        public mouseprotocl _myMouseProtocol = new mouseprotocl();   //存储鼠标键值协议
        /// <summary>
        /// Items must be Common.MouseCmdType, because SentMouseCmd casts each one and writes its
        /// CmdType and MouseIndex as a byte pair.
        /// </summary>
        public ArrayList myMList = new ArrayList();	//存储钩子
        public Hook _myMouseHook = new Hook();   //定义全局鼠标钩子
        public List<int> myPontList = new List<int>();	//存储按键
        public byte[] CommonByte = new byte[24];//每一键按键的响应时间
        private Object obj = new Object();
        private int HookLastIndex = 0;  //上一次抓取键的index值
        /// <summary>
        /// SpecilaCodeTotext uses these modifier labels. They stay empty until LoadLanToSpicalText
        /// sets them for a known language, and each value it sets ends in '+'.
        /// </summary>
        private string LCtrlText = string.Empty;
        private string RCtrlText = string.Empty;
        private string LShiftText = string.Empty;
        private string RShiftText = string.Empty;
        private string LALTText = string.Empty;
        private string RALTText = string.Empty;

        //组合键
        public static List<int> SpecialKey = new List<int>()
        {
            0x5b,0x5c,0xa0,0xa1,0xa2,0xa3,0xa4,0xa5
        };

        //机械按键数字转换
        public int CodeToIndex(byte code)
        {
            return KeyCodeIndex.CodeToIndex(code);
        }

        /// <summary>
        /// Maps the eight modifier virtual keys in SpecialKey onto 0xe0..0xe7, the codes
        /// USBCodeToText names LCtrl..RWin. For example, 0xa2 gives 0xe0, shown as LCtrl. Any other
        /// code gives 0, which is why callers test SpecialKey first.
        /// </summary>
        public byte ConvertToSpecialIndex(byte keyCode)
        {
            //0x5b->0xe3 0x5c->0xe7 0xa0->0xe1 0xa1->0xe5 0xa2->0xe0 0xa3->0xe4 0xa4->0xe2 0xa5->0xe6
            switch (keyCode)
            {
                case 0x5b: return 0xe3;
                case 0x5c: return 0xe7;
                case 0xa0: return 0xe1;
                case 0xa1: return 0xe5;
                case 0xa2: return 0xe0;
                case 0xa3: return 0xe4;
                case 0xa4: return 0xe2;
                case 0xa5: return 0xe6;
            }
            return 0;
        }

        /// <summary>
        /// Sends modifier keys through ConvertToSpecialIndex and every other code through
        /// KeyValueToCode, so 0xa0 becomes 0xe1 and 0x41 becomes 0x04. A code that neither path
        /// knows comes back as 0.
        /// </summary>
        public int HidCodeTOUsbCode(byte code)
        {
            byte tem = 0;
            // SpecialKey is static and shared by all instances, so any change to it affects this
            // test everywhere.
            if (SpecialKey.Exists(var => var == code))
            {
                tem = ConvertToSpecialIndex(code);
            }
            else
            {
                tem = KeyValueToCode(code);
            }
            return tem;
        }

        /// <summary>
        /// Uses the same routing as HidCodeTOUsbCode, except that non-modifier keys go through the
        /// static mapkey table instead of KeyValueToCode.
        /// </summary>
        public int ToIndex(byte code)
        {
            byte tem = 0;
            if (SpecialKey.Exists(var => var == code))
            {
                tem = ConvertToSpecialIndex(code);
            }
            else
            {
                tem = (byte)(mapkey(code));
            }
            return tem;
        }

        /// <summary>
        /// Converts a virtual-key code into the device key code. Three contiguous ranges shift by a
        /// fixed offset and every other code goes through a lookup. Letters 0x41..0x5a map to
        /// 0x04..0x1d (0x41 - 0x3D = 0x04), digits 0x31..0x39 map to 0x1e..0x26, and 0x70..0x7b
        /// maps to 0x3a..0x45. Unlisted codes return 0.
        /// </summary>
        public byte KeyValueToCode(byte tem)
        {
            byte temm = 0;

            // Each range check keeps its subtraction at or above 0x04, so Convert.ToByte never
            // sees a negative value.
            if (tem >= 0x41 && tem <= 0x5a)
                return Convert.ToByte(tem - 0x3D);

            else if (tem >= 0x31 && tem <= 0x39)
                return Convert.ToByte(tem - 0x13);

            else if (tem >= 0x70 && tem <= 0x7b)
                return Convert.ToByte(tem - 0x36);

            else
            {
                // Keys outside the three ranges are looked up here, including digit 0 (0x30),
                // which sits just below the 0x31 range. temm stays 0 for any code the switch does
                // not list.
                switch (tem)
                {
                    case 0x90: temm = 0x53; break;//NumLock
                    case 0x6f: temm = 0x54; break;//数字键盘/
                    case 0x2c: temm = 0x46; break;//打印屏幕
                    case 0x2d: temm = 0x49; break;//INSERT
                    case 0x24: temm = 0x4a; break;//HOME
                    case 0x21: temm = 0x4b; break;//Page UP
                    case 0x2e: temm = 0x4c; break;//delete
                    case 0x23: temm = 0x4d; break;//end
                    case 0x22: temm = 0x4e; break;//page down
                    case 0x27: temm = 0x4f; break;//right   
                    case 0x25: temm = 0x50; break;//left
                    case 0x28: temm = 0x51; break;//down 
                    case 0x26: temm = 0x52; break;//up
                    case 0x6a: temm = 0x55; break;//小键盘*
                    case 0x6d: temm = 0x56; break;//小键盘- 0x6d
                    case 0x6b: temm = 0x57; break;//小键盘+ 0x6b
                    case 0x6c: temm = 0x58; break;//小键盘Enter
                    case 0x61: temm = 0x59; break;//小键盘1
                    case 0x62: temm = 0x5a; break;//小键盘2
                    case 0x63: temm = 0x5b; break;//小键盘3
                    case 0x64: temm = 0x5c; break;//小键盘4
                    case 0x65: temm = 0x5d; break;//小键盘5
                    case 0x66: temm = 0x5e; break;//小键盘6
                    case 0x67: temm = 0x5f; break;//小键盘7
                    case 0x68: temm = 0x60; break;//小键盘8
                    case 0x69: temm = 0x61; break;//小键盘9
                    case 0x60: temm = 0x62; break;//小键盘0
                    case 0x6e: temm = 0x63; break;//小键盘del  OK
                    case 0x1b: temm = 0x29; break;//Esc
                    case 0xc0: temm = 0x35; break;//`
                    case 0x09: temm = 0x2b; break;//Tab
                    case 0x14: temm = 0x39; break;//CapsLock
                    case 0x5d: temm = 0x65; break;//menupop OK
                    case 0x20: temm = 0x2c; break;//Space
                    case 0x08: temm = 0x2a; break;//Back
                    case 0xbb: temm = 0x2e; break;//=
                    case 0xbd: temm = 0x2d; break;//-
                    case 0x30: temm = 0x27; break;//0
                    case 0xdb: temm = 0x2f; break;//[
                    case 0xdd: temm = 0x30; break;//]
                    case 0x0d: temm = 0x28; break;//Enter
                    case 0xba: temm = 0x33; break;//;
                    case 0xdc: temm = 0x32; break;//Backslash
                    case 0xde: temm = 0x34; break;//'
                    case 0xbc: temm = 0x36; break;////,
                    case 0xbe: temm = 0x37; break;//0x3E//.
                    case 0xBF: temm = 0x38; break;//0x3f// /
                    case 0x91: temm = 0x47; break;//scroll lock 
                    case 0x13: temm = 0x48; break;//pause
                    case 0xEB: temm = 0x8B; break;//Run Menu//多媒体快捷键
                    default: break;
                }
                return temm;
            }
        }

        /// <summary>
        /// These are the first command byte of the macro frames, and each value selects the
        /// operation named by its constant.
        /// </summary>
        public static byte MACRO_OPERATE_AUTHORITY = 0x01;
        public static byte MACRO_DOWNLOAD = 0x02;
        public static byte MACRO_DELET = 0x03;
        public static byte MACRO_REGIST = 0x04;
        public static byte MACRO_ROOM = 0x05;
        public static byte MACRO_APP_MODE = 0x06;
        public static byte MACRO_INFOR = 0x07;

        /// <summary>
        /// These are sub-codes for the next command byte. MACRO_DOWN and MACRO_TEXT share 0x01, and
        /// MACRO_NAME and MACRO_UPDATE follow MACRO_INFOR in the query frames below.
        /// </summary>
        public static byte MACRO_DOWN = 0x01;
        public static byte MACRO_TEXT = 0x01;
        public static byte MACRO_NAME = 0x02;
        public static byte MACRO_UPDATE = 0x03;

       

        /// <summary>
        /// A static table with the same three offset ranges as KeyValueToCode, so it can be used
        /// without an instance; ToIndex relies on it. Unlisted codes return 0.
        /// </summary>
        public static int mapkey(byte tem)
        {
            byte temm = 0;

            if (tem >= 0x41 && tem <= 0x5a)
                return Convert.ToByte(tem - 0x3D);

            else if (tem >= 0x31 && tem <= 0x39)
                return Convert.ToByte(tem - 0x13);

            else if (tem >= 0x70 && tem <= 0x7b)
                return Convert.ToByte(tem - 0x36);

            else
            {
                switch (tem)
                {
                    case 0x90: temm = 0x53; break;//NumLock
                    case 0x6f: temm = 0x54; break;//数字键盘/
                    case 0x2c: temm = 0x46; break;//打印屏幕
                    case 0x2d: temm = 0x49; break;//INSERT
                    case 0x24: temm = 0x4a; break;//HOME
                    case 0x21: temm = 0x4b; break;//Page UP
                    case 0x2e: temm = 0x4c; break;//delete
                    case 0x23: temm = 0x4d; break;//end
                    case 0x22: temm = 0x4e; break;//page down
                    case 0x27: temm = 0x4f; break;//right   
                    case 0x25: temm = 0x50; break;//left
                    case 0x28: temm = 0x51; break;//down 
                    case 0x26: temm = 0x52; break;//up
                    case 0x6a: temm = 0x55; break;//小键盘*
                    case 0x6d: temm = 0x56; break;//小键盘- 0x6d
                    case 0x6b: temm = 0x57; break;//小键盘+ 0x6b
                    case 0x6c: temm = 0x58; break;//小键盘Enter
                    case 0x61: temm = 0x59; break;//小键盘1
                    case 0x62: temm = 0x5a; break;//小键盘2
                    case 0x63: temm = 0x5b; break;//小键盘3
                    case 0x64: temm = 0x5c; break;//小键盘4
                    case 0x65: temm = 0x5d; break;//小键盘5
                    case 0x66: temm = 0x5e; break;//小键盘6
                    case 0x67: temm = 0x5f; break;//小键盘7
                    case 0x68: temm = 0x60; break;//小键盘8
                    case 0x69: temm = 0x61; break;//小键盘9
                    case 0x60: temm = 0x62; break;//小键盘0
                    case 0x6e: temm = 0x63; break;//小键盘del  OK
                    case 0x1b: temm = 0x29; break;//Esc
                    case 0x09: temm = 0x2b; break;//Tab
                    case 0x14: temm = 0x39; break;//CapsLock
                    case 0x5d: temm = 0x65; break;//menupop OK
                    case 0x20: temm = 0x2c; break;//Space
                    case 0x08: temm = 0x2a; break;//Back
                    case 0x30: temm = 0x27; break;//0
                    case 0x0d: temm = 0x28; break;//Enter
                    case 0x91: temm = 0x47; break;//scroll lock 
                    case 0x13: temm = 0x48; break;//pause
                    case 0xc0: temm = 0x35; break;//`
                    case 0xbb: temm = 0x2e; break;//=
                    case 0xbd: temm = 0x2d; break;//- 
                    case 0xdb: temm = 0x2f; break;//[
                    case 0xdd: temm = 0x30; break;//]
                    case 0xba: temm = 0x33; break;//;
                    case 0xde: temm = 0x34; break;//'
                    case 0xdc: temm = 0x31; break;//Backslash
                    case 0xbc: temm = 0x36; break;////,
                    case 0xbe: temm = 0x37; break;//0x3E//.
                    case 0xBF: temm = 0x38; break;//0x3f// /
                    default: break;
                }
                return temm;
            }
        }
        /// <summary>
        /// Turns device codes back into virtual-key codes. Codes 0x04..0x1d, 0x1e..0x26 and
        /// 0x3a..0x45 get their offsets added back (0x04 + 0x3D = 0x41), and other codes go through
        /// the table below. Codes the table does not list come back unchanged. An input outside
        /// 0..255 that reaches the default makes Convert.ToByte throw OverflowException.
        /// </summary>
        public static int Dekey(int tem)//对存储出来的convert code 解码，出来code不为usb_hid的
        {
            byte temm = 0;

            if (tem >= 0x04 && tem <= 0x1d)
                return Convert.ToByte(tem + 0x3D);
            else if (tem >= 0x1E && tem <= 0x26)
                return Convert.ToByte(tem + 0x13);
            else if (tem >= 0x3a && tem <= 0x45)
                return Convert.ToByte(tem + 0x36);
            else
            {
                switch (tem)
                {
                    case 48: temm = 0xdd; break;//0x30
                    case 0x53: temm = 0x90; break;
                    case 0x54: temm = 0x6f; break;
                    case 0x46: temm = 0x2c; break;
                    case 0x49: temm = 0x2d; break;
                    case 74: temm = 0x24; break;
                    case 75: temm = 0x21; break;
                    case 76: temm = 0x2e; break;
                    case 77: temm = 0x23; break;
                    case 78: temm = 0x22; break;
                    case 79: temm = 0x27; break;
                    case 80: temm = 0x25; break;
                    case 81: temm = 0x28; break;
                    case 82: temm = 0x26; break;
                    case 85: temm = 0x6a; break;
                    case 0x56: temm = 0x6d; break;
                    case 0x57: temm = 0x6b; break;
                    case 89: temm = 0x61; break;
                    case 90: temm = 0x62; break;
                    case 91: temm = 0x63; break;

                    case 92: temm = 0x64; break;
                    case 93: temm = 0x65; break;
                    case 94: temm = 0x66; break;
                    case 95: temm = 0x67; break;
                    case 96: temm = 0x68; break;
                    case 97: temm = 0x69; break;
                    case 98: temm = 0x60; break;
                    case 99: temm = 0x6e; break;
                    case 41: temm = 0x1b; break;
                    case 53: temm = 0xc0; break;
                    case 43: temm = 0x09; break;
                    case 57: temm = 0x14; break;
                    case 101: temm = 0x5d; break;
                    case 44: temm = 0x20; break;
                    case 42: temm = 0x08; break;
                    case 46: temm = 0xbb; break;
                    case 45: temm = 0xBD; break;
                    case 39: temm = 0x30; break;
                    case 47: temm = 0xDB; break;
                    case 221: temm = 0x30; break;
                    case 40: temm = 0x0d; break;
                    case 0x58: temm = 0x6c; break;
                    case 51: temm = 0xBA; break;
                    case 52: temm = 0xDE; break;
                    case 49: temm = 0xDC; break;
                    case 54: temm = 0xbc; break;
                    case 55: temm = 0xbe; break;
                    case 56: temm = 0xbf; break;
                    case 0x47: temm = 0x91; break;
                    case 0x48: temm = 0x13; break;
                    // The default returns the input itself, so codes such as the modifier range
                    // 0xe0..0xe7 pass through unchanged.
                    default: temm = Convert.ToByte(tem); break;
                }
                return temm;
            }
        }

        //初始化组合键
        public void InitSpecialKey()
        {
            // Clears the shared static list and refills it with the same eight codes as its
            // initializer, restoring it after any outside change. Clear runs first so no entry is
            // duplicated.
            SpecialKey.Clear();
            SpecialKey.Add(0x5b);
            SpecialKey.Add(0x5c);
            SpecialKey.Add(0xa0);
            SpecialKey.Add(0xa1);
            SpecialKey.Add(0xa2);
            SpecialKey.Add(0xa3);
            SpecialKey.Add(0xa4);
            SpecialKey.Add(0xa5);
        }

        //机械转换为text
        public string USBCodeToText(int Ucode)
        {
            // Returns a display name for a device key code. The offset ranges are turned back into
            // System.Windows.Forms.Keys values and printed with ToString: 0x04 + 0x3D = 0x41 gives
            // "A", and 0x1e + 0x13 = 0x31 gives "D1". Other codes use the fixed names in the
            // switch, and an unknown code gives an empty string.
            string temp = string.Empty;
            Keys tempKey = Keys.None;
            if (Ucode >= 0x04 && Ucode <= 0x1d)
            {
                tempKey = (Keys)(Ucode + 0x3D);
                return tempKey.ToString();
            }
            else if (Ucode >= 0x3a && Ucode <= 0x45)
            {
                tempKey = (Keys)(Ucode + 0x36);
                return tempKey.ToString();
            }
            else if (Ucode >= 0x1e && Ucode <= 0x26)
            {
                tempKey = (Keys)(Ucode + 0x13);
                return tempKey.ToString();
            }
            else if (Ucode >= 0x59 && Ucode <= 0x61)
            {
                tempKey = (Keys)(Ucode + 0x8);
                return tempKey.ToString();
            }
            else
            {
                // The cast keeps only the low byte, so a value such as 0x1e0 gets the name of
                // 0xe0.
                switch ((byte)Ucode)
                {
                    case 0x27: tempKey = Keys.D0; temp = tempKey.ToString(); break;
                    case 0x28: temp = "Enter"; break;
                    case 0x29: temp = "Escape"; break;
                    case 0x2a: temp = "Back"; break;
                    case 0x2b: temp = "Tab"; break;
                    case 0x2c: temp = "Space"; break;
                    case 0x2d: temp = "-"; break;
                    case 0x2e: temp = "="; break;
                    case 0x2f: temp = "["; break;//0x2f
                    case 0x30: temp = "]"; break;
                    case 0x32: temp = "\\"; break;
                    case 0x33: temp = ";"; break;
                    case 0x34: temp = "'"; break;
                    case 0x35: temp = "`"; break;
                    case 0x36: temp = ","; break;
                    case 0x37: temp = "."; break;
                    case 0x38: temp = "/"; break;
                    case 0x39: temp = "Capttal"; break;
                    case 0x46: temp = "Print Screen"; break;
                    case 0x47: temp = "Scroll"; break;
                    case 0x48: temp = "Pause"; break;//Handler 0x48
                    case 0x49: temp = "Insert"; break;
                    case 0x4a: temp = "Home"; break;
                    case 0x4b: temp = "PageUp"; break;
                    case 0x4c: temp = "Delete"; break;
                    case 0x4d: temp = "End"; break;
                    case 0x4e: temp = "PageDown"; break;
                    case 0x4f: temp = "Right"; break;
                    case 0x50: temp = "Left"; break;
                    case 0x51: temp = "Down"; break;
                    case 0x52: temp = "Up"; break;
                    case 0x53: temp = "NumLock"; break;
                    case 0x54: temp = "Keypad/"; break;
                    case 0x55: temp = "Keypad*"; break;
                    case 0x56: temp = "Keypad-"; break;
                    case 0x57: temp = "Keypad+"; break;
                    case 0x58: temp = "Keypad Enter"; break;
                    case 0x63: temp = "Keypad."; break;
                    case 0xe0: temp = "LCtrl"; break;
                    case 0xe1: temp = "LShitf"; break;
                    case 0xe2: temp = "LALt"; break;
                    case 0xe3: temp = "LWin"; break;
                    case 0xe4: temp = "RCtrl"; break;
                    case 0xe5: temp = "RShitf"; break;
                    case 0xe6: temp = "RAlt"; break;
                    case 0xe7: temp = "RWin"; break;
                }
                return temp;
            }
        }

        /// <summary>
        /// Dispatches a named command: each case fills a fresh 65-byte buffer through _myProtocol
        /// or _myMouseProtocol, sends it and returns the send result. Unknown tags and the empty
        /// cases (TotalDowm, SendKeyBoardMouseHook, SentMouseHook) return false. SentMouseCommand
        /// also returns false, because SentMouseCmd reports nothing back.
        /// </summary>
        public bool SendOut(string tag)
        {
            bool bol = false;
            switch (tag)
            {
                case "TotalDowm": break;

                case "SetMode":
                    byte[] _setByte = new byte[65];
                    // SetType stays 1 on the shared _myProtocol until another case changes it. The
                    // 60 ms sleep after the send delays the caller before it can issue the next
                    // frame.
                    _myProtocol.SetType = 1;
                    _myProtocol.GetProtocl("SetMode", _setByte);
                    bol = _myHid.SendToDevice64(_setByte, false, 0);
                    System.Threading.Thread.Sleep(60);
                    break;
                case "GetMode":
                    byte[] _getByte = new byte[65];
                    // GetMode builds the "SetMode" frame too, told apart only by SetType 2 and
                    // Mode 1. Both fields stay set on _myProtocol for later calls.
                    _myProtocol.SetType = 2;
                    _myProtocol.Mode = 1;
                    _myProtocol.GetProtocl("SetMode", _getByte);
                    bol = _myHid.SendToDevice64(_getByte, false, 0);
                    break;

                case "ClearAll":
                    byte[] _cleanByte = new byte[65];
                    _myProtocol.GetProtocl("ClearAll", _cleanByte);
                    bol = _myHid.SendToDevice64(_cleanByte, false, 0);
                    // The 100 ms wait and the FLASHSelect follow-up happen only after a successful
                    // clear. The follow-up's result is discarded, so the return value reflects the
                    // clear alone.
                    if (bol)
                    {
                        System.Threading.Thread.Sleep(100);
                        SendOut("FLASHSelect");
                    }
                    break;

                case "ClearGKey":
                    byte[] _Gclean = new byte[65];
                    _myProtocol.GetProtocl("ClearGKey", _Gclean);
                    bol = _myHid.SendToDevice64(_Gclean, false, 0);
                    if (bol)
                    {
                        System.Threading.Thread.Sleep(100);
                        SendOut("FLASHSelect");
                    }
                    break;

                case "AutoCheck":
                    byte[] _Auto = new byte[65];
                    _myProtocol.GetProtocl("AutoCheck", _Auto);
                    bol = _myHid.SendToDevice64(_Auto, false, 0);
                    break;

                case "FLASHSelect":
                    byte[] _FLASHByte = new byte[65];
                    // R_Select and G_Number are reset on the shared protocol before the frame is
                    // built, so this frame does not carry values left over from earlier calls.
                    _myProtocol.R_Select = _myProtocol.R_UNUSED;
                    _myProtocol.G_Number = 0x00;
                    _myProtocol.GetProtocl("FLASHSelect", _FLASHByte);
                    bol = _myHid.SendToDevice64(_FLASHByte, false, 0);
                    break;

                case "SendKeyBoardMouseHook": break;

                case "AskSpace":
                    byte[] _getSpace = new byte[65];
                    _myMouseProtocol.MouseGetProtocl("AskSpace", _getSpace);
                    // The 16-bit ByteSum is written low byte first into bytes 3 and 4, so 0x0312
                    // gives 0x12 then 0x03. The checksum is computed afterwards so that it covers
                    // both bytes.
                    _getSpace[3] = (byte)_myMouseProtocol.ByteSum;
                    _getSpace[4] = (byte)(_myMouseProtocol.ByteSum >> 8);
                    _getSpace[64] = (byte)byteSum(_getSpace);
                    bol = _myHid.SendToDevice64(_getSpace, false, 1);
                    break;

                case "SentMouseCommand":
                    SentMouseCmd();
                    break;


                case "SentMouseHook": break;
                case "Default":
                    byte[] _defBuff = new byte[65];
                    _myMouseProtocol.MouseGetProtocl("Default", _defBuff);
                    // The checksum is the low byte of the sum of bytes 0..63, written to byte 64.
                    _defBuff[64] = (byte)byteSum(_defBuff);
                    bol = _myHid.SendToDevice64(_defBuff, false, 1);
                    break;
            }
            return bol;
        }

        //启动一个单独的线程
        private void SentMouseHookMethod()
        {
            // Runs SentMouseCmd on a new thread and returns at once, without passing back the send
            // result. That thread reads myMList and _myMouseProtocol while the caller carries on.
            System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(SentMouseCmdThread));
            thread.Start();
        }
        private void SentMouseCmdThread()
        {
            SentMouseCmd();
        }

        //鼠标钩子
        private void SentMouseCmd()
        {
            // The frame has the header from MouseGetProtocl, mode and direction in bytes 3 and 4,
            // one two-byte pair per myMList entry starting at byte 5, and the checksum in byte 64.
            // Bytes 5..63 have room for 29 pairs.
            byte[] bBuff = new byte[65];
            _myMouseProtocol.MouseGetProtocl("SentMouseCommand", bBuff);
            int RecordIndex = 5;
            for (int i = 0; i < myMList.Count; i++)
            {
                // The cast throws InvalidCastException if myMList holds anything other than
                // MouseCmdType.
                MouseCmdType temp = (Common.MouseCmdType)myMList[i];
                bBuff[RecordIndex] = temp.CmdType;
                RecordIndex++;
                bBuff[RecordIndex] = temp.MouseIndex;
                RecordIndex++;
            }
            // Mode and direction are written after the loop, but at indexes below 5, so the pairs
            // never overwrite them.
            bBuff[3] = (byte)_myMouseProtocol.Mouse_mode;
            bBuff[4] = (byte)_myMouseProtocol.Direction;
            // The checksum is computed last, once every other byte is final.
            bBuff[64] = (byte)byteSum(bBuff);
            _myHid.SendToDevice64(bBuff, false, 1);
        }

        /// <summary>
        /// Adds every byte except the last, which is the slot the result goes into. Bytes 0x01,
        /// 0x02 and 0xff before the checksum slot give 0x102, which callers cast to the byte 0x02.
        /// An empty array returns 0, because the loop bound is -1.
        /// </summary>
        public int byteSum(byte[] sentbyte)
        {
            int tempCount = 0;
            for (int i = 0; i < sentbyte.Length - 1; i++)
            {
                tempCount += sentbyte[i];
            }
            return tempCount;
        }

        public void SendHook_Cmd()
        {
            
        }

        //进行钩子安装
        public void InHook(CommonClass.HookProc KeyboardHookProc)
        {
            // Removal runs first, so each call goes through uninstall and then install on the same
            // _Cmd.
            _Cmd.UnInsertHook();
            _Cmd.InsertHook(KeyboardHookProc);
        }

        public void InMouseHook(IntPtr hand)
        {
            // The handle is stored before Stop and Start, so the restarted hook starts with the
            // new window handle already in place.
            _myMouseHook.frmMouseHandle = hand;
            _myMouseHook.Stop();
            _myMouseHook.Start();
        }
        public void UnMouseHook()
        {
            _myMouseHook.Stop();
        }

        public void UnHook()
        {
            _Cmd.UnInsertHook();
        }

        /// <summary>
        /// Builds the text for a keyboard binding from the wired command (typetag 0) or the RF
        /// command. ID 0xfe is a plain key, looked up through keycode_table and then myDictionary.
        /// ID 0xfd is modifiers only, with the trailing '+' cut. IDs 1..127 give modifiers plus the
        /// key at keycode_table[ID - 1]. Any other ID gives an empty string.
        /// </summary>
        public string CombinedkeyToText(CommonEntity entity, int typetag)
        {
            string CombinedString = string.Empty;
            // Any exception turns into the "No Fuction" string. Examples are a missing dictionary
            // key, an index past keycode_table, or Substring(0, -1) when the modifier byte is 0
            // and its text is empty.
            try
            {
                if (typetag == 0)//第一个菜单栏的信息显示
                {
                    if (entity._myUsbKeyBoardCmd.ID == 0xfe)
                    {
                        CombinedString = KeyCodeIndex.myDictionary[KeyCodeIndex.keycode_table[entity._myUsbKeyBoardCmd.NormalKey]];
                    }
                    if (entity._myUsbKeyBoardCmd.ID == 0xfd)
                    {
                        CombinedString = SpecilaCodeTotext(entity._myUsbKeyBoardCmd.SpecialKey); //判断修饰键中含有哪些
                        CombinedString = CombinedString.Substring(0, CombinedString.Length - 1);
                    }
                    // These are separate if statements, but 0xfe and 0xfd lie outside 1..127, so
                    // at most one branch sets the text.
                    if (entity._myUsbKeyBoardCmd.ID > 0 && entity._myUsbKeyBoardCmd.ID < 128)
                    {
                        // ID 5 reads keycode_table[4]. Each modifier label already ends in '+', so
                        // joining gives text such as "LCtrl+" followed by the key name.
                        CombinedString = SpecilaCodeTotext(entity._myUsbKeyBoardCmd.SpecialKey) + KeyCodeIndex.myDictionary[KeyCodeIndex.keycode_table[entity._myUsbKeyBoardCmd.ID - 1]];
                    }
                }

                else//无线的 右侧键值的信息显示
                {
                    if (entity._myRFKeyBoardCmd.ID == 0xfe)
                    {
                        CombinedString = KeyCodeIndex.myDictionary[KeyCodeIndex.keycode_table[entity._myRFKeyBoardCmd.NormalKey]];
                    }
                    if (entity._myRFKeyBoardCmd.ID == 0xfd)
                    {
                        CombinedString = SpecilaCodeTotext(entity._myRFKeyBoardCmd.SpecialKey);
                        CombinedString = CombinedString.Substring(0, CombinedString.Length - 1);
                    }
                    if (entity._myRFKeyBoardCmd.ID > 0 && entity._myRFKeyBoardCmd.ID < 128)
                    {
                        CombinedString = SpecilaCodeTotext(entity._myRFKeyBoardCmd.SpecialKey) + KeyCodeIndex.myDictionary[KeyCodeIndex.keycode_table[entity._myRFKeyBoardCmd.ID - 1]];
                    }
                }
            }
            catch (Exception)
            {
                return "No Fuction";
            }
            return CombinedString;
        }

        /// <summary>
        /// Gives the same output shape as the CommonEntity overload, with three differences. Key
        /// values index myDictionary directly, without keycode_table. A 0xfd binding may also carry
        /// a normal key. There is no try/catch, so lookup or Substring failures throw to the
        /// caller.
        /// </summary>
        public string CombinedkeyToText(NewMouseEntity entity, int typetag)
        {
            string CombinedString = string.Empty;
            if (typetag == 0)//第一个菜单栏的信息显示
            {
                if (entity.USBID == 0xfe)//这个组合键存储的是键盘普通键值
                {
                    CombinedString = KeyCodeIndex.myDictionary[entity.USBNormal_key];
                }
                if (entity.USBID == 0xfd)//这个组合键存储的是键盘修饰键
                {
                    // A zero normal key means modifiers only, and the last character, the '+' that
                    // every modifier label ends with, is removed. An all-zero modifier byte gives
                    // empty text, and Substring(0, -1) then throws.
                    if (entity.USBNormal_key == 0)
                    {
                        CombinedString = SpecilaCodeTotext(entity.USBSpecial_key); //判断修饰键中含有哪些
                        CombinedString = CombinedString.Substring(0, CombinedString.Length - 1);
                    }
                    else
                    {
                        CombinedString = SpecilaCodeTotext(entity.USBSpecial_key) + KeyCodeIndex.myDictionary[entity.USBNormal_key];
                    }
                }
            }

            else//无线的 右侧键值的信息显示
            {
                // The RF fields follow the same rules as the USB branch above.
                if (entity.RFID == 0xfe)
                {
                    CombinedString = KeyCodeIndex.myDictionary[entity.RFNormal_key];
                }
                if (entity.RFID == 0xfd)
                {
                    if (entity.RFNormal_key == 0)
                    {
                        // As on the USB side, the modifier text comes from RFSpecial_key and its
                        // trailing '+' is dropped.
                        CombinedString = SpecilaCodeTotext(entity.RFSpecial_key);
                        CombinedString = CombinedString.Substring(0, CombinedString.Length - 1);
                    }
                    else
                    {
                        CombinedString = SpecilaCodeTotext(entity.RFSpecial_key) + KeyCodeIndex.myDictionary[entity.RFNormal_key];
                    }
                }
            }
            return CombinedString;
        }

        //根据国家设置修饰键名称
        public void LoadLanToSpicalText(string myLan)
        {
            // Only "Chinese", "Japanese" and "English" set the labels; any other string leaves the
            // previous values, which are empty before the first call. The Chinese and Japanese
            // labels are identical.
            switch (myLan)
            {
                case "Chinese":
                    LCtrlText = "左Ctrl+";
                    RCtrlText = "右Ctrl+";
                    LShiftText = "左Shift+";
                    RShiftText = "右Shift+";
                    LALTText = "左Alt+";
                    RALTText = "右Alt+";
                    break;

                case "Japanese":
                    LCtrlText = "左Ctrl+";
                    RCtrlText = "右Ctrl+";
                    LShiftText = "左Shift+";
                    RShiftText = "右Shift+";
                    LALTText = "左Alt+";
                    RALTText = "右Alt+";
                    break;

                case "English":
                    LCtrlText = "LCtrl+";
                    RCtrlText = "RCtrl+";
                    LShiftText = "LShift+";
                    RShiftText = "RShift+";
                    LALTText = "LAlt+";
                    RALTText = "RAlt+";
                    break;


            }

        }
        //修饰键组合名称
        public string SpecilaCodeTotext(byte code)
        {
            // Labels are appended in a fixed order, left-side Ctrl, Shift, Alt and Win, then the
            // right-side keys, whatever order the keys were pressed in. The Win labels are the
            // fixed strings "Win+" and "RWin+", not language-dependent fields. Code 0 gives an
            // empty string.
            string returnStr = string.Empty;
            // The byte is padded to 8 binary digits. Character index 7 is bit 0, so 0x01 is left
            // Ctrl, 0x40 is right Alt and 0x80 is right Win. For example, 0x03 gives LCtrl then
            // LShift.
            string binaryCode = Convert.ToString(code, 2);
            // Convert.ToString drops leading zeros, so 0x05 gives "101". Zeros are prepended until
            // the length is 8, which puts each bit at a fixed index.
            for (int i = binaryCode.Length; i < 8; i++)
            {
                binaryCode = "0" + binaryCode;
            }
            if (binaryCode.Substring(7, 1) == "1")
            {
                returnStr = returnStr + LCtrlText;
            }
            if (binaryCode.Substring(6, 1) == "1")
            {
                returnStr = returnStr + LShiftText;
            }
            if (binaryCode.Substring(5, 1) == "1")
            {
                returnStr = returnStr + LALTText;
            }
            if (binaryCode.Substring(4, 1) == "1")
            {
                returnStr = returnStr + "Win+";
            }

            if (binaryCode.Substring(3, 1) == "1")
            {
                returnStr = returnStr + RCtrlText;
            }
            if (binaryCode.Substring(2, 1) == "1")
            {
                returnStr = returnStr + RShiftText;
            }
            if (binaryCode.Substring(1, 1) == "1")
            {
                returnStr = returnStr + RALTText;
            }
            if (binaryCode.Substring(0, 1) == "1")
            {
                returnStr = returnStr + "RWin+";
            }
 
            return returnStr;
        }

        /// <summary>
        /// Packs the trimmed text into a 30-byte buffer at two bytes per char, high byte first, so
        /// "AB" gives 00 41 00 42 and the rest stays zero. The buffer holds at most 15 chars, and a
        /// 16th would index past it and throw. Empty or whitespace-only text returns all zeros.
        /// </summary>
        public byte[] Changecode(string text)
        {
            byte[] temp = new byte[30];
            string str = text.Trim();
            if (!string.IsNullOrEmpty(str))
            {
                for (int i = 0; i < str.Length; i++)
                {
                    temp[i * 2] = (byte)(str[i] >> 8);
                    temp[i * 2 + 1] = (byte)str[i];
                }
            }
            return temp;
        }

        /// <summary>
        /// Reverses Changecode: each byte pair becomes a four-digit hex string, high byte first,
        /// which is parsed back to a char. Pairs equal to 0000 are skipped wherever they occur, so
        /// zero padding vanishes. An odd final byte is ignored, because the loop runs Length / 2
        /// times.
        /// </summary>
        public string ByteTOWore(byte[] namebyte)
        {
            ArrayList bufList = new ArrayList();
            string tempstr = "";
            for (int i = 0; i < namebyte.Length / 2; i++)
            {
                string chinastrhex1 = namebyte[i * 2].ToString("x");
                string chinastrhex = namebyte[i * 2 + 1].ToString("x");
                // Padding both halves to two digits makes a zero pair read "0000", which the skip
                // test below depends on. For example, 0x00, 0x41 gives "0041".
                if (chinastrhex.Length == 1)
                {
                    chinastrhex = "0" + chinastrhex;
                }
                if (chinastrhex1.Length == 1)
                {
                    chinastrhex1 = "0" + chinastrhex1;
                }
                string stringTemp = chinastrhex1 + chinastrhex;

                if (stringTemp != "0000")
                {
                    bufList.Add(stringTemp);
                }
                
            }
            for (int j = 0; j < bufList.Count; j++)
            {
                tempstr = tempstr + (char)int.Parse(bufList[j].ToString(), System.Globalization.NumberStyles.HexNumber);
            }

            return tempstr;
        }
        #region 宏指令写入

        //宏指令的操作权限
        public void MacroPower(ref Common.MacroList macro)
        {

            // Fills a local 64-byte frame with the command at index 0. Index 1 is assigned twice
            // and ends up holding KeyIndex. The count is split with masks rather than shifts, so
            // bits 4..7 stay in place: a count of 0x23 gives 0x20 and 0x03.
            byte[] AuthorityData = new byte[64];

            AuthorityData[0] = MACRO_OPERATE_AUTHORITY;//获取宏操作权限
            AuthorityData[1] = MACRO_DOWN;
            AuthorityData[1] = (byte)macro.KeyIndex;

            AuthorityData[2] = (byte)(macro.CmdList.Count & 0xf0);
            AuthorityData[3] = (byte)(macro.CmdList.Count & 0x0f);
        }

        //宏指令的数据下载(新一代的16个宏)
        public void MacroDown(ref Common.MacroList macro)
        {
            // number is AccessLen plus the command count. It is split by the same masks as in
            // MacroPower, so 0x12 gives 0x10 and 0x02.
            int number = macro.AccessLen + macro.CmdList.Count;
            byte[] MacroDownData = new byte[64];

            MacroDownData[0] = MACRO_DOWNLOAD;//开始宏元素数据下载

            MacroDownData[1] = (byte)macro.KeyIndex;
            MacroDownData[2] = (byte)(number & 0xf0);
            MacroDownData[3] = (byte)(number & 0x0f);
        }

        //宏数据e2prom删除(用于键值解除对应已存在的宏)
        public void MacroDel(ref Common.MacroList macro)
        {
            // Builds the delete frame for the macro stored at macro.KeyIndex, with the command at
            // index 0 and the key index at 1.
            byte[] MacroDelData = new byte[64];

            MacroDelData[0] = MACRO_DELET;//删除存储的数据
            MacroDelData[1] = (byte)macro.KeyIndex;
        }

        //删除枚键值中已经存储的宏指令(兼容老版本)
        public bool DeleteMacro(byte MacroID)
        {
            // The 65-byte frames in this file leave index 0 at zero and start the command at index
            // 1, while the 64-byte frames start at index 0. Returns the send result after logging
            // the frame.
            byte[] DeleteData = new byte[65];
            DeleteData[1] = MACRO_DELET;
            DeleteData[2] = MacroID;
            bool bol = _myHid.SendToDevice64(DeleteData, false, 1);
            CountStr(@"删除宏命令:", DeleteData, bol);
            return bol;
        }

        //宏元素空间查询(兼容老版本)
        public void MacroSize(int tag)
        {
            // Queries with MACRO_INFOR and MACRO_NAME and passes the caller's tag through as the
            // third SendToDevice64 argument. The send result is only logged.
            byte[] temp = new byte[65];
            temp[0] = 0x00;
            temp[1] = MACRO_INFOR;
            temp[2] = MACRO_NAME;

            bool bol = this._myHid.SendToDevice64(temp, false, tag);
            CountStr(@"空间查询命令发送:", temp, bol);
        }

        //模式设置(新一代4组按键精灵共享一个模式设置)
        public void MacroModeSetting(ref Common.MacroList macro)
        {
            // The mode goes in byte 1 of a 64-byte frame, and the result is logged, not returned.
            byte[] ModeData = new byte[64];
            ModeData[0] = MACRO_APP_MODE;
            ModeData[1] = (byte)macro.Mode;

            bool bol = this._myHid.SendToDevice64(ModeData, false, 0);
            CountStr(@"设置模式:", ModeData, bol);
        }

        //获取模式
        public void MacroSelectMode()
        {
            // Sends the same bytes as KeyMacroGetInfo: MACRO_APP_MODE followed by a zero byte,
            // with third argument 0.
            byte[] GetMode = new byte[65];
            GetMode[0] = 0x00;
            GetMode[1] = MACRO_APP_MODE;
            GetMode[2] = 0;

            bool bol = this._myHid.SendToDevice64(GetMode, false, 0);
            CountStr(@"查询模式:", GetMode, bol);
        }

        //模式名查询
        public void MacroGetName()
        {
            // A 64-byte frame with MACRO_INFOR and MACRO_NAME at indexes 0 and 1. MacroSize sends
            // the same two codes at indexes 1 and 2 of a 65-byte frame.
            byte[] MacroNameData = new byte[64];

            MacroNameData[0] = MACRO_INFOR;
            MacroNameData[1] = MACRO_NAME;

            bool bol = this._myHid.SendToDevice64(MacroNameData, false, 0);
            CountStr(@"查询宏名称:", MacroNameData, bol);
        }

        //关联信息
        public void MacroGetInfo()
        {
            // Builds the same frame as MacroGetName, with MACRO_UPDATE as the sub-code.
            byte[] MacroNameData = new byte[64];

            MacroNameData[0] = MACRO_INFOR;
            MacroNameData[1] = MACRO_UPDATE;

            bool bol = this._myHid.SendToDevice64(MacroNameData, false, 0);
            CountStr(@"查询关联信息:", MacroNameData, bol);
        }

        public void CountStr(string str, byte[] data, bool ok)
        {
            // Writes the label, then each byte in decimal followed by a space, then the send
            // result. Bytes 1 and 2 with true give "label1 2  True". Debug.WriteLine output
            // appears only in builds with DEBUG defined.
            StringBuilder tem = new StringBuilder();
            foreach (byte cur in data)
                tem.Append(cur + " ");
            System.Diagnostics.Debug.WriteLine(str + tem.ToString() + " " + ok);
        }

        //run宏元素数据写入
        public void MacroPower(byte[] InsertMacroData, int sendtype)
        {
            // Sends the caller's buffer unchanged, so the caller owns its layout and length.
            bool bol = this._myHid.SendToDevice64(InsertMacroData, false, sendtype);
            CountStr(@"获取宏操作权限:", InsertMacroData, bol);
        }

        //查询下载宏的使用情况
        public void MacroGetInfo(byte tag)
        {
            // Sent with third argument 1. GetKeyboardRelationInfo builds the same bytes but sends
            // them with 0.
            byte[] GetMacroInfoData = new byte[65];
            GetMacroInfoData[0] = 0x00;
            GetMacroInfoData[1] = MACRO_INFOR;
            GetMacroInfoData[2] = tag;

            bool bol = this._myHid.SendToDevice64(GetMacroInfoData, false, 1);
            CountStr(@"查询宏关联信息:", GetMacroInfoData, bol);
        }

        //查询宏关联信息
        public void GetKeyboardRelationInfo(byte tag)
        {
            byte[] GetMacroInfoData = new byte[65];
            GetMacroInfoData[0] = 0x00;
            GetMacroInfoData[1] = MACRO_INFOR;
            GetMacroInfoData[2] = tag;

            bool bol = this._myHid.SendToDevice64(GetMacroInfoData, false, 0);
            CountStr(@"查询按键关联信息:", GetMacroInfoData, bol);
        }
        #endregion

        #region

        //获取关联信息
        public void MouseMacroGetInfo(byte tag)
        {
            byte[] temp = new byte[65];
            temp[0] = 0x00;
            temp[1] = 0x0B;
            temp[2] = 0x00;

            // Sent with third argument 1, the same value the mouse frames in SendOut use.
            bool bol = this._myHid.SendToDevice64(temp, false, 1);
            CountStr(@"获取关联信息:", temp, bol);
        }

        //获取宏操作权限
        public void MouseMacroPower(byte[] InsertMacroData)
        {
            // Sends the caller-built frame as it is, with third argument 1 like MouseMacroGetInfo.
            bool bol = this._myHid.SendToDevice64(InsertMacroData, false, 1);
            CountStr(@"获取宏操作权限:", InsertMacroData, bol);
        }
        #endregion

        #region
        public void KeyMacroGetInfo(byte tag)
        {
            // Builds the same frame as MacroSelectMode and logs it under the same label.
            byte[] temp = new byte[65];
            temp[0] = 0x00;
            temp[1] = MACRO_APP_MODE;
            temp[2] = 0x00;

            bool bol = this._myHid.SendToDevice64(temp, false, 0);
            CountStr("查询模式:", temp, bol);
        }
        #endregion

    }
}
