/*
 * Holds one macro entry's ID, power type, size and name, plus two static lists shared program-wide
 * for macros read back from the mouse.
 */
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// 从鼠标读回的宏：宏列表，以及最近读到的一个宏的数据（十进制字节串，不含 30 字节名称）
    /// </summary>
    public class MacroNameList
    {
        public int MacroID;
        public int PowerType;
        public int Size;
        public string Name;

        public static List<MacroNameList> myMouseMacroName = new List<MacroNameList>();
        public static List<string> myMouseMacroData = new List<string>();
    }
}
