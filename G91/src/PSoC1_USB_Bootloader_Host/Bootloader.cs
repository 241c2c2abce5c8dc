/*
 * Runs the six upgrade steps in order, stops at the first failure, and sends all USB traffic
 * through the ITransport given to the constructor. Send places each command at byte 1 of a zeroed
 * packet and accepts a reply only when it echoes that command. Once connected, the transport is
 * always disconnected in the finally block, even when a later step fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PSoC1_USB_Bootloader_Host
{
    /// <summary>
    /// 按 Steps 的顺序升级固件。DLD 文件每行一块：块号（2 字节）、32 字节数据、校验和（这 35 个字节
    /// 之和为 0），共 70 个十六进制字符，块号从 0 起连续。
    /// 每个包为 65 字节报告：进入 [1]=0x38；写块 [1]=0x39 [2,3]=块号 [4]=32 [5..36]=数据 [37]=校验和；
    /// 退出 [1]=0x3B。设备答复 [1]=命令 [2]=状态，0 为成功。
    /// 每步结束时 OnStatusChange 给出 { bool 成功, 该步的结果 }。
    /// </summary>
    public class Bootloader : IBootloader
    {
        public const byte ENTER = 0x38;
        public const byte WRITE = 0x39;
        public const byte EXIT = 0x3B;
        public const int BLOCK_SIZE = 32;

        private readonly ITransport transport;

        public event UpdatingStatusHandler OnStatusChange;
        /// <summary>
        /// Optional trace of each raw packet sent and each reply received; with no subscriber,
        /// nothing is traced.
        /// </summary>
        public event UpdatingPacketsHandler OnSendPacket;

        public Bootloader(ITransport transport)
        {
            this.transport = transport;
        }

        /// <summary>
        /// 返回成功完成的步骤数：6 为升级成功；小于 6 时，值为 n 即 (Steps)n 这一步失败，升级就此停止。
        /// </summary>
        public int UpdateFirmware(string filePath, string devicePath)
        {
            List<byte[]> blocks;
            try
            {
                blocks = ParseDLD(filePath);
            }
            catch (Exception ex)
            {
                // Parse errors return before the device is touched.
                return Report(Steps.PARSEDDLD, false, ex.Message);
            }
            Report(Steps.PARSEDDLD, true, blocks.Count);
            if (!transport.ConnectToUSBDevice(devicePath))
                return Report(Steps.CONNECTTOUSB, false, devicePath);
            Report(Steps.CONNECTTOUSB, true, devicePath);
            try
            {
                byte status = Send(new byte[] { ENTER });
                if (status != 0)
                    return Report(Steps.ENTERBOOTLOADER, false, status);
                Report(Steps.ENTERBOOTLOADER, true, status);
                foreach (byte[] block in blocks)
                {
                    // Builds a 37-byte command: WRITE, the two block-number bytes and the length
                    // 32, then Skip(2) adds the 32 data bytes and the checksum, so the command
                    // lands at packet bytes 1 to 37.
                    status = Send(new byte[] { WRITE, block[0], block[1], BLOCK_SIZE }.Concat(block.Skip(2)).ToArray());
                    if (status != 0)
                        return Report(Steps.PROGRAM, false, status);
                }
                Report(Steps.PROGRAM, true, blocks.Count);
                status = Send(new byte[] { EXIT });
                if (status != 0)
                    return Report(Steps.EXITBOOTLOADER, false, status);
                Report(Steps.EXITBOOTLOADER, true, status);
            }
            finally
            {
                // Also runs on the early returns above, so the device is released after an enter,
                // write or exit failure; those paths report no disconnect step.
                transport.DisconnectFromUSBDevice();
            }
            Report(Steps.DISCONNECTFROMUSB, true, devicePath);
            return 6;
        }

        /// <summary>
        /// 报告一步的结果，返回这一步之前完成的步骤数（成功时再加一）
        /// </summary>
        private int Report(Steps step, bool ok, object result)
        {
            if (OnStatusChange != null)
                OnStatusChange(step, new object[] { ok, result });
            return (int)step + (ok ? 1 : 0);
        }

        /// <summary>
        /// 发出一个命令包并读回状态包，返回状态（收发失败为 0xFF）
        /// </summary>
        private byte Send(byte[] command)
        {
            byte[] packet = new byte[65];
            // Byte 0, the report ID, stays 0, and the bytes after the command stay as zero
            // padding.
            command.CopyTo(packet, 1);
            if (OnSendPacket != null)
                OnSendPacket(Packets.OUT, packet);
            byte[] reply;
            // A failed write skips the read. 0xFF is nonzero, so callers treat it as a failed
            // step.
            if (!transport.WriteData(ref packet) || !transport.ReadData(out reply))
                return 0xFF;
            if (OnSendPacket != null)
                OnSendPacket(Packets.IN, reply);
            return reply[1] == command[0] ? reply[2] : (byte)0xFF;
        }

        /// <summary>
        /// 每块为 块号(2) + 数据(32) + 校验和(1) 共 35 字节
        /// </summary>
        public static List<byte[]> ParseDLD(string filePath)
        {
            List<byte[]> blocks = new List<byte[]>();
            foreach (string text in File.ReadAllLines(filePath))
            {
                // Trimming drops spaces and line endings; blank lines are skipped and do not count
                // as blocks.
                string line = text.Trim();
                if (line.Length == 0)
                    continue;
                if (line.Length != 2 * (BLOCK_SIZE + 3))
                    throw new FormatException("第 " + (blocks.Count + 1) + " 块长度不对");
                byte[] block = new byte[BLOCK_SIZE + 3];
                for (int i = 0; i < block.Length; i++)
                    block[i] = Convert.ToByte(line.Substring(2 * i, 2), 16);
                // The byte cast keeps the sum modulo 256, so bytes adding up to 0x100 or 0x300
                // both pass. The big-endian block number must equal the number of blocks read so
                // far: 0000 on the first line, 0001 on the second.
                if ((byte)block.Sum(b => b) != 0 || ((block[0] << 8) | block[1]) != blocks.Count)
                    throw new FormatException("第 " + (blocks.Count + 1) + " 块校验失败");
                blocks.Add(block);
            }
            // A file containing only blank lines fails here.
            if (blocks.Count == 0)
                throw new FormatException("没有固件块");
            return blocks;
        }
    }
}
