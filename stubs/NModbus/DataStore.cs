// Stand-in for NModbus (no registry serves it): the device's memory, used by the device
// simulator to answer requests.
using System;
using Modbus.Message;

namespace Modbus.Data
{
    /// <summary>
    /// Start and count of holding registers just written.
    /// </summary>
    public class RegistersWrittenEventArgs : EventArgs
    {
        public RegistersWrittenEventArgs(ushort startAddress, int count)
        {
            StartAddress = startAddress;
            Count = count;
        }

        public ushort StartAddress { get; private set; }

        public int Count { get; private set; }
    }

    /// <summary>
    /// 65536 coils, discrete inputs, holding registers and input registers, and the execution of
    /// one request PDU against them. Requests run one at a time under SyncRoot.
    /// </summary>
    public class DataStore
    {
        public const int Size = 65536;

        // Exception codes
        private const byte IllegalFunction = 1;
        private const byte IllegalDataAddress = 2;
        private const byte IllegalDataValue = 3;

        // Protocol limits on counts
        private const int MaxReadBits = 2000;
        private const int MaxWriteBits = 1968;
        private const int MaxReadRegisters = 125;
        private const int MaxWriteRegisters = 123;
        private const int MaxReadWriteWriteRegisters = 121;

        public DataStore()
        {
            Coils = new bool[Size];
            InputDiscretes = new bool[Size];
            HoldingRegisters = new ushort[Size];
            InputRegisters = new ushort[Size];
            SyncRoot = new object();
        }

        /// <summary>
        /// Each table is a plain array indexed directly by the Modbus address, so address 0 is
        /// element 0. NModbus instead keeps its tables in ModbusDataCollection objects that hold a
        /// placeholder at index 0 and put address N at index N + 1, so code moved between the two
        /// must shift indexes by one.
        /// </summary>
        public bool[] Coils { get; private set; }

        public bool[] InputDiscretes { get; private set; }

        public ushort[] HoldingRegisters { get; private set; }

        public ushort[] InputRegisters { get; private set; }

        /// <summary>
        /// Held while a request runs; lock it to change memory between requests.
        /// </summary>
        public object SyncRoot { get; private set; }

        /// <summary>
        /// Raised after holding registers are written (functions 6, 16 and 23), inside the
        /// request, so a handler's changes are seen by the read part of function 23.
        /// </summary>
        public event EventHandler<RegistersWrittenEventArgs> HoldingRegistersWritten;

        /// <summary>
        /// Executes one request PDU and returns the response PDU (an exception response for an
        /// unknown function, a bad count or an address range past 65535).
        /// </summary>
        public byte[] Execute(byte[] request)
        {
            // The length must be the one the function code and byte count give.
            int length = ModbusPdu.GetRequestLength(request, 0, request.Length);
            if (length < 0)
            {
                return ModbusPdu.CreateExceptionResponse(request[0], IllegalFunction);
            }
            if (request.Length != length)
            {
                return ModbusPdu.CreateExceptionResponse(request[0], IllegalDataValue);
            }
            lock (SyncRoot)
            {
                switch (request[0])
                {
                    case FunctionCodes.ReadCoils:
                        return ReadBits(request, Coils);
                    case FunctionCodes.ReadInputs:
                        return ReadBits(request, InputDiscretes);
                    case FunctionCodes.ReadHoldingRegisters:
                        return ReadRegisters(request, HoldingRegisters);
                    case FunctionCodes.ReadInputRegisters:
                        return ReadRegisters(request, InputRegisters);
                    case FunctionCodes.WriteSingleCoil:
                        return WriteSingleCoil(request);
                    case FunctionCodes.WriteSingleRegister:
                        return WriteSingleRegister(request);
                    case FunctionCodes.WriteMultipleCoils:
                        return WriteMultipleCoils(request);
                    case FunctionCodes.WriteMultipleRegisters:
                        return WriteMultipleRegisters(request);
                    case FunctionCodes.ReadWriteMultipleRegisters:
                        return ReadWriteMultipleRegisters(request);
                    default:
                        return ModbusPdu.CreateExceptionResponse(request[0], IllegalFunction);
                }
            }
        }

        private byte[] ReadBits(byte[] request, bool[] table)
        {
            ushort start = ModbusPdu.GetUInt16(request, 1);
            int count = ModbusPdu.GetUInt16(request, 3);
            byte error = CheckRange(start, count, MaxReadBits);
            if (error != 0)
            {
                return ModbusPdu.CreateExceptionResponse(request[0], error);
            }
            return ModbusPdu.CreateBitsResponse(request[0], table, start, count);
        }

