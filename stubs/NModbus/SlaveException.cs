// Stand-in for NModbus (no registry serves it): the exception a master throws when the device
// answers with a Modbus exception response.
using System;

namespace Modbus
{
    /// <summary>
    /// The device answered with an exception response (function code | 0x80). The master does not
    /// retry such a request.
    /// </summary>
    public class SlaveException : Exception
    {
        public SlaveException(byte functionCode, byte slaveExceptionCode)
            : base(String.Format("Function code {0}: device answered with exception code {1}.",
                functionCode, slaveExceptionCode))
        {
            FunctionCode = functionCode;
            SlaveExceptionCode = slaveExceptionCode;
        }

        /// <summary>
        /// Function code of the request that was refused, without the 0x80 bit.
        /// </summary>
        public byte FunctionCode { get; private set; }

        /// <summary>
        /// Modbus exception code, e.g. 1 illegal function, 2 illegal data address, 3 illegal data
        /// value.
        /// </summary>
        public byte SlaveExceptionCode { get; private set; }
    }
}
