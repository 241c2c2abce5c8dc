// 替身（stand-in）：G91 鼠标。它记住收到的一切（宏及其 ID、名称字节和数据、按键关联、灵敏度），
// 只按这些内容作答，不认识的命令记下后不予理会。
// 环境变量 G91_MOUSE 决定开机时的状态：attached 接着普通鼠标，bootloader 接着处于引导程序
// （固件升级）模式的鼠标，其余或未设置为未接。
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace CyUSB
{
    public class G91Mouse
    {
        public const int VendorID = 0x04B4;
        public const int NormalProductID = 0x0091;
        public const int BootloaderProductID = 0xB091;

        // 引导程序的命令与状态
        public const byte BL_ENTER = 0x38;
        public const byte BL_WRITE = 0x39;
        public const byte BL_EXIT = 0x3B;
        public const byte BL_OK = 0x00;
        public const byte BL_NOT_ENTERED = 0x0A;
        public const byte BL_OUT_OF_ORDER = 0x0B;
        public const byte BL_BAD_CHECKSUM = 0x0C;
        public const int BL_BLOCK_SIZE = 32;

        /// <summary>总线上的鼠标（测试可以换上一只新的）</summary>
        public static G91Mouse Device = new G91Mouse(Environment.GetEnvironmentVariable("G91_MOUSE"));

        private class Macro
        {
            public int Address;
            public int Size;
            public bool Closed;
            public readonly List<byte> Bytes = new List<byte>();
        }

        private readonly object sync = new object();
        private readonly BlockingCollection<byte[]> replies = new BlockingCollection<byte[]>();
        private readonly SortedDictionary<byte, Macro> macros = new SortedDictionary<byte, Macro>();
        private string mode;
        private int nextAddress;
        private int nextBlock = -1;

        /// <summary>鼠标收到的每一份报告，按到达顺序</summary>
        public readonly List<byte[]> Received = new List<byte[]>();
        /// <summary>按键序号到 [键值, 附加值]</summary>
        public readonly Dictionary<int, byte[]> Relations = new Dictionary<int, byte[]>();
        /// <summary>0B 01 命令带来的六个字节</summary>
        public byte[] Sensitivity = new byte[0];
        /// <summary>引导程序写入的固件块</summary>
        public readonly List<byte[]> Flash = new List<byte[]>();

        public G91Mouse(string mode)
        {
            Mode = mode;
        }

        /// <summary>attached、bootloader 或其他（未接）</summary>
        public string Mode
        {
            get { return mode; }
            set
            {
                lock (sync)
                {
                    mode = value;
                    byte[] stale;
                    while (replies.TryTake(out stale)) { }
                }
            }
        }

        public bool IsAttached
        {
            get { return mode == "attached" || mode == "bootloader"; }
        }

        public int ProductID
        {
            get { return mode == "bootloader" ? BootloaderProductID : NormalProductID; }
        }

        public string Path
        {
            get { return string.Format("\\\\?\\hid#vid_{0:x4}&pid_{1:x4}#g91", VendorID, ProductID); }
        }

        public bool TryRead(byte[] report, int timeout)
        {
            byte[] reply;
            if (!replies.TryTake(out reply, timeout))
                return false;
            Array.Copy(reply, report, Math.Min(reply.Length, report.Length));
            return true;
        }

        public void Receive(byte[] r)
        {
            lock (sync)
            {
                Received.Add(r);
                if (mode == "bootloader")
                    Bootloader(r);
                else
                    Normal(r);
            }
        }

        private void Reply(params byte[] head)
        {
            byte[] report = new byte[65];
            Array.Copy(head, 0, report, 1, head.Length);
            replies.Add(report);
        }

        private void Normal(byte[] r)
        {
            Macro m;
            switch (r[1])
            {
                case 0x07:
                    if (r[2] == 0x02)
                        ReplyMacroList();
                    else if (r[2] == 0x01)
                        ReplyMacroData(r[3]);
                    break;
                case 0x08:
                    if (r[2] == 0x01)
                        Relations.Clear();
                    else if (r[2] == 0x02)
                    {
                        macros.Clear();
                        nextAddress = 0;
                    }
                    break;
                case 0x01:
                    // 01 01 id hi lo：为宏 id 分配 size 字节，答复起始地址
                    m = new Macro { Address = nextAddress, Size = (r[4] << 8) | r[5] };
                    macros[r[3]] = m;
                    nextAddress += m.Size;
                    Reply(0x01, 0x01, r[3], (byte)(m.Address >> 8), (byte)m.Address);
                    break;
                case 0x02:
                    // 02 id hi lo len data：只接受写在该宏下一个地址、且不超出其空间的数据，
                    // 答复下一个地址；len 为 0 时宏写完
                    int addr = (r[3] << 8) | r[4];
                    int next = 0;
                    if (macros.TryGetValue(r[2], out m) && !m.Closed)
                    {
                        next = m.Address + m.Bytes.Count;
                        if (addr == next && m.Bytes.Count + r[5] <= m.Size)
                        {
                            m.Bytes.AddRange(r.Skip(6).Take(r[5]));
                            m.Closed = r[5] == 0;
                            next += r[5];
                        }
                    }
                    Reply(0x02, r[2], (byte)(next >> 8), (byte)next);
                    break;
                case 0x03:
                    macros.Remove(r[2]);
                    break;
                case 0x04:
                    if (r[2] == 0x01)
                        Relations[r[3]] = new byte[] { r[4], r[5] };
                    break;
                case 0x0B:
                    if (r[2] == 0x01)
                        Sensitivity = r.Skip(3).Take(6).ToArray();
                    break;
            }
        }

        /// <summary>
        /// 每个写完的宏一份报告：07 02 总数 序号 id 类型 大小(高,低) 名称 30 字节；没有宏时只答总数 0
        /// </summary>
        private void ReplyMacroList()
        {
            var done = macros.Where(p => p.Value.Closed && p.Value.Bytes.Count > 0).ToList();
            if (done.Count == 0)
                Reply(0x07, 0x02, 0);
            for (int i = 0; i < done.Count; i++)
            {
                Macro m = done[i].Value;
                byte[] head = new byte[38];
                head[0] = 0x07;
                head[1] = 0x02;
                head[2] = (byte)done.Count;
                head[3] = (byte)i;
                head[4] = done[i].Key;
                head[5] = m.Bytes[0];
                head[6] = (byte)(m.Size >> 8);
                head[7] = (byte)m.Size;
                m.Bytes.Skip(1).Take(30).ToArray().CopyTo(head, 8);
                Reply(head);
            }
        }

        /// <summary>
        /// 宏的名称字节和数据（不含首个类型字节），分块答复：
        /// 07 01 id 总长(高,低) 偏移(高,低) 块长 数据（每块至多 56 字节）
        /// </summary>
        private void ReplyMacroData(byte id)
        {
            Macro m;
            byte[] body = macros.TryGetValue(id, out m) ? m.Bytes.Skip(1).ToArray() : new byte[0];
            int offset = 0;
            do
            {
                int len = Math.Min(56, body.Length - offset);
                byte[] head = new byte[8 + len];
                head[0] = 0x07;
                head[1] = 0x01;
                head[2] = id;
                head[3] = (byte)(body.Length >> 8);
                head[4] = (byte)body.Length;
                head[5] = (byte)(offset >> 8);
                head[6] = (byte)offset;
                head[7] = (byte)len;
                Array.Copy(body, offset, head, 8, len);
                Reply(head);
                offset += len;
            } while (offset < body.Length);
        }

        /// <summary>
        /// 引导程序：进入后按序号 0、1、2… 接收 32 字节的固件块（校验和为块号与数据各字节之和的补码），
        /// 写过至少一块后退出，鼠标便以普通鼠标重新出现。每个包答复 命令 状态。
        /// </summary>
        private void Bootloader(byte[] r)
        {
            byte status = BL_OK;
            switch (r[1])
            {
                case BL_ENTER:
                    nextBlock = 0;
                    Flash.Clear();
                    break;
                case BL_WRITE:
                    int block = (r[2] << 8) | r[3];
                    byte[] data = r.Skip(5).Take(BL_BLOCK_SIZE).ToArray();
                    int sum = r[2] + r[3] + data.Sum(b => b) + r[5 + BL_BLOCK_SIZE];
                    if (nextBlock < 0)
                        status = BL_NOT_ENTERED;
                    else if (block != nextBlock || r[4] != BL_BLOCK_SIZE)
                        status = BL_OUT_OF_ORDER;
                    else if ((byte)sum != 0)
                        status = BL_BAD_CHECKSUM;
                    else
                    {
                        Flash.Add(data);
                        nextBlock++;
                    }
                    break;
                case BL_EXIT:
                    status = nextBlock > 0 ? BL_OK : BL_NOT_ENTERED;
                    break;
                default:
                    return;
            }
            Reply(r[1], status);
            if (r[1] == BL_EXIT && status == BL_OK)
            {
                nextBlock = -1;
                mode = "attached";
            }
        }
    }
}
