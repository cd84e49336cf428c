// Stand-in for NModbus (no registry serves it): the word and CRC helpers the program and the
// RTU framing use.
using System;

namespace Modbus.Utility
{
    public static class ModbusUtility
    {
        /// <summary>
        /// Joins two registers into a 32-bit value, high word first: GetUInt32(1, 2) == 65538.
        /// </summary>
        public static uint GetUInt32(ushort highOrderValue, ushort lowOrderValue)
        {
            return ((uint)highOrderValue << 16) | lowOrderValue;
        }

        /// <summary>
        /// Modbus RTU CRC-16 (polynomial 0xA001 reflected, initial value 0xFFFF) over
        /// data[offset .. offset + count - 1]. On the wire the low byte goes first.
        /// </summary>
        public static ushort CalculateCrc(byte[] data, int offset, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    if ((crc & 0x0001) != 0)
                    {
                        crc = (ushort)((crc >> 1) ^ 0xA001);
                    }
                    else
                    {
                        crc >>= 1;
                    }
                }
            }
            return crc;
        }
    }
}
