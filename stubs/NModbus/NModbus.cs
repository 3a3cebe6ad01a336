// Stand-in for the NModbus package, which is not served here. It holds only the members this
// program calls and speaks plain Modbus TCP (functions 3, 4 and 6) over the connected TcpClient.
using System;
using System.IO;
using System.Net.Sockets;

namespace NModbus
{
    /// <summary>Makes masters on connected TCP clients.</summary>
    public class ModbusFactory
    {
        public IModbusMaster CreateMaster(TcpClient client)
        {
            return new ModbusTcpMaster(client);
        }
    }

    /// <summary>
    /// This holds only three of the library's master operations; the NModbus interface also
    /// declares reads of coils and discrete inputs, writes of several registers and more.
    /// </summary>
    public interface IModbusMaster
    {
        ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
        ushort[] ReadInputRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
        void WriteSingleRegister(byte slaveAddress, ushort registerAddress, ushort value);
    }

    /// <summary>The slave answered with a Modbus exception response.</summary>
    public class SlaveException : Exception
    {
        public SlaveException(byte functionCode, byte slaveExceptionCode)
            : base($"Function {functionCode}: slave exception code {slaveExceptionCode}")
        {
            FunctionCode = functionCode;
            SlaveExceptionCode = slaveExceptionCode;
        }

        public byte FunctionCode { get; }
        public byte SlaveExceptionCode { get; }
    }

    internal class ModbusTcpMaster : IModbusMaster
    {
        private const int Timeout = 3000;
        private readonly TcpClient client;
        private ushort transactionId;

        public ModbusTcpMaster(TcpClient client)
        {
            this.client = client;
        }

        public ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            return ReadRegisters(3, slaveAddress, startAddress, numberOfPoints);
        }

        public ushort[] ReadInputRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            return ReadRegisters(4, slaveAddress, startAddress, numberOfPoints);
        }

        public void WriteSingleRegister(byte slaveAddress, ushort registerAddress, ushort value)
        {
            byte[] answer = Transact(slaveAddress, 6, registerAddress, value);
            if (answer.Length != 4 || ReadWord(answer, 0) != registerAddress || ReadWord(answer, 2) != value)
                throw new IOException("Modbus: the write echo does not match the request");
        }

        private ushort[] ReadRegisters(byte function, byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            if (numberOfPoints < 1 || numberOfPoints > 125)
                throw new ArgumentOutOfRangeException(nameof(numberOfPoints));
            byte[] answer = Transact(slaveAddress, function, startAddress, numberOfPoints);
            if (answer.Length != 1 + 2 * numberOfPoints || answer[0] != 2 * numberOfPoints)
                throw new IOException("Modbus: the answer has the wrong byte count");
            ushort[] registers = new ushort[numberOfPoints];
            for (int i = 0; i < numberOfPoints; i++)
                registers[i] = ReadWord(answer, 1 + 2 * i);
            return registers;
        }

        /// <summary>Sends one request of two words and returns the answer's data after the function code.</summary>
        private byte[] Transact(byte slaveAddress, byte function, ushort first, ushort second)
        {
            // Each request is tried once here, so an IO error, a timeout or a busy-slave exception
            // reaches the caller at once, whereas the NModbus transport retries failed requests by
            // default.
            lock (this)
            {
                NetworkStream stream = client.GetStream();
                stream.ReadTimeout = Timeout;
                stream.WriteTimeout = Timeout;
                ushort id = ++transactionId;
                byte[] request = { (byte)(id >> 8), (byte)id, 0, 0, 0, 6, slaveAddress, function,
                    (byte)(first >> 8), (byte)first, (byte)(second >> 8), (byte)second };
                stream.Write(request, 0, request.Length);

                byte[] header = ReadExactly(stream, 7);
                int length = ReadWord(header, 4);
                if (ReadWord(header, 0) != id || ReadWord(header, 2) != 0 || header[6] != slaveAddress || length < 2)
                    throw new IOException("Modbus: the answer does not belong to the request");
                byte[] pdu = ReadExactly(stream, length - 1);
                if (pdu[0] == (function | 0x80))
                    throw new SlaveException(function, pdu.Length > 1 ? pdu[1] : (byte)0);
                if (pdu[0] != function)
                    throw new IOException("Modbus: the answer has another function code");
                return pdu[1..];
            }
        }

        private static byte[] ReadExactly(NetworkStream stream, int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0)
                    throw new IOException("Modbus: the connection was closed");
                read += n;
            }
            return buffer;
        }

        private static ushort ReadWord(byte[] data, int offset)
        {
            return (ushort)(data[offset] << 8 | data[offset + 1]);
        }
    }
}
