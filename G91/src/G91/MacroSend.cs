/*
 * Bundles a macro's ID, size, type, name and item list; copies of the struct still share one list.
 */
using System.Windows.Forms;
using System.Management;
using Common;
using CyUSB;

namespace G91
{
    public struct  MacroSend
    {
        public string ID;
        public string size;
        public string type;
        public System.Collections.ArrayList _mydata;
        public string name;
    }
}
