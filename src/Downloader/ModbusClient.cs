/*
 * Queues Modbus master requests rather than building frames itself. Each Try method fills one
 * request record with a function code, the addressing fields that function uses, a timeout and
 * three handlers (good reply, exception, timeout). It then hands the record to a request queue
 * built in the constructor over the same master. The bool a Try method returns is the queue's
 * answer to EnqueRequest. ModbusEventArgs and ModbusErrorEventArgs are the payloads handed back:
 * bit or word arrays, or an exception. No Try method, ClearQueue or Close may run after Close,
 * because Close sets the queue to null.
 */
using System;
using System.Net.Sockets;
using Modbus.Utility;
using Modbus.Device;
using Modbus.Data;

namespace Downloader
{
	/// <summary>
	/// Carries reply values as bits, 16-bit words or both; the constructor stores the given arrays
	/// as they are, so either field is null whenever the caller passed null for it.
	/// </summary>
	public class ModbusEventArgs : EventArgs
	{
		public bool[] boolData;
		public ushort[] ushortData;
		public ModbusEventArgs(bool[] boolData, ushort[] ushortData)
		{
			this.boolData = boolData;
			this.ushortData = ushortData;
		}
	}
	public class ModbusErrorEventArgs : EventArgs
	{
		public Exception exception;
		public ModbusErrorEventArgs(Exception exception)
		{
			this.exception = exception;
		}
	}
	public class ModbusClient
	{
		/// <summary>
		/// Built once in the constructor from the same master held in _master; every Try method,
		/// ClearQueue and Close reach the queue only through this field.
		/// </summary>
		public ProducerConsumerQueue _requestQueue;
		public ModbusMaster _master;

		public ModbusClient(ModbusMaster master)
		{
			_master = master;
			_requestQueue = new ProducerConsumerQueue(master);
		}
		public void ClearQueue()
		{
			_requestQueue.ClearQueue();
		}
		/// <summary>
		/// Call once and last: after it _requestQueue is null, so further work needs a new
		/// ModbusClient built over a master.
		/// </summary>
		public void Close()
		{
			_requestQueue.Close();
			_requestQueue = null;
		}

