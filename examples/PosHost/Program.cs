// PosHost does the POS for .NET host's part for the UDM adapter's service objects and no
// more: it finds the [ServiceObject] class of a device type in the adapter assembly, creates
// it, gives it its JavaPOSOpenName configuration property, prints its events, and turns the
// lines of standard input into property reads and writes and method calls.
//   mono PosHost.exe <DeviceType> <JavaPOSOpenName>
//   Name            read a property (or call a method without arguments)
//   Name = value    set a property
//   Name arg ...    call a method; args: 5, 5L, 1.50, true, Receipt,Slip, "text", 1,2,3, "a","b"
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.PointOfService;

namespace PosHost
{
    /// <summary>
    /// Main wires up one service object and then feeds each input line to Execute. Execute finds
    /// properties and methods by reflection, Convert turns text tokens into argument values, and
    /// Format with Properties turns results and event arguments back into single output lines.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Print takes this lock, so a result line from the input loop and an event line written at
        /// the same moment do not interleave.
        /// </summary>
        private static readonly object OutputLock = new object();

        /// <summary>
        /// Returns 2 for a wrong argument count, and 1 when the device type is unknown or the
        /// service object cannot be created; otherwise the process ends through Environment.Exit(0)
        /// once standard input closes.
        /// </summary>
        public static int Main(string[] args)
        {
            // UTF8Encoding(false) writes no byte order mark, and AutoFlush pushes each line out at
            // once, so a process reading the pipe sees results and events as they occur.
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput(), new UTF8Encoding(false)) { AutoFlush = true });
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: mono PosHost.exe <DeviceType> <JavaPOSOpenName>");
                return 2;
            }

            Assembly adapter = Assembly.Load("P4DNUDMAdapter");
            // Passing false means a ServiceObjectAttribute declared only on a base class is not
            // inherited, so only types carrying their own attribute count.
            var serviceObjects = adapter.GetExportedTypes()
                .Select(t => new { Type = t, Attribute = t.GetCustomAttribute<ServiceObjectAttribute>(false) })
                .Where(x => x.Attribute != null && !x.Type.IsAbstract).ToList();
            // The device type matches regardless of case, so linedisplay finds LineDisplay; if
            // several types share a device type, the first one returned by GetExportedTypes is
            // used.
            var found = serviceObjects.FirstOrDefault(x => string.Equals(x.Attribute.DeviceType, args[0], StringComparison.OrdinalIgnoreCase));
            if (found == null)
            {
                Console.Error.WriteLine("unknown device type " + args[0] + "; known: "
                    + string.Join(", ", serviceObjects.Select(x => x.Attribute.DeviceType).OrderBy(s => s, StringComparer.Ordinal)));
                return 1;
            }

            PosCommon so;
            try
            {
                // A constructor that throws arrives wrapped in TargetInvocationException, which
                // Unwrap strips; a type that is not a PosCommon fails the cast and is reported
                // here as well.
                so = (PosCommon)Activator.CreateInstance(found.Type);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("cannot create " + found.Type.FullName + ": " + Unwrap(ex));
                return 1;
            }
            Console.Error.WriteLine("# " + found.Type.FullName + " " + found.Attribute.Name + " "
                + found.Attribute.MajorVersion + "." + found.Attribute.MinorVersion);
            so.SetConfigurationProperty("JavaPOSOpenName", args[1]);

            MethodInfo onEvent = typeof(Program).GetMethod("OnEvent", BindingFlags.NonPublic | BindingFlags.Static);
            foreach (EventInfo ev in found.Type.GetEvents())
            {
                // The args type is the second parameter of the handler's Invoke, so an
                // EventHandler<DataEventArgs> event gets OnEvent<DataEventArgs>, bound to exactly
                // the event's delegate type.
                Type argsType = ev.EventHandlerType.GetMethod("Invoke").GetParameters()[1].ParameterType;
                ev.AddEventHandler(so, Delegate.CreateDelegate(ev.EventHandlerType, onEvent.MakeGenericMethod(argsType)));
            }

            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                Execute(so, line);
            }
            Environment.Exit(0); // the adapter's worker threads must not keep the process alive
            return 0;
        }

        private static void OnEvent<T>(object sender, T e)
        {
            Print("event " + typeof(T).Name + " " + Properties(e));
        }

        /// <summary>
        /// Replacing CR and LF keeps every result or event on one output line, even for multi-line
        /// text.
        /// </summary>
        private static void Print(string text)
        {
            lock (OutputLock)
                Console.Out.WriteLine(text.Replace("\r", " ").Replace("\n", " "));
        }

        private static void Execute(object so, string line)
        {
            List<string> tokens = Tokenize(line);
            string name = tokens[0];
            Type type = so.GetType();
            PropertyInfo property = type.GetProperties().FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
            try
            {
                // Setting needs exactly three tokens with a separate =; DeviceEnabled=true is a
                // single token, matches neither a property nor a method, and prints "! unknown
                // DeviceEnabled=true".
                if (tokens.Count == 3 && tokens[1] == "=" && property != null)
                {
                    if (property.GetSetMethod() == null)
                        throw new InvalidOperationException("property " + name + " is read-only");
                    // An exception from the setter arrives wrapped in TargetInvocationException,
                    // and the catch below unwraps it.
                    property.SetValue(so, Convert(tokens[2], property.PropertyType));
                    Print("= ok");
                    return;
                }
                if (tokens.Count == 1 && property != null)
                {
                    Print("= " + Format(property.GetValue(so), false));
                    return;
                }
                // GetMethods returns public instance and static methods; IsSpecialName drops
                // property and event accessors, so get_X cannot be called as a method.
                List<MethodInfo> named = type.GetMethods().Where(m => m.Name == name && !m.IsSpecialName).ToList();
                if (named.Count == 0)
                {
                    Print("! unknown " + name);
                    return;
                }
                // Overloads with more specific parameters (numbers, enums) are tried before those
                // that take any text (string, object, arrays).
                var candidates = named.Where(m => m.GetParameters().Length == tokens.Count - 1)
                    .OrderBy(m => m.GetParameters().Count(p => p.ParameterType == typeof(string) || p.ParameterType == typeof(object) || p.ParameterType.IsArray));
                Exception conversionError = null;
                // OrderBy is stable, so ties keep GetMethods order. Given Print(int) and
                // Print(string), the token 5 picks the int overload, while abc fails the int
                // conversion and falls through to the string overload.
                foreach (MethodInfo method in candidates)
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    object[] values = new object[parameters.Length];
                    try
                    {
                        for (int i = 0; i < parameters.Length; i++)
                            values[i] = Convert(tokens[i + 1], parameters[i].ParameterType);
                    }
                    catch (Exception ex)
                    {
                        conversionError = ex;
                        continue;
                    }
                    // Invoke sits outside the conversion try, so an exception thrown by the method
                    // itself is not taken as a mismatch: no further overload is tried, and the
                    // outer catch prints it.
                    object result = method.Invoke(so, values);
                    Print(method.ReturnType == typeof(void) ? "= ok" : "= " + Format(result, false));
                    return;
                }
                throw new ArgumentException(conversionError == null
                    ? "no overload of " + name + " takes " + (tokens.Count - 1) + " arguments"
                    : "arguments do not fit " + name + ": " + conversionError.Message);
            }
            catch (Exception ex)
            {
                Print(Unwrap(ex));
            }
        }

        /// <summary>
        /// Peels any number of TargetInvocationException layers; a PosControlException shows its
        /// ErrorCode by enum name, such as Illegal, followed by ErrorCodeExtended.
        /// </summary>
        private static string Unwrap(Exception ex)
        {
            while (ex is TargetInvocationException && ex.InnerException != null)
                ex = ex.InnerException;
            var pce = ex as PosControlException;
            return pce != null
                ? "! " + pce.ErrorCode + " " + pce.ErrorCodeExtended + " " + pce.Message
                : "! " + ex.GetType().Name + " " + ex.Message;
        }

        // Splits on white space outside double quotes; the quotes stay in the tokens.
        private static List<string> Tokenize(string line)
        {
            var tokens = new List<string>();
            var current = new StringBuilder();
            bool quoted = false;
            foreach (char c in line)
            {
                // A quote toggles the state and is still appended, since it is not white space:
                // Print "a b" 2 gives Print, "a b" and 2, and an unmatched quote keeps the rest of
                // the line in one token.
                if (c == '"')
                    quoted = !quoted;
                if (!quoted && char.IsWhiteSpace(c))
                {
                    if (current.Length > 0)
                        tokens.Add(current.ToString());
                    current.Clear();
                }
                else
                    current.Append(c);
            }
            if (current.Length > 0)
                tokens.Add(current.ToString());
            return tokens;
        }

        // Splits on commas outside double quotes; a trailing comma adds no item.
        private static List<string> SplitItems(string text)
        {
            var items = new List<string>();
            int start = 0;
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '"')
                    quoted = !quoted;
                else if (text[i] == ',' && !quoted)
                {
                    // Adjacent commas give an empty item: 1,,2 gives 1, an empty item and 2.
                    items.Add(text.Substring(start, i - start));
                    start = i + 1;
                }
            }
            if (start < text.Length)
                items.Add(text.Substring(start));
            return items;
        }

        private static object Convert(string token, Type type)
        {
            bool quoted = token.Length >= 2 && token[0] == '"' && token[token.Length - 1] == '"';
            string text = quoted ? token.Substring(1, token.Length - 2) : token;
            // Only an unquoted null becomes null, and only for reference types; a quoted "null" is
            // a four-letter string, and Nullable<T> is a value type, so it gets no null here.
            if (!quoted && token == "null" && !type.IsValueType)
                return null;
            if (type == typeof(string))
                return text;
            // Each char becomes its low byte, so U+0100 becomes 0; Format maps bytes back to chars
            // one for one.
            if (type == typeof(byte[]))
                return text.Select(c => (byte)c).ToArray();
            // The raw token decides: a,b gives string[] {a, b} and x, gives string[] {x}, while
            // "a,b" keeps its comma inside quotes and stays the text a,b.
            if (type == typeof(object))
                return SplitItems(token).Count > 1 || token.EndsWith(",") ? Convert(token, typeof(string[])) : text;
            if (type.IsArray)
            {
                List<string> items = SplitItems(token);
                Array array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++)
                    array.SetValue(Convert(items[i].Trim(), type.GetElementType()), i);
                return array;
            }
            if (type == typeof(char) && text.Length == 1)
                return text[0];
            // Rejecting quotes for numbers, enums and bool lets "5" skip an int overload and land
            // on a string one.
            if (quoted)
                throw new FormatException("quoted text is no " + type.Name);
            // Enum.Parse ignores case, accepts numbers and ORs comma-separated names: Receipt,Slip
            // for PrinterStation gives 2 | 4 = 6.
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            // Only long accepts the L suffix, so 5L fails for an int parameter.
            if (type == typeof(long) && text.EndsWith("L"))
                text = text.Substring(0, text.Length - 1);
            // The invariant culture reads 1.50 as 1.5 under any locale, and bool accepts true or
            // false in any case.
            if (typeof(IConvertible).IsAssignableFrom(type))
                return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
        }

        private static string Format(object value, bool nested)
        {
            if (value == null)
                return "null";
            // string and byte[] are tested before IEnumerable, which would otherwise print them as
            // lists of chars or numbers.
            if (value is string)
                return (string)value;
            var bytes = value as byte[];
            if (bytes != null)
                return new string(bytes.Select(b => (char)b).ToArray());
            if (value is bool)
                return (bool)value ? "true" : "false";
            var items = value as IEnumerable;
            // Items are formatted as nested, so an array of POS structs prints as [{...},{...}].
            if (items != null)
                return "[" + string.Join(",", items.Cast<object>().Select(item => Format(item, true))) + "]";
            Type type = value.GetType();
            // Only types whose namespace is exactly Microsoft.PointOfService are dumped; enums
            // fall through to ToString, so a flags value prints as Receipt, Slip.
            if (type.Namespace == "Microsoft.PointOfService" && !type.IsEnum && !(value is Exception))
                return nested ? "{" + Properties(value) + "}" : Properties(value);
            return System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static string Properties(object value)
        {
            return string.Join(" ", value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0)
                .Select(p => p.Name + "=" + Format(p.GetValue(value), true)));
        }
    }
}
