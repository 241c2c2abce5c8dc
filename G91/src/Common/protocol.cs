/*
 * Two command builders fill a caller's report buffer by command name. Each writes a command code
 * into byte 1 and its argument into byte 2, and for SetMode and FLASHSelect also byte 3, taking
 * the values from the object's fields. Byte 0 and all other bytes stay as the caller set them, and
 * an unknown or differently cased name leaves the buffer unchanged.
 */
namespace Common
{
    /// <summary>
    /// 键盘命令报告（65 字节，第 0 字节为报告 ID）：按名称填写命令字节与本对象的字段
    /// </summary>
    public class protocol
    {
        public byte R_UNUSED = 0xff;
        /// <summary>1 设置模式，2 查询模式</summary>
        public byte SetType;
        public byte Mode;
        public byte R_Select;
        public byte G_Number;

        /// <summary>
        /// buf must hold at least 4 bytes for SetMode and FLASHSelect and at least 3 for the
        /// others; a shorter array throws IndexOutOfRangeException.
        /// </summary>
        public void GetProtocl(string name, byte[] buf)
        {
            switch (name)
            {
                case "SetMode"://06 类型 模式
                    buf[1] = 0x06;
                    buf[2] = SetType;
                    buf[3] = Mode;
                    break;
                case "ClearAll"://08 FF 清除全部
                    buf[1] = 0x08;
                    buf[2] = 0xff;
                    break;
                case "ClearGKey"://08 03 清除 G 键
                    buf[1] = 0x08;
                    buf[2] = 0x03;
                    break;
                case "AutoCheck"://0A 01 自检
                    buf[1] = 0x0a;
                    buf[2] = 0x01;
                    break;
                case "FLASHSelect"://09 区域 G 键号
                    buf[1] = 0x09;
                    buf[2] = R_Select;
                    buf[3] = G_Number;
                    break;
            }
        }
    }

    /// <summary>
    /// 鼠标命令报告：按名称填写命令字节；其余字段由调用者写入（字节数、模式、方向、校验和）
    /// </summary>
    public class mouseprotocl
    {
        public int ByteSum;
        public int Mouse_mode;
        public int Direction;

        /// <summary>
        /// Writes only bytes 1 and 2; ByteSum, Mouse_mode and Direction are never read here.
        /// </summary>
        public void MouseGetProtocl(string name, byte[] buf)
        {
            switch (name)
            {
                case "AskSpace"://05 01 查询宏空间
                    buf[1] = 0x05;
                    buf[2] = 0x01;
                    break;
                case "Default"://0D 01 恢复默认
                    buf[1] = 0x0d;
                    buf[2] = 0x01;
                    break;
                case "SentMouseCommand"://0E 01 鼠标命令
                    buf[1] = 0x0e;
                    buf[2] = 0x01;
                    break;
            }
        }
    }
}
