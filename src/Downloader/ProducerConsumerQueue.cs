/*
 * Runs Modbus requests one at a time on a single worker thread against one ModbusMaster and
 * reports each outcome through callbacks carried by the request. EnqueRequest adds to a bounded
 * FIFO under a lock and signals an AutoResetEvent; the worker dequeues under the same lock and
 * waits on that event when the FIFO is empty. For each request the worker sets the transport
 * timeouts, makes the call, then briefly attaches the request's callback to a shared event to
 * deliver the result. Timeouts and slave exceptions go to the request's own callbacks, and every
 * other failure raises modbusError. A request whose function equals default(ModbusFunctionCodes)
 * is a stop marker, which Close enqueues to end the worker.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using Modbus;
using Modbus.Device;
using Modbus.Message;

namespace Downloader
{
    /// <summary>
    /// The worker thread starts in the constructor and is a foreground thread, so it keeps running
    /// until Close enqueues the stop marker.
    /// </summary>
    public class ProducerConsumerQueue
    {
        // Thread
        private Thread _worker;

        // Fifo
        readonly EventWaitHandle _wh = new AutoResetEvent(false);
        /// <summary>
        /// Guards _tasks only; idle and the events are touched without it.
        /// </summary>
        readonly object _locker = new object();
        Queue<ModbusRequestData> _tasks = new Queue<ModbusRequestData>();
        /// <summary>
        /// Capacity of the FIFO: with 16 pending, EnqueRequest returns false and the request is
        /// dropped without any callback.
        /// </summary>
        private const int _queueLength = 16;

        // Modbus
        private ModbusMaster _master;

        // Events
        // Modbus -Good Reply Event
        public event ModbusEventHandler _onGoodReplyEvent;

        // Modbus -OnException Event
        public event ModbusEventHandler _onExceptionEvent;

        // Modbus - onTimeout Event
        public event ModbusEventHandler _onTimeoutEvent;

        // Modbus - modbusError Event
        public event ModbusErrorEventHandler modbusError;
        /// <summary>
        /// Raised on the worker thread, for transport failures and for most exceptions thrown by
        /// request callbacks.
        /// </summary>
        protected virtual void OnModbusError(ModbusErrorEventArgs e)
        {
            if (modbusError != null)
            {
                modbusError(this, e);
            }
        }

        // Idle flag
        public bool idle;

        // Connection Error flag
        protected bool connectionError;

        // Constructor
        public ProducerConsumerQueue(ModbusMaster master)
        {
            // The master must be ready for use: the worker starts at once and may run a request as
            // soon as one is queued.
            _master = master;
            _worker = new Thread(Work);
            _worker.Start();
        }

        // Enque Request
        public bool EnqueRequest(ModbusRequestData requestData)
        {
            // The count check and Enqueue share one lock, so two producers cannot both take the
            // last free slot. Set is outside the lock; the AutoResetEvent stays signalled if the
            // worker is not yet waiting, so a request added just after the worker found the FIFO
            // empty still wakes it.
            lock (_locker)
            {
                if (_tasks.Count >= _queueLength)
                {
                    return false;
                }
                _tasks.Enqueue(requestData);
            }
            _wh.Set();
            return true;
        }

        // Clear Queue
        public void ClearQueue()
        {
            // Drops pending requests without calling any of their callbacks; a request already
            // taken by the worker still completes.
            lock (_locker)
            {
                _tasks.Clear();
            }
        }

        // Close
        public void Close()
        {
            // Clearing first puts the stop marker at the head of the FIFO, so no pending request
            // runs after Close. Join waits for any request in progress. The wait handle is closed
            // afterwards, so EnqueRequest must not be called again.
            ModbusRequestData killSignals = new ModbusRequestData();
            ClearQueue();
            killSignals.function = default(ModbusFunctionCodes);
            EnqueRequest(killSignals);
            _worker.Join();
            _wh.Close();
        }

        // Thread that does all the work
        private void Work()
        {
            // Each pass takes at most one request under the lock and runs it outside the lock, so
            // producers can enqueue during a slow call; if none was found, the pass waits instead.
            while (true)
            {
                // The check below treats a request whose function is default(ModbusFunctionCodes)
                // as no task, so this fresh object stands for nothing dequeued.
                ModbusRequestData task = new ModbusRequestData();
                lock (_locker)
                {
                    if (_tasks.Count > 0)
                    {
                        task = _tasks.Dequeue();
                        // Leaving the loop from inside the lock releases it and ends the thread.
                        if (task.function == default(ModbusFunctionCodes))
                        {
                            break;
                        }
                    }
                }
                if (task.function != default(ModbusFunctionCodes))
                {
                    try
                    {
                        // Timeouts live on the shared transport, so each request sets its own
                        // before the call.
                        _master.Transport.ReadTimeout = task.timeout;
                        _master.Transport.WriteTimeout = task.timeout;
                        //make the Modbus call 
                        switch (task.function)
                        {
                            case ModbusFunctionCodes.ReadCoils:
                                bool[] readResult = _master.ReadCoils(task.slaveAddress, task.startAddress, task.numberOfPoints);
                                // The request's callback is attached to the shared event only for
                                // this one call, then detached. A handler added to
                                // _onGoodReplyEvent from outside would run for every reply. With a
                                // null onGoodReply and no such handler, no callback runs.
                                _onGoodReplyEvent += task.onGoodReply;
                                if (_onGoodReplyEvent != null)
                                {
                                    // Coil and discrete-input reads pass their bool[] as the first
                                    // argument, register reads pass ushort[] as the second, and
                                    // writes pass both null.
                                    _onGoodReplyEvent(this, new ModbusEventArgs(readResult, null));
                                }
                                _onGoodReplyEvent -= task.onGoodReply;
                                break;
                            case ModbusFunctionCodes.ReadDiscreteInputs:
                                bool[] inputResult = _master.ReadInputs(task.slaveAddress, task.startAddress, task.numberOfPoints);
                                _onGoodReplyEvent += task.onGoodReply;
                                if (_onGoodReplyEvent != null)
                                {
                                    _onGoodReplyEvent(this, new ModbusEventArgs(inputResult, null));
                                }
                                _onGoodReplyEvent -= task.onGoodReply;
                                break;
                            case ModbusFunctionCodes.ReadHoldingRegisters:
                                ushort[] registerResult = _master.ReadHoldingRegisters(task.slaveAddress, task.startAddress, task.numberOfPoints);
                                _onGoodReplyEvent += task.onGoodReply;
                                if (_onGoodReplyEvent != null)
                                {
                                    _onGoodReplyEvent(this, new ModbusEventArgs(null, registerResult));
                                }
                                _onGoodReplyEvent -= task.onGoodReply;
                                break;
                            case ModbusFunctionCodes.ReadInputRegisters:
                                ushort[] inputRegisterResult = _master.ReadInputRegisters(task.slaveAddress, task.startAddress, task.numberOfPoints);
                                _onGoodReplyEvent += task.onGoodReply;
                                if (_onGoodReplyEvent != null)
                                {
                                    _onGoodReplyEvent(this, new ModbusEventArgs(null, inputRegisterResult));
                                }
                                _onGoodReplyEvent -= task.onGoodReply;
                                break;
                            case ModbusFunctionCodes.ReadWriteMultipleRegisters:
                                // Uses the separate read and write address fields; the returned
                                // registers are the ones read.
                                ushort[] writeMultipleRegisterResult = _master.ReadWriteMultipleRegisters(task.slaveAddress, task.startReadAddress, task.numberOfPointsToRead, task.startWriteAddress, task.writeData);
                                _onGoodReplyEvent += task.onGoodReply;
                                if (_onGoodReplyEvent != null)
                                {
                                    _onGoodReplyEvent(this, new ModbusEventArgs(null, writeMultipleRegisterResult));
                                }
                                _onGoodReplyEvent -= task.onGoodReply;
                                break;
                            case ModbusFunctionCodes.WriteMultipleCoils:
                                _master.WriteMultipleCoils(task.slaveAddress, task.startAddress, task.boolData);
                                _onGoodReplyEvent += task.onGoodReply;
                                if (_onGoodReplyEvent != null)
                                {
                                    _onGoodReplyEvent(this, new ModbusEventArgs(null, null));
                                }
                                _onGoodReplyEvent -= task.onGoodReply;
                                break;
                            case ModbusFunctionCodes.WriteMultipleRegisters:
                                _master.WriteMultipleRegisters(task.slaveAddress, task.startAddress, task.ushortData);
                                _onGoodReplyEvent += task.onGoodReply;
                                if (_onGoodReplyEvent != null)
                                {
                                    _onGoodReplyEvent(this, new ModbusEventArgs(null, null));
                                }
                                _onGoodReplyEvent -= task.onGoodReply;
                                break;
                            case ModbusFunctionCodes.WriteSingleCoil:
                                _master.WriteSingleCoil(task.slaveAddress, task.coilAddress, task.boolValue);
                                _onGoodReplyEvent += task.onGoodReply;
                                if (_onGoodReplyEvent != null)
                                {
                                    _onGoodReplyEvent(this, new ModbusEventArgs(null, null));
                                }
                                _onGoodReplyEvent -= task.onGoodReply;
                                break;
                            case ModbusFunctionCodes.WriteSingleRegister:
                                _master.WriteSingleRegister(task.slaveAddress, task.registerAddress, task.ushortValue);
                                _onGoodReplyEvent += task.onGoodReply;
                                if (_onGoodReplyEvent != null)
                                {
                                    _onGoodReplyEvent(this, new ModbusEventArgs(null, null));
                                }
                                _onGoodReplyEvent -= task.onGoodReply;
                                break;
                            // MaskWriteRegister and unlisted functions make no call and fire no
                            // callback, so their senders hear nothing.
                            case ModbusFunctionCodes.MaskWriteRegister:
                                break;
                            default:
                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        // A reply callback that threw skipped its own removal, so it is detached
                        // here.
                        _onGoodReplyEvent -= task.onGoodReply;
                        if (e is TimeoutException)
                        {
                            // Timeouts go only to the request's timeout callback. No modbusError
                            // is raised, so the link stays up. A callback that throws is
                            // reported as a modbusError, like a reply callback that throws.
                            _onTimeoutEvent += task.onTimeout;
                            try
                            {
                                if (_onTimeoutEvent != null)
                                {
                                    _onTimeoutEvent(this, new ModbusEventArgs(null, null));
                                }
                            }
                            catch (Exception callbackError)
                            {
                                OnModbusError(new ModbusErrorEventArgs(callbackError));
                            }
                            _onTimeoutEvent -= task.onTimeout;
                        }
                        else if (e is SlaveException)
                        {
                            ushort[] error = new ushort[1];
                            error[0] = ((SlaveException)e).SlaveExceptionCode;
                            _onExceptionEvent += task.onException;
                            // exception event expects error[0] to be set to the ModbusException code
                            try
                            {
                                if (_onExceptionEvent != null)
                                {
                                    _onExceptionEvent(this, new ModbusEventArgs(null, error));
                                }
                            }
                            catch (Exception callbackError)
                            {
                                OnModbusError(new ModbusErrorEventArgs(callbackError));
                            }
                            _onExceptionEvent -= task.onException;
                        }
                        else if (e is SystemException)
                        {
                            // ObjectDisposedException, IOException and SocketException all derive
                            // from SystemException, so they arrive here. Every exception that is
                            // neither a timeout nor a slave exception ends as modbusError,
                            // whichever branch takes it.
                            OnModbusError(new ModbusErrorEventArgs(e));
                        }
                        else if (e is ObjectDisposedException)
                        {
                            OnModbusError(new ModbusErrorEventArgs(e));
                        }
                        else if (e is System.IO.IOException)
                        {
                            OnModbusError(new ModbusErrorEventArgs(e));
                        }
                        else if (e is SocketException)
                        {
                            OnModbusError(new ModbusErrorEventArgs(e));
                        }
                        else
                        {
                            OnModbusError(new ModbusErrorEventArgs(e));
                        }

                    }
                }
                else
                {
                    // idle is true only while the worker waits on the event; it is written without
                    // the lock.
                    idle = true;
                    _wh.WaitOne();
                    idle = false;
                }
            }
        }
    }
}
