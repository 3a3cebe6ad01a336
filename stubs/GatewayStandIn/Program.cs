// Stand-in for the Modbus TCP gateway and the bus of power-controller devices behind it, so that the
// program can be run without the hardware. It answers functions 3, 4 and 6 for unit 255 (the
// gateway) and units 1..N (the bus devices, in the order given on the command line), and simulates
// each device from its own state: measurements from a nominal load, energy and hours, alarms
// against the limit registers, and the commands of register 32.
//
// Usage: GatewayStandIn [--address 127.0.0.1] [--port 502] FAMILY:B2:B3:B4 ...
// Each device is the family code (2 and 3 single-phase, 4 and 5 three-phase) and the three
// rating bytes read from the gateway's input registers 480 onwards, for instance: 3:2:1:1 5:8:4:10
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GatewayStandIn
{
    internal static class Program
    {
        private static readonly object state = new object();
        private static readonly List<Device> bus = new List<Device>();
        private static ushort autoConfigFlag = 1;

        private static int Main(string[] args)
        {
            string address = "127.0.0.1";
            int port = 502;
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    if (args[i] == "--address") address = args[++i];
                    else if (args[i] == "--port") port = int.Parse(args[++i]);
                    else bus.Add(new Device(args[i].Split(':').Select(byte.Parse).ToArray()));
                }
                if (bus.Count > 32) throw new ArgumentException("at most 32 devices");
            }
            catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is IndexOutOfRangeException || ex is OverflowException)
            {
                Console.Error.WriteLine("Usage: GatewayStandIn [--address A] [--port P] FAMILY:B2:B3:B4 ...  (" + ex.Message + ")");
                return 2;
            }

            var listener = new TcpListener(IPAddress.Parse(address), port);
            listener.Start();
            Console.WriteLine($"Gateway stand-in on {address}:{port} with {bus.Count} device(s)");
            new Thread(Simulate) { IsBackground = true }.Start();
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private static void Simulate()
        {
            DateTime last = DateTime.UtcNow;
            while (true)
            {
                Thread.Sleep(200);
                DateTime now = DateTime.UtcNow;
                lock (state)
                    foreach (Device device in bus)
                        device.Advance((now - last).TotalSeconds);
                last = now;
            }
        }

        private static void Serve(TcpClient client)
        {
            Console.WriteLine("Client connected: " + client.Client.RemoteEndPoint);
            using (client)
            {
                NetworkStream stream = client.GetStream();
                try
                {
                    while (true)
                    {
                        byte[] header = ReadExactly(stream, 7);
                        int length = header[4] << 8 | header[5];
                        if (length < 2 || length > 254) return;
                        byte[] pdu = ReadExactly(stream, length - 1);
                        byte[] answer;
                        lock (state)
                            answer = Answer(header[6], pdu);
                        byte[] frame = new byte[7 + answer.Length];
                        Array.Copy(header, frame, 4);
                        frame[4] = (byte)((answer.Length + 1) >> 8);
                        frame[5] = (byte)(answer.Length + 1);
                        frame[6] = header[6];
                        answer.CopyTo(frame, 7);
                        stream.Write(frame, 0, frame.Length);
                    }
                }
                catch (IOException)
                {
                }
            }
            Console.WriteLine("Client disconnected");
        }

        private static byte[] ReadExactly(NetworkStream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0) throw new IOException("closed");
                read += n;
            }
            return buffer;
        }

        /// <summary>Answers one request PDU: the answer PDU, or an exception response.</summary>
        private static byte[] Answer(byte unit, byte[] pdu)
        {
            byte function = pdu[0];
            // A request whose PDU is not five bytes, such as one for function 16, gets exception 3
            // here, because this check comes before the function check; the Modbus specification
            // gives an unsupported function exception 1 instead.
            if (pdu.Length != 5) return Exception(function, 3);
            ushort first = (ushort)(pdu[1] << 8 | pdu[2]);
            ushort second = (ushort)(pdu[3] << 8 | pdu[4]);
            if (unit != 255 && (unit < 1 || unit > bus.Count)) return Exception(function, 0x0B);
            Device device = unit == 255 ? null : bus[unit - 1];

            if (function == 3 || function == 4)
            {
                if (second < 1 || second > 125) return Exception(function, 3);
                byte[] answer = new byte[2 + 2 * second];
                answer[0] = function;
                answer[1] = (byte)(2 * second);
                for (int i = 0; i < second; i++)
                {
                    int address = first + i;
                    ushort? value = device == null ? Gateway(function, address)
                        : function == 3 ? device.Holding(address) : device.Input(address);
                    if (value == null) return Exception(function, 2);
                    answer[2 + 2 * i] = (byte)(value >> 8);
                    answer[3 + 2 * i] = (byte)value;
                }
                return answer;
            }
            if (function == 6)
            {
                byte code = device == null ? WriteGateway(first, second) : device.Write(first, second);
                return code == 0 ? pdu : Exception(function, code);
            }
            return Exception(function, 1);
        }

        private static byte[] Exception(byte function, byte code)
        {
            return new byte[] { (byte)(function | 0x80), code };
        }

        private static ushort? Gateway(byte function, int address)
        {
            if (function == 3)
                return address == 1 ? autoConfigFlag : null;
            int configured = autoConfigFlag == 3 ? bus.Count : 0;
            switch (address)
            {
                case 256: return 0;                                 // gateway alarm bits
                case 257: return 0;
                case 258: return (ushort)bus.Count;                 // devices connected
                case 259: return (ushort)configured;                // correctly configured
                case 260: return 0;                                 // incorrectly configured
                case 261: return (ushort)(bus.Count - configured);  // unconfigured
            }
            int k = (address - 480) / 2;
            if (address < 480 || k >= bus.Count) return null;
            byte[] code = bus[k].Code;
            return address % 2 == 0 ? (ushort)(code[0] | code[1] << 8) : (ushort)(code[2] | code[3] << 8);
        }

        private static byte WriteGateway(ushort address, ushort value)
        {
            if (address != 1) return 2;
            if (value != 1 && value != 3) return 3;
            autoConfigFlag = value;
            return 0;
        }
    }

    /// <summary>One bus device: its holding registers and the state its measurements come from.</summary>
    internal class Device
    {
        private const double SupplyVoltage1P = 230, SupplyVoltage3P = 400, Frequency = 50.0, NominalCurrent = 10.0;

        public readonly byte[] Code;
        private readonly bool singlePhase;
        private readonly Dictionary<int, ushort> holding = new Dictionary<int, ushort>();
        private ushort alarms, latched, status;
        private double teachSeconds = -1, energyKWh, ssrSeconds, loadSeconds;
        private double share, current, voltage, realPower, temperature = 25;

        public Device(byte[] code)
        {
            if (code.Length != 4 || code[0] < 2 || code[0] > 5) throw new ArgumentException("bad device " + string.Join(":", code));
            Code = code;
            singlePhase = code[0] == 2 || code[0] == 3;
            Restore();
        }

        /// <summary>The starting values, inside the ranges the program accepts.</summary>
        private void Restore()
        {
            holding.Clear();
            for (int a = 60; a <= 81; a++) holding[a] = 0;
            foreach (int a in new[] { 32, 106, 107, 108, 109, 112, 113, 114, 130, 140 }) holding[a] = 0;
            if (singlePhase)
            {
                holding[62] = 20;                                   // load deviation %
                holding[64] = 260; holding[65] = 190;               // V over / under
                holding[66] = 2000; holding[67] = 100;              // I over / under, A x 100
                holding[68] = 5500; holding[69] = 4500;             // f over / under, Hz x 100
                holding[70] = 45;                                   // over-temperature pre-warning
            }
            else
            {
                holding[66] = 20;
                holding[71] = 440; holding[72] = 360;
                for (int a = 73; a <= 77; a += 2) { holding[a] = 2000; holding[a + 1] = 100; }
                holding[79] = 5500; holding[80] = 4500;
                holding[81] = 45;
            }
            holding[108] = 50;                                      // soft start OFF time, s x 10
            holding[112] = 1;                                       // ON / OFF
            holding[113] = 10;                                      // burst timebase
            holding[130] = 50;                                      // control level %
        }

        public ushort? Holding(int address)
        {
            return holding.TryGetValue(address, out ushort value) ? value : null;
        }

        public byte Write(ushort address, ushort value)
        {
            if (!holding.ContainsKey(address)) return 2;
            if (address != 32)
            {
                holding[address] = value;
                return 0;
            }
            switch (value)
            {
                case 1:                                             // TEACH
                    status = (ushort)((status | 0x200) & ~0x400);
                    teachSeconds = 3;
                    return 0;
                case 4:                                             // store parameters
                    return 0;
                case 8:                                             // reset alarms
                    alarms = latched = 0;
                    return 0;
                case 99:                                            // factory reset
                    Restore();
                    alarms = latched = status = 0;
                    teachSeconds = -1;
                    return 0;
            }
            return 3;
        }

        private bool ManualRecovery => holding[singlePhase ? 63 : 70] == 1;

        /// <summary>Moves the device on by dt seconds: load, energy, hours, TEACH and alarms.</summary>
        public void Advance(double dt)
        {
            int mode = holding[112];
            double level = Math.Min(holding[130], (ushort)100) / 100.0;
            // The share of full conduction: ON/OFF switches fully on at any level above 0,
            // external control is taken as fully on, the other modes follow the level.
            share = mode == 0 ? 1 : mode == 1 ? (level > 0 ? 1 : 0) : level;
            voltage = singlePhase ? SupplyVoltage1P : SupplyVoltage3P;
            current = share > 0 ? NominalCurrent : 0;
            double rms = NominalCurrent * Math.Sqrt(share);
            realPower = (singlePhase ? voltage : Math.Sqrt(3) * voltage) * rms;
            energyKWh += realPower * dt / 3600000.0;
            ssrSeconds += dt;
            if (share > 0) loadSeconds += dt;
            temperature += (25 + 25 * share - temperature) * Math.Min(1, dt / 60);

            if (teachSeconds >= 0 && (teachSeconds -= dt) < 0)
            {
                for (int phase = 0; phase < (singlePhase ? 1 : 3); phase++)
                {
                    holding[60 + 2 * phase] = (ushort)voltage;
                    holding[61 + 2 * phase] = (ushort)(current * 100);
                }
                status = (ushort)(status & ~0x200 | (current > 0 ? 0x400 : 0));
            }

            int l = singlePhase ? 0 : 7;                            // three-phase limits sit 7 higher
            ushort now = 0;
            if (voltage > holding[64 + l] || voltage < holding[65 + l]) now |= 1 << 3;
            if (current > 0 && (current * 100 > holding[66 + l] || current * 100 < holding[67 + l])) now |= 1 << 4;
            if (Frequency * 100 > holding[singlePhase ? 68 : 79] || Frequency * 100 < holding[singlePhase ? 69 : 80]) now |= 1 << 5;
            if (temperature > holding[singlePhase ? 70 : 81]) now |= 1 << 6;
            ushort taught = holding[61];
            if (taught > 0 && current > 0 && Math.Abs(current * 100 - taught) * 100 > taught * holding[singlePhase ? 62 : 66]) now |= 1 << 8;
            latched |= now;
            alarms = ManualRecovery ? latched : now;
        }

        public ushort? Input(int address)
        {
            ushort amps = (ushort)(current * 100), rms = (ushort)(NominalCurrent * Math.Sqrt(share) * 100);
            uint kWh = (uint)energyKWh;
            switch (address)
            {
                case 6: return alarms;
                case 7: return status;
            }
            if (address < 6 || address > 31) return null;
            if (singlePhase)
            {
                switch (address)
                {
                    case 8: return amps;                                        // hold current
                    case 9: return (ushort)voltage;
                    case 10: return (ushort)(Frequency * 100);
                    case 11: return rms;                                        // RMS current
                    case 12: return (ushort)realPower;                          // apparent power, VA
                    case 13: return (ushort)realPower;                          // real power, W
                    case 14: return (ushort)kWh;
                    case 15: return (ushort)(kWh >> 16);
                    case 16: return (ushort)(ssrSeconds / 3600);
                    case 17: return (ushort)(loadSeconds / 3600);
                }
                return 0;
            }
            switch (address)
            {
                case 8: case 9: case 10: return (ushort)voltage;
                case 11: case 12: case 13: return rms;
                case 14: case 15: case 16: return amps;
                case 17: case 18: return (ushort)(realPower / 10);              // W x 10
                case 19: return (ushort)(Frequency * 100);
                case 28: return (ushort)kWh;
                case 29: return (ushort)(kWh >> 16);
                case 30: return (ushort)(ssrSeconds / 3600);
                case 31: return (ushort)(loadSeconds / 3600);
            }
            return 0;
        }
    }
}
