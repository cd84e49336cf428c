// Stand-in for NModbus (no registry serves it): Modbus TCP (MBAP header) and Modbus RTU
// (address, PDU, CRC-16) framing, shared by the master and the device simulator.
using System;
using System.IO;
using Modbus.Utility;

namespace Modbus.Message
{
    /// <summary>
    /// Modbus TCP frame: transaction id, protocol id 0, length (unit id + PDU), unit id, PDU.
    /// </summary>
    public static class TcpFrame
    {
        public const int HeaderLength = 7;

        public static byte[] Create(ushort transactionId, byte unitId, byte[] pdu)
        {
            byte[] frame = new byte[HeaderLength + pdu.Length];
            ModbusPdu.PutUInt16(frame, 0, transactionId);
            ModbusPdu.PutUInt16(frame, 2, 0);
            ModbusPdu.PutUInt16(frame, 4, (ushort)(pdu.Length + 1));
            frame[6] = unitId;
            Array.Copy(pdu, 0, frame, HeaderLength, pdu.Length);
            return frame;
        }

        /// <summary>
        /// Reads one frame and returns its PDU. Throws IOException "Read resulted in 0 bytes
        /// returned." when the peer has closed the connection, and IOException on a header that is
        /// not Modbus TCP.
        /// </summary>
        public static byte[] Read(Stream stream, out ushort transactionId, out byte unitId)
        {
            byte[] header = new byte[HeaderLength];
            StreamUtility.ReadExactly(stream, header, 0, HeaderLength);
            transactionId = ModbusPdu.GetUInt16(header, 0);
            ushort protocolId = ModbusPdu.GetUInt16(header, 2);
            int length = ModbusPdu.GetUInt16(header, 4);
            unitId = header[6];
            if (protocolId != 0 || length < 2 || length > ModbusPdu.MaxLength + 1)
            {
                throw new IOException("Invalid Modbus TCP header.");
            }
            byte[] pdu = new byte[length - 1];
            StreamUtility.ReadExactly(stream, pdu, 0, pdu.Length);
            return pdu;
        }
    }

    /// <summary>
    /// Modbus RTU frame: address, PDU, CRC-16 low byte first. RTU has no length field, so the
    /// length comes from the function code (ModbusPdu.GetRequestLength / GetResponseLength).
    /// </summary>
    public static class RtuFrame
    {
        public const int MaxLength = 256;

        public static byte[] Create(byte address, byte[] pdu)
        {
            byte[] frame = new byte[1 + pdu.Length + 2];
            frame[0] = address;
            Array.Copy(pdu, 0, frame, 1, pdu.Length);
            ushort crc = ModbusUtility.CalculateCrc(frame, 0, frame.Length - 2);
            frame[frame.Length - 2] = (byte)crc;
            frame[frame.Length - 1] = (byte)(crc >> 8);
            return frame;
        }

        /// <summary>
        /// Reads one request frame (device side). Returns its PDU, or null when the CRC is wrong.
        /// </summary>
        public static byte[] ReadRequest(Stream stream, out byte address)
        {
            return Read(stream, ModbusPdu.GetRequestLength, out address);
        }

        /// <summary>
        /// Reads one response frame (master side). Returns its PDU, or null when the CRC is wrong.
        /// </summary>
        public static byte[] ReadResponse(Stream stream, out byte address)
        {
            return Read(stream, ModbusPdu.GetResponseLength, out address);
        }

        private static byte[] Read(Stream stream, Func<byte[], int, int, int> pduLength, out byte address)
        {
            byte[] frame = new byte[MaxLength];
            // Address and function code, then as much as the function code says.
            StreamUtility.ReadExactly(stream, frame, 0, 2);
            address = frame[0];
            int have = 1;
            int need = pduLength(frame, 1, have);
            while (need > have && 1 + need + 2 <= MaxLength)
            {
                StreamUtility.ReadExactly(stream, frame, 1 + have, need - have);
                have = need;
                need = pduLength(frame, 1, have);
            }
            int frameLength;
            if (need < 0)
            {
                // Unknown function: the frame is what arrives until the line goes quiet.
                frameLength = 2 + ReadUntilQuiet(stream, frame, 2);
            }
            else if (1 + need + 2 > MaxLength)
            {
                return null;
            }
            else
            {
                StreamUtility.ReadExactly(stream, frame, 1 + need, 2);
                frameLength = 1 + need + 2;
            }
            if (frameLength < 4)
            {
                return null;
            }
            ushort crc = ModbusUtility.CalculateCrc(frame, 0, frameLength - 2);
            if (frame[frameLength - 2] != (byte)crc || frame[frameLength - 1] != (byte)(crc >> 8))
            {
                return null;
            }
            byte[] pdu = new byte[frameLength - 3];
            Array.Copy(frame, 1, pdu, 0, pdu.Length);
            return pdu;
        }

        // Reads until the stream's read timeout passes without data; returns the bytes read.
        private static int ReadUntilQuiet(Stream stream, byte[] buffer, int offset)
        {
            int total = 0;
            try
            {
                while (offset + total < buffer.Length)
                {
                    int n = stream.Read(buffer, offset + total, buffer.Length - offset - total);
                    if (n == 0)
                    {
                        throw new IOException(StreamUtility.ZeroBytesMessage);
                    }
                    total += n;
                }
            }
            catch (TimeoutException)
            {
            }
            return total;
        }
    }

    internal static class StreamUtility
    {
        /// <summary>
        /// The program switches on this exact text to reconnect.
        /// </summary>
        public const string ZeroBytesMessage = "Read resulted in 0 bytes returned.";

        public static void ReadExactly(Stream stream, byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                int n = stream.Read(buffer, offset, count);
                if (n == 0)
                {
                    throw new IOException(ZeroBytesMessage);
                }
                offset += n;
                count -= n;
            }
        }
    }
}