		/// <summary>
		/// Read requests fill startAddress and numberOfPoints; for example startAddress 0 with
		/// numberOfPoints 8 names the eight coils 0 to 7. The bool returned is the queue's answer
		/// to EnqueRequest, not the slave's reply, so read data never comes back through this
		/// return value.
		/// </summary>
		public bool TryReadCoils(byte slaveAddress, ushort startAddress, ushort numberOfPoints, int timeout, ModbusEventHandler onGoodReply, ModbusEventHandler onException, ModbusEventHandler onTimeout)
		{
			ModbusRequestData requestData = new ModbusRequestData();
			requestData.function = ModbusFunctionCodes.ReadCoils;
			requestData.slaveAddress = slaveAddress;
			requestData.startAddress = startAddress;
			requestData.numberOfPoints = numberOfPoints;
			requestData.timeout = timeout;
			requestData.onGoodReply = onGoodReply;
			requestData.onException = onException;
			requestData.onTimeout = onTimeout;

			if(_requestQueue.EnqueRequest(requestData))
				return true;
			else
				return false;
		}
		/// <summary>
		/// Same request layout as TryReadCoils; only the function code differs, selecting discrete
		/// inputs instead of coils.
		/// </summary>
		public bool TryReadInputs(byte slaveAddress, ushort startAddress, ushort numberOfPoints, int timeout, ModbusEventHandler onGoodReply, ModbusEventHandler onException, ModbusEventHandler onTimeout)
		{
			ModbusRequestData requestData = new ModbusRequestData();
			requestData.function = ModbusFunctionCodes.ReadDiscreteInputs;
			requestData.slaveAddress = slaveAddress;
			requestData.startAddress = startAddress;
			requestData.numberOfPoints = numberOfPoints;
			requestData.timeout = timeout;
			requestData.onGoodReply = onGoodReply;
			requestData.onException = onException;
			requestData.onTimeout = onTimeout;

			if(_requestQueue.EnqueRequest(requestData))
				return true;
			else
				return false;
		}
		/// <summary>
		/// Same layout again, for holding registers; numberOfPoints here counts 16-bit registers,
		/// not bits.
		/// </summary>
		public bool TryReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints, int timeout, ModbusEventHandler onGoodReply, ModbusEventHandler onException, ModbusEventHandler onTimeout)
		{
			ModbusRequestData requestData = new ModbusRequestData();
			requestData.function = ModbusFunctionCodes.ReadHoldingRegisters;
			requestData.slaveAddress = slaveAddress;
			requestData.startAddress = startAddress;
			requestData.numberOfPoints = numberOfPoints;
			requestData.timeout = timeout;
			requestData.onGoodReply = onGoodReply;
			requestData.onException = onException;
			requestData.onTimeout = onTimeout;

			if(_requestQueue.EnqueRequest(requestData))
				return true;
			else
				return false;
		}
		public bool TryReadInputRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints, int timeout, ModbusEventHandler onGoodReply, ModbusEventHandler onException, ModbusEventHandler onTimeout)
		{
			ModbusRequestData requestData = new ModbusRequestData();
			requestData.function = ModbusFunctionCodes.ReadInputRegisters;
			requestData.slaveAddress = slaveAddress;
			requestData.startAddress = startAddress;
			requestData.numberOfPoints = numberOfPoints;
			requestData.timeout = timeout;
			requestData.onGoodReply = onGoodReply;
			requestData.onException = onException;
			requestData.onTimeout = onTimeout;

			if(_requestQueue.EnqueRequest(requestData))
				return true;
			else
				return false;
		}
		/// <summary>
		/// Single writes fill coilAddress or registerAddress and a value field instead of
		/// startAddress and numberOfPoints, so whatever consumes the request must read the fields
		/// that match its function code.
		/// </summary>
		public bool TryWriteSingleCoil(byte slaveAddress, ushort coilAddress, bool value, int timeout, ModbusEventHandler onGoodReply, ModbusEventHandler onException, ModbusEventHandler onTimeout)
		{
			ModbusRequestData requestData = new ModbusRequestData();
			requestData.function = ModbusFunctionCodes.WriteSingleCoil;
			requestData.slaveAddress = slaveAddress;
			requestData.coilAddress = coilAddress;
			requestData.boolValue = value;
			requestData.timeout = timeout;
			requestData.onGoodReply = onGoodReply;
			requestData.onException = onException;
			requestData.onTimeout = onTimeout;

			if(_requestQueue.EnqueRequest(requestData))
				return true;
			else
				return false;
		}
		/// <summary>
		/// Like TryWriteSingleCoil, but the value goes into ushortValue and the address into
		/// registerAddress.
		/// </summary>
		public bool TryWriteSingleRegister(byte slaveAddress, ushort registerAddress, ushort value, int timeout, ModbusEventHandler onGoodReply, ModbusEventHandler onException, ModbusEventHandler onTimeout)
		{
			ModbusRequestData requestData = new ModbusRequestData();
			requestData.function = ModbusFunctionCodes.WriteSingleRegister;
			requestData.slaveAddress = slaveAddress;
			requestData.registerAddress = registerAddress;
			requestData.ushortValue = value;
			requestData.timeout = timeout;
			requestData.onGoodReply = onGoodReply;
			requestData.onException = onException;
			requestData.onTimeout = onTimeout;

			if(_requestQueue.EnqueRequest(requestData))
				return true;
			else
				return false;
		}
		/// <summary>
		/// No point count is set for multiple writes; the array alone carries the values, so three
		/// words written at startAddress 100 land in registers 100, 101 and 102.
		/// </summary>
		public bool TryWriteMultipleRegisters(byte slaveAddress, ushort startAddress, ushort[] data, int timeout, ModbusEventHandler onGoodReply, ModbusEventHandler onException, ModbusEventHandler onTimeout)
		{
			ModbusRequestData requestData = new ModbusRequestData();
			requestData.function = ModbusFunctionCodes.WriteMultipleRegisters;
			requestData.slaveAddress = slaveAddress;
			requestData.startAddress = startAddress;
			requestData.ushortData = data;
			requestData.timeout = timeout;
			requestData.onGoodReply = onGoodReply;
			requestData.onException = onException;
			requestData.onTimeout = onTimeout;

			if(_requestQueue.EnqueRequest(requestData))
				return true;
			else
				return false;
		}
		/// <summary>
		/// Coil counterpart of TryWriteMultipleRegisters: the bool array goes into boolData and its
		/// length is the number of coils written.
		/// </summary>
		public bool TryWriteMultipleCoils(byte slaveAddress, ushort startAddress, bool[] data, int timeout, ModbusEventHandler onGoodReply, ModbusEventHandler onException, ModbusEventHandler onTimeout)
		{
			ModbusRequestData requestData = new ModbusRequestData();
			requestData.function = ModbusFunctionCodes.WriteMultipleCoils;
			requestData.slaveAddress = slaveAddress;
			requestData.startAddress = startAddress;
			requestData.boolData = data;
			requestData.timeout = timeout;
			requestData.onGoodReply = onGoodReply;
			requestData.onException = onException;
			requestData.onTimeout = onTimeout;

			if(_requestQueue.EnqueRequest(requestData))
				return true;
			else
				return false;
		}
		/// <summary>
		/// The combined function keeps its read and write addressing in fields of their own, apart
		/// from startAddress, so a read of numberOfPointsToRead words from startReadAddress and a
		/// write of writeData at startWriteAddress travel as one request.
		/// </summary>
		public bool TryReadWriteMultipleRegisters(byte slaveAddress, ushort startReadAddress, ushort numberOfPointsToRead,
										ushort startWriteAddress, ushort[] writeData, int timeout, ModbusEventHandler onGoodReply, ModbusEventHandler onException, ModbusEventHandler onTimeout)
		{
			ModbusRequestData requestData = new ModbusRequestData();
			requestData.function = ModbusFunctionCodes.ReadWriteMultipleRegisters;
			requestData.slaveAddress = slaveAddress;
			requestData.startReadAddress = startReadAddress;
			requestData.numberOfPointsToRead = numberOfPointsToRead;
			requestData.startWriteAddress = startWriteAddress;
			requestData.writeData = writeData;
			requestData.timeout = timeout;
			requestData.onGoodReply = onGoodReply;
			requestData.onException = onException;
			requestData.onTimeout = onTimeout;

			if(_requestQueue.EnqueRequest(requestData))
				return true;
			else
				return false;
		}
	}
}