        private byte[] ReadRegisters(byte[] request, ushort[] table)
        {
            ushort start = ModbusPdu.GetUInt16(request, 1);
            int count = ModbusPdu.GetUInt16(request, 3);
            byte error = CheckRange(start, count, MaxReadRegisters);
            if (error != 0)
            {
                return ModbusPdu.CreateExceptionResponse(request[0], error);
            }
            return ModbusPdu.CreateRegistersResponse(request[0], table, start, count);
        }

        private byte[] WriteSingleCoil(byte[] request)
        {
            ushort value = ModbusPdu.GetUInt16(request, 3);
            if (value != 0xFF00 && value != 0x0000)
            {
                return ModbusPdu.CreateExceptionResponse(request[0], IllegalDataValue);
            }
            Coils[ModbusPdu.GetUInt16(request, 1)] = value == 0xFF00;
            return request;
        }

        private byte[] WriteSingleRegister(byte[] request)
        {
            ushort address = ModbusPdu.GetUInt16(request, 1);
            HoldingRegisters[address] = ModbusPdu.GetUInt16(request, 3);
            OnHoldingRegistersWritten(address, 1);
            return request;
        }

        private byte[] WriteMultipleCoils(byte[] request)
        {
            ushort start = ModbusPdu.GetUInt16(request, 1);
            int count = ModbusPdu.GetUInt16(request, 3);
            if (request[5] != (count + 7) / 8)
            {
                return ModbusPdu.CreateExceptionResponse(request[0], IllegalDataValue);
            }
            byte error = CheckRange(start, count, MaxWriteBits);
            if (error != 0)
            {
                return ModbusPdu.CreateExceptionResponse(request[0], error);
            }
            bool[] bits = ModbusPdu.UnpackBits(request, 6, count);
            Array.Copy(bits, 0, Coils, start, count);
            return WriteEcho(request);
        }

        private byte[] WriteMultipleRegisters(byte[] request)
        {
            ushort start = ModbusPdu.GetUInt16(request, 1);
            int count = ModbusPdu.GetUInt16(request, 3);
            if (request[5] != count * 2)
            {
                return ModbusPdu.CreateExceptionResponse(request[0], IllegalDataValue);
            }
            byte error = CheckRange(start, count, MaxWriteRegisters);
            if (error != 0)
            {
                return ModbusPdu.CreateExceptionResponse(request[0], error);
            }
            ushort[] values = ModbusPdu.UnpackRegisters(request, 6, count);
            Array.Copy(values, 0, HoldingRegisters, start, count);
            OnHoldingRegistersWritten(start, count);
            return WriteEcho(request);
        }

        // Writes first, then reads, as the Modbus spec orders function 23.
        private byte[] ReadWriteMultipleRegisters(byte[] request)
        {
            ushort readStart = ModbusPdu.GetUInt16(request, 1);
            int readCount = ModbusPdu.GetUInt16(request, 3);
            ushort writeStart = ModbusPdu.GetUInt16(request, 5);
            int writeCount = ModbusPdu.GetUInt16(request, 7);
            if (request[9] != writeCount * 2)
            {
                return ModbusPdu.CreateExceptionResponse(request[0], IllegalDataValue);
            }
            byte error = CheckRange(readStart, readCount, MaxReadRegisters);
            if (error == 0)
            {
                error = CheckRange(writeStart, writeCount, MaxReadWriteWriteRegisters);
            }
            if (error != 0)
            {
                return ModbusPdu.CreateExceptionResponse(request[0], error);
            }
            ushort[] values = ModbusPdu.UnpackRegisters(request, 10, writeCount);
            Array.Copy(values, 0, HoldingRegisters, writeStart, writeCount);
            OnHoldingRegistersWritten(writeStart, writeCount);
            return ModbusPdu.CreateRegistersResponse(request[0], HoldingRegisters, readStart, readCount);
        }

        // Count 1..max, else illegal data value; start + count within the table, else illegal
        // data address. 0 when fine.
        private static byte CheckRange(ushort start, int count, int max)
        {
            if (count < 1 || count > max)
            {
                return IllegalDataValue;
            }
            if (start + count > Size)
            {
                return IllegalDataAddress;
            }
            return 0;
        }

        // Functions 15 and 16 answer with function, start address and count.
        private static byte[] WriteEcho(byte[] request)
        {
            byte[] response = new byte[5];
            Array.Copy(request, response, 5);
            return response;
        }

        /// <summary>
        /// Only holding-register writes raise an event here. Coil writes through functions 5 and 15
        /// and all reads raise none, whereas NModbus's DataStoreWrittenTo and DataStoreReadFrom
        /// fire for writes to and reads from any table.
        /// </summary>
        private void OnHoldingRegistersWritten(ushort start, int count)
        {
            EventHandler<RegistersWrittenEventArgs> handler = HoldingRegistersWritten;
            if (handler != null)
            {
                handler(this, new RegistersWrittenEventArgs(start, count));
            }
        }
    }
}
