// A stand-in for the UDM server, the program that runs the JavaPOS device services and
// serves them over a TCP line protocol. It is written from the protocol the client in
// src/BelleTor/UDM/Client speaks (see DESIGN.md), not a rebuild of the real server: it
// holds per instance a table from method name to answer tail and knows no devices.
//
//   mono UdmServer.exe [port]      (default 1131, port 0 picks a free one; 127.0.0.1 only)
//
// Standard output: "listening on 127.0.0.1:<port>" once, then every received line as
// "[<connection>] <line>", and each line taken from standard input as "[stdin] <line>".
// Diagnostics go to standard error.
// Standard input is the device's side:
//   <n> <method> <answer tail>   sets instance n's entry, e.g. 1 getScanData 0 "0123456789"
//   <n> <method>                 removes that entry
//   e <kind> <n> ...             sent unchanged to the connection owning instance n
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UdmServer
{
    internal sealed class Connection
    {
        public int Number;
        public NetworkStream Stream;
        public volatile bool Closed;
        private readonly object writeLock = new object();

        public bool Send(string line)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(line + "\r\n");
            lock (writeLock)
            {
                if (Closed) return false;
                try { Stream.Write(bytes, 0, bytes.Length); return true; }
                catch (Exception) { Closed = true; return false; }
            }
        }
    }

    internal sealed class Instance
    {
        public string Category;
        public Connection Owner;
    }

    internal static class Program
    {
        private static readonly object sync = new object();
        private static readonly Dictionary<int, Instance> instances = new Dictionary<int, Instance>();
        // Kept apart from instances so standard input may set entries before createInstance.
        private static readonly Dictionary<int, Dictionary<string, string>> tables = new Dictionary<int, Dictionary<string, string>>();
        private static int nextInstance = 1;
        private static int nextConnection = 1;

        private static int Main(string[] args)
        {
            int port = 1131;
            if (args.Length > 0 && !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: UdmServer.exe [port]");
                return 2;
            }
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Print("listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            new Thread(ReadStandardInput) { IsBackground = true }.Start();
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Connection conn = new Connection { Stream = client.GetStream() };
                lock (sync) conn.Number = nextConnection++;
                new Thread(() => Serve(client, conn)) { IsBackground = true }.Start();
            }
        }

        private static void Print(string line)
        {
            lock (Console.Out) { Console.Out.WriteLine(line); Console.Out.Flush(); }
        }

        private static void Serve(TcpClient client, Connection conn)
        {
            Console.Error.WriteLine("connection " + conn.Number + " opened");
            try
            {
                StreamReader reader = new StreamReader(conn.Stream, new UTF8Encoding(false));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.TrimEnd('\r');
                    if (line.Length == 0) continue;
                    Print("[" + conn.Number + "] " + line);
                    string answer = Answer(line, conn);
                    if (answer != null) conn.Send(answer);
                }
            }
            catch (Exception e) { Console.Error.WriteLine("connection " + conn.Number + ": " + e.Message); }
            conn.Closed = true;
            client.Close();
            Console.Error.WriteLine("connection " + conn.Number + " closed");
        }

        /// <summary>The answer line for one request, or null when none is due.</summary>
        private static string Answer(string line, Connection conn)
        {
            List<string> tokens = Split(line);
            if (tokens[0] == "createInstance")
            {
                string category = tokens.Count > 1 ? tokens[1].Trim('"') : "";
                if (category.Length == 0) return "-1 " + Encode("createInstance needs a category");
                lock (sync)
                {
                    int n = nextInstance++;
                    instances[n] = new Instance { Category = category, Owner = conn };
                    if (!tables.ContainsKey(n)) tables[n] = new Dictionary<string, string>();
                    return n.ToString();
                }
            }
            int number;
            if (tokens.Count < 2 || !int.TryParse(tokens[0], out number))
                return "-1 " + Encode("cannot parse request: " + line);
            string method = tokens[1];
            lock (sync)
            {
                Instance inst;
                bool known = instances.TryGetValue(number, out inst);
                if (method == "errorEventResponse") return null;
                if (method == "dispose")
                {
                    if (!known) return "-1";
                    instances.Remove(number);
                    tables.Remove(number);
                    return "0";
                }
                if (!known) return "-1 " + Encode("unknown instance " + number);
                // An instance whose connection has gone (the client reconnected) follows its user.
                if (inst.Owner.Closed) inst.Owner = conn;
                Dictionary<string, string> table = tables[number];
                string entry;
                bool hasEntry = table.TryGetValue(method, out entry);
                if (method.Length > 3 && method.StartsWith("set") && tokens.Count == 3)
                {
                    // A set entry given on standard input wins; its value is only kept on success.
                    if (!hasEntry || entry == "0" || entry.StartsWith("0 "))
                    {
                        string value = ToAnswerValue(tokens[2]);
                        table["get" + method.Substring(3)] = value == null ? "0" : "0 " + value;
                    }
                    return number + " " + (hasEntry ? entry : "0");
                }
                if (hasEntry) return number + " " + entry;
                if (method.Length > 3 && method.StartsWith("get") && tokens.Count == 2)
                    return number + " 106 0 " + Encode(method.Substring(3) + " not set");
                // Any other method succeeds and hands its in/out array arguments back.
                StringBuilder sb = new StringBuilder(number + " 0");
                for (int i = 2; i < tokens.Count; i++)
                    if (IsArray(tokens[i])) sb.Append(' ').Append(ToAnswerValue(tokens[i]));
                return sb.ToString();
            }
        }

        /// <summary>Splits on single spaces outside double quotes; an empty array stays an empty token.</summary>
        private static List<string> Split(string line)
        {
            List<string> tokens = new List<string>();
            StringBuilder current = new StringBuilder();
            bool quoted = false;
            foreach (char c in line)
            {
                if (c == '"') quoted = !quoted;
                if (c == ' ' && !quoted) { tokens.Add(current.ToString()); current.Length = 0; }
                else current.Append(c);
            }
            tokens.Add(current.ToString());
            return tokens;
        }

        private static bool IsArray(string token)
        {
            return token.EndsWith(",") && !(token.StartsWith("\"") && token.EndsWith("\"") && token.Length > 1);
        }

        /// <summary>Request syntax to answer syntax: scalars stay, arrays get IA:/LA:/BA:/SO:.
        /// An empty array (empty token) has no answer form and gives null.</summary>
        private static string ToAnswerValue(string token)
        {
            if (token.Length == 0) return null;
            if (!IsArray(token)) return token;
            if (token.StartsWith("\"")) return "SO:" + token;
            if (token.StartsWith("true") || token.StartsWith("false")) return "BA:" + token;
            if (token.Contains("L,")) return "LA:" + token;
            return "IA:" + token;
        }

        /// <summary>As the client's encodeUDMString: quoted UTF-8, every byte below '0' or
        /// from '|' up written as %XX.</summary>
        private static string Encode(string text)
        {
            StringBuilder sb = new StringBuilder("\"");
            foreach (byte b in Encoding.UTF8.GetBytes(text))
            {
                if (b < '0' || b >= '|') sb.Append('%').Append(b.ToString("X2"));
                else sb.Append((char)b);
            }
            return sb.Append('"').ToString();
        }

        private static void ReadStandardInput()
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                try { Device(line); Print("[stdin] " + line); }
                catch (Exception e) { Console.Error.WriteLine("stdin: " + e.Message); }
            }
            Console.Error.WriteLine("stdin closed; still serving");
        }

        private static void Device(string line)
        {
            string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            int number;
            if (line.StartsWith("e "))
            {
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                Instance inst;
                lock (sync)
                    if (words.Length < 3 || !int.TryParse(words[2], out number) || !instances.TryGetValue(number, out inst))
                    {
                        Console.Error.WriteLine("stdin: no instance for event '" + line + "'");
                        return;
                    }
                if (!inst.Owner.Send(line))
                    Console.Error.WriteLine("stdin: connection " + inst.Owner.Number + " is closed, event dropped");
                return;
            }
            if (parts.Length < 2 || !int.TryParse(parts[0], out number))
            {
                Console.Error.WriteLine("stdin: expected '<n> <method> <answer tail>' or 'e ...': " + line);
                return;
            }
            lock (sync)
            {
                Dictionary<string, string> table;
                if (!tables.TryGetValue(number, out table)) tables[number] = table = new Dictionary<string, string>();
                if (parts.Length == 3) table[parts[1]] = parts[2];
                else table.Remove(parts[1]);
            }
        }
    }
}
