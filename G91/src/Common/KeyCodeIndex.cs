using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// 按键表：序号到 USB HID 用法码（keycode_table），用法码到键名（myDictionary）
    /// </summary>
    public static class KeyCodeIndex
    {
        /// <summary>
        /// Index order follows the order of the calls below, so inserting a key shifts every later
        /// index.
        /// </summary>
        public static readonly byte[] keycode_table;
        public static readonly Dictionary<int, string> myDictionary = new Dictionary<int, string>();

        static KeyCodeIndex()
        {
            List<byte> codes = new List<byte>();
            List<string> names = new List<string>();
            for (int i = 0; i < 26; i++)//A..Z
            {
                codes.Add((byte)(0x04 + i));
                names.Add(((char)('A' + i)).ToString());
            }
            // Usages 0x1E to 0x27 are 1 to 9 and then 0, hence (i + 1) % 10: i = 9 gives 0.
            for (int i = 0; i < 10; i++)//1..9 0
            {
                codes.Add((byte)(0x1e + i));
                names.Add(((i + 1) % 10).ToString());
            }
            // These 18 names cover 0x28 to 0x39; 0x31 and 0x32 both get the name "\".
            Add(codes, names, 0x28, "Enter", "Esc", "Backspace", "Tab", "Space", "-", "=", "[", "]", "\\", "\\", ";", "'", "`", ",", ".", "/", "CapsLock");
            for (int i = 0; i < 12; i++)//F1..F12
            {
                codes.Add((byte)(0x3a + i));
                names.Add("F" + (i + 1));
            }
            // These 30 names cover 0x46 to 0x63.
            Add(codes, names, 0x46, "PrintScreen", "ScrollLock", "Pause", "Insert", "Home", "PageUp", "Delete", "End", "PageDown", "Right", "Left", "Down", "Up",
                "NumLock", "Num/", "Num*", "Num-", "Num+", "NumEnter", "Num1", "Num2", "Num3", "Num4", "Num5", "Num6", "Num7", "Num8", "Num9", "Num0", "Num.");
            Add(codes, names, 0x65, "Menu");
            Add(codes, names, 0x8b, "RunMenu");
            Add(codes, names, 0xe0, "LCtrl", "LShift", "LAlt", "LWin", "RCtrl", "RShift", "RAlt", "RWin");
            keycode_table = codes.ToArray();
            for (int i = 0; i < codes.Count; i++)
                myDictionary[codes[i]] = names[i];
        }

        /// <summary>
        /// 从 first 起连续的用法码依次取名
        /// </summary>
        private static void Add(List<byte> codes, List<string> names, int first, params string[] keyNames)
        {
            for (int i = 0; i < keyNames.Length; i++)
            {
                codes.Add((byte)(first + i));
                names.Add(keyNames[i]);
            }
        }

        /// <summary>
        /// 用法码在表中的序号，不在表中时为 -1
        /// </summary>
        public static int CodeToIndex(byte code)
        {
            // This is a linear search over the whole table.
            return System.Array.IndexOf(keycode_table, code);
        }
    }
}
