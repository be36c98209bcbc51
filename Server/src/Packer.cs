using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Server
{
    /// <summary>
    /// Builds and reads RKS packages: the firmware images of an RK robot in one file. Layout
    /// (little-endian): "RKS1", package name and version (length-prefixed strings), the number of
    /// images, one 40-byte entry per image (target, STM32 flag, size, CRC, major, minor, patch,
    /// flash-buffer offset, target offset, start of the image in the package), then the images.
    /// </summary>
    public static class Packer
    {
        private const string RKS_MAGIC = "RKS1";

        public class Fw_file
        {
            public int target;
            public int STM32;
            public int size;
            public uint crc;
            public int major;
            public int minor;
            public int patch;
            public int fbuff_offset;
            public int target_offset;
            public int start_addr;
        }

        /// <summary>
        /// Writes the package of the given images to rks_path. An image's CRC is the STM32 CRC
        /// that the robot reports for it once it is transferred.
        /// </summary>
        public static void CreateRKSFile(List<GlobalVariables.PackerFile> packer_files, string rks_path, string package_name, string package_version)
        {
            List<byte[]> images = packer_files.Select(f => File.ReadAllBytes(f.BinFilePath)).ToList();
            using (BinaryWriter writer = new BinaryWriter(File.Create(rks_path)))
            {
                writer.Write(Encoding.ASCII.GetBytes(RKS_MAGIC));
                writer.Write(package_name);
                writer.Write(package_version);
                writer.Write(packer_files.Count);
                int start_addr = (int)writer.BaseStream.Position + packer_files.Count * 40;
                for (int i = 0; i < packer_files.Count; i++)
                {
                    int crc_place = 0;
                    List<int> crc_calc = new List<int>();
                    uint crc = new RkSoftwareProgrammerCrc(0x04C11DB7, 0xFFFFFFFF).Crc_compute(images[i], ref crc_place, ref crc_calc, "stm32fast", "big");
                    foreach (int value in new int[] { (int)packer_files[i].Target, packer_files[i].Mcu == "STM32" ? 1 : 0, images[i].Length, (int)crc,
                        packer_files[i].Version_major, packer_files[i].Version_minor, packer_files[i].Version_patch,
                        packer_files[i].Fbuff_offset, packer_files[i].Target_offset, start_addr })
                        writer.Write(value);
                    start_addr += images[i].Length;
                }
                foreach (byte[] image in images)
                    writer.Write(image);
            }
        }

        /// <summary>
        /// The image entries of a package; an empty list when the data is no RKS package.
        /// </summary>
        public static List<Fw_file> Unpack_fw_info(byte[] rks_data)
        {
            List<Fw_file> files = new List<Fw_file>();
            try
            {
                using (BinaryReader reader = new BinaryReader(new MemoryStream(rks_data)))
                {
                    if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != RKS_MAGIC)
                        return files;
                    reader.ReadString();
                    reader.ReadString();
                    int count = reader.ReadInt32();
                    for (int i = 0; i < count; i++)
                        files.Add(new Fw_file
                        {
                            target = reader.ReadInt32(), STM32 = reader.ReadInt32(), size = reader.ReadInt32(), crc = reader.ReadUInt32(),
                            major = reader.ReadInt32(), minor = reader.ReadInt32(), patch = reader.ReadInt32(),
                            fbuff_offset = reader.ReadInt32(), target_offset = reader.ReadInt32(), start_addr = reader.ReadInt32()
                        });
                }
            }
            catch (EndOfStreamException)
            {
                files.Clear();
            }
            return files;
        }

        /// <summary>
        /// Converts an Intel HEX file to a .bin beside it (same name), from its lowest to its
        /// highest address; gaps are 0xFF (erased flash).
        /// </summary>
        public static void Convert_hex_file_to_bin_file(string hex_path)
        {
            SortedDictionary<uint, byte> memory = new SortedDictionary<uint, byte>();
            uint base_address = 0;
            foreach (string line in File.ReadAllLines(hex_path).Where(l => l.StartsWith(":")))
            {
                byte[] record = Enumerable.Range(0, (line.Trim().Length - 1) / 2)
                    .Select(i => byte.Parse(line.Substring(1 + 2 * i, 2), NumberStyles.HexNumber)).ToArray();
                int type = record[3];
                if (type == 0)
                    for (int i = 0; i < record[0]; i++)
                        memory[base_address + (uint)((record[1] << 8) | record[2]) + (uint)i] = record[4 + i];
                else if (type == 2)
                    base_address = (uint)((record[4] << 8) | record[5]) << 4;
                else if (type == 4)
                    base_address = (uint)((record[4] << 8) | record[5]) << 16;
                else if (type == 1)
                    break;
            }
            uint first = memory.Count == 0 ? 0 : memory.Keys.First();
            byte[] bin = new byte[memory.Count == 0 ? 0 : memory.Keys.Last() - first + 1];
            for (int i = 0; i < bin.Length; i++)
                bin[i] = 0xFF;
            foreach (var item in memory)
                bin[item.Key - first] = item.Value;
            File.WriteAllBytes(Path.ChangeExtension(hex_path, ".bin"), bin);
        }
    }
}
