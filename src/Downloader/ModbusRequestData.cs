namespace Downloader
{
    public delegate void ModbusEventHandler(object sender, ModbusEventArgs eventArgs);
    public delegate void ModbusErrorEventHandler(object sender, ModbusErrorEventArgs eventArgs);

    /// <summary>
    /// Modbus function codes. No member is 0, because the queue takes the default value as its
    /// stop request.
    /// </summary>
    public enum ModbusFunctionCodes
    {
        ReadCoils = 1,
        ReadDiscreteInputs = 2,
        ReadHoldingRegisters = 3,
        ReadInputRegisters = 4,
        WriteSingleCoil = 5,
        WriteSingleRegister = 6,
        WriteMultipleCoils = 15,
        WriteMultipleRegisters = 16,
        MaskWriteRegister = 22,
        ReadWriteMultipleRegisters = 23
    }

    /// <summary>
    /// One queued request: ModbusClient fills the fields its function needs and
    /// ProducerConsumerQueue reads them.
    /// </summary>
    public class ModbusRequestData
    {
        public ModbusFunctionCodes function;
        public byte slaveAddress;
        public int timeout;

        // Reads and multiple writes
        public ushort startAddress;
        public ushort numberOfPoints;
        public bool[] boolData;
        public ushort[] ushortData;

        // Single writes
        public ushort coilAddress;
        public bool boolValue;
        public ushort registerAddress;
        public ushort ushortValue;

        // Read/write multiple registers
        public ushort startReadAddress;
        public ushort numberOfPointsToRead;
        public ushort startWriteAddress;
        public ushort[] writeData;

        public ModbusEventHandler onGoodReply;
        public ModbusEventHandler onException;
        public ModbusEventHandler onTimeout;
    }
}
