// Stand-in for NModbus (no registry serves it): the Modbus master calls the program makes.
using System;
using System.IO.Ports;
using System.Net.Sockets;
using Modbus.Message;

namespace Modbus.Device
{
    /// <summary>
    /// Modbus master. Each call sends one request through Transport and returns the reply's data.
    /// Throws TimeoutException (no reply after all tries), SlaveException (exception reply) or
    /// IOException (link closed: "Read resulted in 0 bytes returned.", or other link errors).
    /// </summary>
    public abstract class ModbusMaster : IDisposable
    {
        internal ModbusMaster(ModbusTransport transport)
        {
            Transport = transport;
        }

        public ModbusTransport Transport { get; private set; }

        /// <summary>
        /// Function 1.
        /// </summary>
        public bool[] ReadCoils(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            return ReadBits(FunctionCodes.ReadCoils, slaveAddress, startAddress, numberOfPoints);
        }

        /// <summary>
        /// Function 2.
        /// </summary>
        public bool[] ReadInputs(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            return ReadBits(FunctionCodes.ReadInputs, slaveAddress, startAddress, numberOfPoints);
        }

        /// <summary>
        /// Function 3.
        /// </summary>
        public ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            return ReadRegisters(FunctionCodes.ReadHoldingRegisters, slaveAddress, startAddress, numberOfPoints);
        }

        /// <summary>
        /// Function 4.
        /// </summary>
        public ushort[] ReadInputRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            return ReadRegisters(FunctionCodes.ReadInputRegisters, slaveAddress, startAddress, numberOfPoints);
        }

        /// <summary>
        /// Function 23: the device writes writeData first, then returns the registers read.
        /// </summary>
        public ushort[] ReadWriteMultipleRegisters(byte slaveAddress, ushort startReadAddress,
            ushort numberOfPointsToRead, ushort startWriteAddress, ushort[] writeData)
        {
            byte[] request = ModbusPdu.CreateReadWriteMultipleRegistersRequest(startReadAddress,
                numberOfPointsToRead, startWriteAddress, writeData);
            byte[] response = Transport.UnicastMessage(slaveAddress, request);
            return ModbusPdu.UnpackRegisters(response, 2, numberOfPointsToRead);
        }

        /// <summary>
        /// Function 15.
        /// </summary>
        public void WriteMultipleCoils(byte slaveAddress, ushort startAddress, bool[] data)
        {
            Transport.UnicastMessage(slaveAddress, ModbusPdu.CreateWriteMultipleCoilsRequest(startAddress, data));
        }

        /// <summary>
        /// Function 16.
        /// </summary>
        public void WriteMultipleRegisters(byte slaveAddress, ushort startAddress, ushort[] data)
        {
            Transport.UnicastMessage(slaveAddress, ModbusPdu.CreateWriteMultipleRegistersRequest(startAddress, data));
        }

        /// <summary>
        /// Function 5: on is sent as 0xFF00, off as 0x0000.
        /// </summary>
        public void WriteSingleCoil(byte slaveAddress, ushort coilAddress, bool value)
        {
            byte[] request = ModbusPdu.CreateRequest(FunctionCodes.WriteSingleCoil, coilAddress,
                value ? (ushort)0xFF00 : (ushort)0x0000);
            Transport.UnicastMessage(slaveAddress, request);
        }

        /// <summary>
        /// Function 6.
        /// </summary>
        public void WriteSingleRegister(byte slaveAddress, ushort registerAddress, ushort value)
        {
            byte[] request = ModbusPdu.CreateRequest(FunctionCodes.WriteSingleRegister, registerAddress, value);
            Transport.UnicastMessage(slaveAddress, request);
        }

        /// <summary>
        /// Closes the link.
        /// </summary>
        public void Dispose()
        {
            Transport.Dispose();
        }

        private bool[] ReadBits(byte function, byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            byte[] request = ModbusPdu.CreateRequest(function, startAddress, numberOfPoints);
            byte[] response = Transport.UnicastMessage(slaveAddress, request);
            return ModbusPdu.UnpackBits(response, 2, numberOfPoints);
        }

        private ushort[] ReadRegisters(byte function, byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            byte[] request = ModbusPdu.CreateRequest(function, startAddress, numberOfPoints);
            byte[] response = Transport.UnicastMessage(slaveAddress, request);
            return ModbusPdu.UnpackRegisters(response, 2, numberOfPoints);
        }
    }

    /// <summary>
    /// Modbus TCP master.
    /// </summary>
    public class ModbusIpMaster : ModbusMaster
    {
        private ModbusIpMaster(ModbusTransport transport)
            : base(transport)
        {
        }

        /// <summary>
        /// Master on a connected TcpClient; disposing the master closes the client.
        /// </summary>
        public static ModbusIpMaster CreateIp(TcpClient tcpClient)
        {
            if (tcpClient == null)
            {
                throw new ArgumentNullException("tcpClient");
            }
            return new ModbusIpMaster(new IpTransport(tcpClient));
        }
    }

    /// <summary>
    /// Modbus RTU master.
    /// </summary>
    public class ModbusSerialMaster : ModbusMaster
    {
        private ModbusSerialMaster(ModbusTransport transport)
            : base(transport)
        {
        }

        /// <summary>
        /// Master on an open SerialPort; disposing the master closes the port.
        /// </summary>
        public static ModbusSerialMaster CreateRtu(SerialPort serialPort)
        {
            if (serialPort == null)
            {
                throw new ArgumentNullException("serialPort");
            }
            return new ModbusSerialMaster(new RtuTransport(serialPort));
        }
    }
}
