// Stand-in for NModbus (no registry serves it): building, measuring and checking Modbus PDUs
// (function code + data). The master and the device simulator both use these.
using System;

namespace Modbus.Message
{
    /// <summary>
    /// Function codes the program uses.
    /// </summary>
    public static class FunctionCodes
    {
        public const byte ReadCoils = 1;
        public const byte ReadInputs = 2;
        public const byte ReadHoldingRegisters = 3;
        public const byte ReadInputRegisters = 4;
        public const byte WriteSingleCoil = 5;
        public const byte WriteSingleRegister = 6;
        public const byte WriteMultipleCoils = 15;
        public const byte WriteMultipleRegisters = 16;
        public const byte ReadWriteMultipleRegisters = 23;

        /// <summary>
        /// Set in the function code of an exception response.
        /// </summary>
        public const byte ExceptionFlag = 0x80;
    }

    /// <summary>
    /// A PDU is a byte array: function code first, then the data, 16-bit fields big-endian.
    /// </summary>
    public static class ModbusPdu
    {
        /// <summary>
        /// Largest PDU the protocol allows.
        /// </summary>
        public const int MaxLength = 253;

        public static ushort GetUInt16(byte[] pdu, int offset)
        {
            return (ushort)((pdu[offset] << 8) | pdu[offset + 1]);
        }

        public static void PutUInt16(byte[] pdu, int offset, ushort value)
        {
            pdu[offset] = (byte)(value >> 8);
            pdu[offset + 1] = (byte)value;
        }

        #region Requests

        /// <summary>
        /// Request of functions 1 to 6: function, address, then a count (1-4) or a value (5, 6).
        /// </summary>
        public static byte[] CreateRequest(byte function, ushort address, ushort countOrValue)
        {
            byte[] pdu = new byte[5];
            pdu[0] = function;
            PutUInt16(pdu, 1, address);
            PutUInt16(pdu, 3, countOrValue);
            return pdu;
        }

        public static byte[] CreateWriteMultipleCoilsRequest(ushort startAddress, bool[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            byte[] bits = PackBits(data, 0, data.Length);
            CheckLength(6 + bits.Length);
            byte[] pdu = new byte[6 + bits.Length];
            pdu[0] = FunctionCodes.WriteMultipleCoils;
            PutUInt16(pdu, 1, startAddress);
            PutUInt16(pdu, 3, (ushort)data.Length);
            pdu[5] = (byte)bits.Length;
            Array.Copy(bits, 0, pdu, 6, bits.Length);
            return pdu;
        }

        public static byte[] CreateWriteMultipleRegistersRequest(ushort startAddress, ushort[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            CheckLength(6 + data.Length * 2);
            byte[] pdu = new byte[6 + data.Length * 2];
            pdu[0] = FunctionCodes.WriteMultipleRegisters;
            PutUInt16(pdu, 1, startAddress);
            PutUInt16(pdu, 3, (ushort)data.Length);
            pdu[5] = (byte)(data.Length * 2);
            PackRegisters(data, 0, data.Length, pdu, 6);
            return pdu;
        }

        public static byte[] CreateReadWriteMultipleRegistersRequest(ushort startReadAddress,
            ushort numberOfPointsToRead, ushort startWriteAddress, ushort[] writeData)
        {
            if (writeData == null)
            {
                throw new ArgumentNullException("writeData");
            }
            CheckLength(10 + writeData.Length * 2);
            byte[] pdu = new byte[10 + writeData.Length * 2];
            pdu[0] = FunctionCodes.ReadWriteMultipleRegisters;
            PutUInt16(pdu, 1, startReadAddress);
            PutUInt16(pdu, 3, numberOfPointsToRead);
            PutUInt16(pdu, 5, startWriteAddress);
            PutUInt16(pdu, 7, (ushort)writeData.Length);
            pdu[9] = (byte)(writeData.Length * 2);
            PackRegisters(writeData, 0, writeData.Length, pdu, 10);
            return pdu;
        }

        // A request longer than MaxLength cannot be sent at all (at most 1976 coils, 123
        // registers, or 121 registers for function 23).
        private static void CheckLength(int pduLength)
        {
            if (pduLength > MaxLength)
            {
                throw new ArgumentException("Too many values for one Modbus request.");
            }
        }

        #endregion

        #region Responses

        /// <summary>
        /// Response of functions 1 and 2: function, byte count, bits packed low bit first.
        /// </summary>
        public static byte[] CreateBitsResponse(byte function, bool[] source, int start, int count)
        {
            byte[] bits = PackBits(source, start, count);
            byte[] pdu = new byte[2 + bits.Length];
            pdu[0] = function;
            pdu[1] = (byte)bits.Length;
            Array.Copy(bits, 0, pdu, 2, bits.Length);
            return pdu;
        }

        /// <summary>
        /// Response of functions 3, 4 and 23: function, byte count, registers.
        /// </summary>
        public static byte[] CreateRegistersResponse(byte function, ushort[] source, int start, int count)
        {
            byte[] pdu = new byte[2 + count * 2];
            pdu[0] = function;
            pdu[1] = (byte)(count * 2);
            PackRegisters(source, start, count, pdu, 2);
            return pdu;
        }

        public static byte[] CreateExceptionResponse(byte function, byte exceptionCode)
        {
            return new byte[] { (byte)(function | FunctionCodes.ExceptionFlag), exceptionCode };
        }

        /// <summary>
        /// True when response is a normal (not exception) reply that fits request: same function,
        /// the byte count the request asks for, or the echo a write returns.
        /// </summary>
        public static bool IsResponseTo(byte[] request, byte[] response)
        {
            if (response == null || response.Length < 2 || response[0] != request[0])
            {
                return false;
            }
            switch (request[0])
            {
                case FunctionCodes.ReadCoils:
                case FunctionCodes.ReadInputs:
                    int bitBytes = (GetUInt16(request, 3) + 7) / 8;
                    return response[1] == bitBytes && response.Length == 2 + bitBytes;
                case FunctionCodes.ReadHoldingRegisters:
                case FunctionCodes.ReadInputRegisters:
                case FunctionCodes.ReadWriteMultipleRegisters:
                    int registerBytes = GetUInt16(request, 3) * 2;
                    return response[1] == registerBytes && response.Length == 2 + registerBytes;
                case FunctionCodes.WriteSingleCoil:
                case FunctionCodes.WriteSingleRegister:
                case FunctionCodes.WriteMultipleCoils:
                case FunctionCodes.WriteMultipleRegisters:
                    // Writes echo the address and the value or count.
                    if (response.Length != 5)
                    {
                        return false;
                    }
                    for (int i = 1; i < 5; i++)
                    {
                        if (response[i] != request[i])
                        {
                            return false;
                        }
                    }
                    return true;
                default:
                    return false;
            }
        }

        #endregion

        #region Frame lengths (RTU has no length field)

        /// <summary>
        /// Length of the request PDU at buffer[offset], given the first available bytes of it.
        /// When the result is larger than available, read up to it and ask again (the byte count
        /// of functions 15, 16 and 23 decides the rest). -1 for an unknown function.
        /// </summary>
        public static int GetRequestLength(byte[] buffer, int offset, int available)
        {
            if (available < 1)
            {
                return 1;
            }
            switch (buffer[offset])
            {
                case FunctionCodes.ReadCoils:
                case FunctionCodes.ReadInputs:
                case FunctionCodes.ReadHoldingRegisters:
                case FunctionCodes.ReadInputRegisters:
                case FunctionCodes.WriteSingleCoil:
                case FunctionCodes.WriteSingleRegister:
                    return 5;
                case FunctionCodes.WriteMultipleCoils:
                case FunctionCodes.WriteMultipleRegisters:
                    return available < 6 ? 6 : 6 + buffer[offset + 5];
                case FunctionCodes.ReadWriteMultipleRegisters:
                    return available < 10 ? 10 : 10 + buffer[offset + 9];
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Length of the response PDU at buffer[offset], used like GetRequestLength.
        /// </summary>
        public static int GetResponseLength(byte[] buffer, int offset, int available)
        {
            if (available < 1)
            {
                return 1;
            }
            byte function = buffer[offset];
            if ((function & FunctionCodes.ExceptionFlag) != 0)
            {
                return 2;
            }
            switch (function)
            {
                case FunctionCodes.ReadCoils:
                case FunctionCodes.ReadInputs:
                case FunctionCodes.ReadHoldingRegisters:
                case FunctionCodes.ReadInputRegisters:
                case FunctionCodes.ReadWriteMultipleRegisters:
                    return available < 2 ? 2 : 2 + buffer[offset + 1];
                case FunctionCodes.WriteSingleCoil:
                case FunctionCodes.WriteSingleRegister:
                case FunctionCodes.WriteMultipleCoils:
                case FunctionCodes.WriteMultipleRegisters:
                    return 5;
                default:
                    return -1;
            }
        }

        #endregion

        #region Packing

        /// <summary>
        /// Packs count bits, eight a byte, the first bit in the lowest bit of the first byte.
        /// </summary>
        public static byte[] PackBits(bool[] source, int start, int count)
        {
            byte[] bytes = new byte[(count + 7) / 8];
            for (int i = 0; i < count; i++)
            {
                if (source[start + i])
                {
                    bytes[i / 8] |= (byte)(1 << (i % 8));
                }
            }
            return bytes;
        }

        public static bool[] UnpackBits(byte[] data, int offset, int count)
        {
            bool[] bits = new bool[count];
            for (int i = 0; i < count; i++)
            {
                bits[i] = (data[offset + i / 8] & (1 << (i % 8))) != 0;
            }
            return bits;
        }

        /// <summary>
        /// Writes count registers from source[start] into target at offset, high byte first.
        /// </summary>
        public static void PackRegisters(ushort[] source, int start, int count, byte[] target, int offset)
        {
            for (int i = 0; i < count; i++)
            {
                PutUInt16(target, offset + i * 2, source[start + i]);
            }
        }

        public static ushort[] UnpackRegisters(byte[] data, int offset, int count)
        {
            ushort[] registers = new ushort[count];
            for (int i = 0; i < count; i++)
            {
                registers[i] = GetUInt16(data, offset + i * 2);
            }
            return registers;
        }

        #endregion
    }
}
