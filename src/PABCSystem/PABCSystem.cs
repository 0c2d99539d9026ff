/*
 * Provides runtime helpers: Pascal-style string and array routines, locale-based message
 * selection, and a reflection-driven converter that renders any object as text. The implementation
 * class holds shared globals: the random source, number format, print limits and start time.
 * __InitModule fills those globals, the argument copy, the I/O system and the input/output Text
 * objects, so it must run before Format, read_lexem or __FinalizeModule__. Logging passes through
 * Log, WriteToFile, ObjectToText, _ObjectToString and then StructuredObjectToString, appending one
 * line per call. DrawBoard paints the 8x8 board to the console from piece codes and move tiles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;

using PABCSystem_implementation______;

using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

using System.Numerics;

using real = System.Double;

namespace PABCSystem
{
    [PABCSystemModuleAttribute]
    public class PABCSystem
    {
        public const bool __IS_SYSTEM_MODULE = true;
        /// <summary>
        /// Массив переданных из коммандной строки аргументов
        /// </summary>
        public static string[] CommandLineArgs;
        /// <summary>
        /// Это константа Эйлера 
        /// </summary>
        public const real E = 2.718281828459045;
        public static Text output;
        public static Text input;
        public static IOSystem CurrentIOSystem;
        public static bool IsConsoleApplication = false;
        public static System.Text.Encoding DefaultEncoding;
        public static Dictionary<string, object> __CONFIG__ = new Dictionary<string, object>();


        public static void TypedFileInit(ref TypedFile f, Type ElementType)
        {
            f = new TypedFile(ElementType, 0, new int[0]);
        }

        /// <summary>
        /// Computes a size from the type alone, with no padding. Primitives count by width and
        /// structs count as the sum of their non-static public fields, since GetFields() returns
        /// only public ones. Strings count 0 and TypedSet counts 32. Example: a struct holding an
        /// int and a double gives 4 + 8 = 12.
        /// </summary>
        public static int RunTimeSizeOf(Type t)
        {
            int res = 0;
            if (t.IsPrimitive || t.IsEnum)
            {
                switch (Type.GetTypeCode(t))
                {
                    case TypeCode.Boolean:
                    case TypeCode.Byte:
                    case TypeCode.Char:
                    case TypeCode.SByte:
                        res = 1;
                        break;
                    case TypeCode.Int16:
                    case TypeCode.UInt16:
                        res = 2;
                        break;
                    case TypeCode.Int32:
                    case TypeCode.UInt32:
                    case TypeCode.Single:
                        res = 4;
                        break;
                    case TypeCode.Int64:
                    case TypeCode.UInt64:
                    case TypeCode.Double:
                        res = 8;
                        break;
                    case TypeCode.Decimal:
                        res = Marshal.SizeOf(typeof(decimal));
                        break;
                    default:
                        if (t.IsEnum) res = 4;
                        break;
                }
            }
            else if (t.IsValueType)
            {
                FieldInfo[] fields = t.GetFields();
                res = 0;
                foreach (var fi in fields)
                    if (!fi.IsStatic)
                        res += RunTimeSizeOf(fi.FieldType);
            }
            else if (t == typeof(string))
                res = 0;
            else if (t == typeof(TypedSet))
                res = 32;
            else
            {
                // Any other reference type must expose a public NullBasedArray field, or it is
                // rejected here. Activator.CreateInstance below also needs a public parameterless
                // constructor. Example: a new instance holding 10 Int32 values gives 4 * 10 = 40.
                var nullBased = t.GetField("NullBasedArray");
                if (nullBased == null)
                    throw new SystemException(PABCSystem_implementation______.PABCSystem_implementation______.GetTranslation("Bad Type in RunTimeSizeOf"));
                object instance = Activator.CreateInstance(t);
                Array arr = PABCSystem_implementation______.PABCSystem_implementation______.GetNullBasedArray(instance);
                Type elementType = arr.GetType().GetElementType();
                res = RunTimeSizeOf(elementType) * arr.Length;
            }
            return res;
        }

        public static void __FinalizeModule__()
        {
            // Closes the writer and reader held by output and input. Both Text objects are created
            // in __InitModule, so that method must have run before this one.
            if (output.sw != null && output.sw.BaseStream != null)
            {
                output.sw.Close();
            }
            if (input.sr != null && input.sr.BaseStream != null)
            {
                input.sr.Close();
            }
        }

        


        [DebuggerStepThrough]
        public static bool InSet(object obj, TypedSet s)
        {
            bool res = true;
            // A null obj gives false without consulting the set.
            return obj != null && res && s.Contains(obj);
        }

        /// <summary>
        /// Strings are immutable, so the character is replaced in a copied array and the new string
        /// is assigned back through ref. The index is 0-based and must lie inside the string, or
        /// the array indexer throws. The move ToString methods use this to fill fixed templates.
        /// </summary>
        public static void StringDefaultPropertySet(ref string s, int index, char c)
        {
            char[] ch = s.ToCharArray();
            ch[index] = c;
            s = new string(ch);
            return;
        }
       
        public static T[] Arr<T>(params T[] a)
        {
            // Copies the params array, so the caller always gets a fresh array even when it passed
            // an existing one.
            T[] res = new T[a.Length];
            Array.Copy(a, res, a.Length);
            return res;
        }
        public static unsafe string PointerToString(void* p)
        {
            // Example: an address of 255 prints as "$FF".
            return "$" + ((long)p).ToString("X");
        }
        public static Int32 Abs(Int32 x)
        {
            return Math.Abs(x);
        }
        /* Внутренняя функция преобразования объекта в строку для Write/WriteLn */
        public static string _ObjectToString(object o)
        {
            string res = "";
            res = PABCSystem_implementation______.PABCSystem_implementation______.StructuredObjectToString(o);
            return res;
        }
        public static string Format(string formatstring, params object[] pars)
        {
            string res = "";
            try
            {
                // Uses the shared NumberFormat rather than the thread culture. Until __InitModule
                // sets it, it is null and String.Format falls back to the current culture.
                res = String.Format(PABCSystem_implementation______.PABCSystem_implementation______.NumberFormat, formatstring, pars);
            }
            catch (Exception e)
            {
                throw e;
            }
            return res;
        }
        /// <summary>
        /// Takes a 1-based substring. An index below 1 is raised to 1, and a start past the end or
        /// a count of 0 or less gives "". Otherwise count is trimmed to what remains. Example:
        /// Copy("chess", 2, 10) trims count to 5 - 2 + 1 = 4 and returns "hess"; Copy("abc", 0, 2)
        /// starts at 1 and returns "ab".
        /// </summary>
        public static string Copy(string s, Int32 index, Int32 count)
        {
            string res = "";
            if (index < 1) index = 1;
            if ((index > s.Length) || (count <= 0))
            {
                res = "";
            }
            else
            {
                if (count > s.Length - index + 1) count = s.Length - index + 1;
                res = s.Substring(index - 1, count);
            }
            return res;
        }
        public static System.Array Copy(System.Array a)
        {
            // Array.Clone is shallow, so reference elements are shared with the source array.
            return a.Clone() as System.Array;
        }
        public static string RepeatChar(Char c, Int32 n)
        {
            string res = "";
            if (n <= 0)
            {
                res = "";
            }
            else
            {
                // Capacity and maximum capacity both equal n, exactly the length built. DrawBoard
                // calls this with n = 10 for its border rows.
                System.Text.StringBuilder sb = new System.Text.StringBuilder(n, n);
                for (Int32 Init = 1, Final = n; Init <= Final; Init++)
                {
                    sb.Append(c);
                }
                res = sb.ToString();
            }
            return res;
        }
        public static void Sleep(Int32 ms)
        {
            System.Threading.Thread.Sleep(ms);
        }
        public static Complex Log(Complex c)
        {
            return Complex.Log(c);
        }
        public static Complex CreateComplex(real re, real im)
        {
            return new Complex(re, im);
        }
        public static int Random(int maxValue)
        {
            // Draws from the one shared Random. The result is in 0..maxValue-1, and a negative
            // maxValue throws.
            return PABCSystem_implementation______.PABCSystem_implementation______.rnd.Next(maxValue);
        }
        /// <summary>
        /// kind selects the initializer. Kind 1 calls the variable's public instance "$Init$"
        /// method and returns the same object. Kinds 2 to 5 return a new empty string, TypedSet,
        /// Text or BinaryFile respectively. Any other kind returns null.
        /// </summary>
        public static object RuntimeInitialize(byte kind, object variable)
        {
            object res = null;
            switch (kind)
            {
                case 1:
                    variable.GetType().InvokeMember("$Init$", BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, variable, null);
                    res = variable;
                    break;
                case 2: // string initialization
                    return "";
                case 3:
                    return new TypedSet();
                case 4:
                    return new Text();
                case 5:
                    return new BinaryFile();
            }
            return res;
        }
        
    }

    public class PABCSystemModuleAttribute : Attribute
    {
        public PABCSystemModuleAttribute()
        { }
    }

}


namespace PABCSystem_implementation______
{

    [PABCSystemImplementationAttribute]
    public class PABCSystem_implementation______
    {
        #region internal globals


        public static Random rnd=new Random();

        /// <summary>
        /// Stays null until __InitModule builds it; Format passes it as the format provider.
        /// </summary>
        public static System.Globalization.NumberFormatInfo NumberFormat;
        public const int nmax = 100; // максимальное число печатаемых элементов массива или объекта
        public const int nmax1 = 30; // максимальная глубина рекурсии при выводе объекта
                              // Более глубокие объекты pascal будет печатать с подстановкой вместо внутренних ...
        public const int MaxListLength = 100;

        /// <summary>
        /// Set by __InitModule when it runs.
        /// </summary>
        public static DateTime StartTime;

        public static bool console_alloc = false;

        #endregion
        
        // ниже реализации функций из модуля PABCSystem
        
        public static T1[] ConvertAll<T, T1>(T[] self, Func<T,T1> converter)
        {
            // WriteToFile uses this to turn each log argument into text, keeping element order.
            return Array.ConvertAll(self, x => converter(x));
        }
        public static T[] ConcatArrays<T>(T[] a, T[] b)
        {
            // The result holds a's elements first and then b's; neither input array is changed.
            var c = new T[a.Length + b.Length];
            a.CopyTo(c, 0);
            b.CopyTo(c, a.Length);
            return c;
        }

        public static IEnumerable<T> ConcatSequences<T>(IEnumerable<T> a, IEnumerable<T> b)
        {
            return a.Concat(b);
        }

        public static bool TupleEquals<T1, T2, T3>(Tuple<T1, T2, T3> Self, Tuple<T1, T2, T3> v)
        {
            // Null-safe comparison: two nulls are equal and one null is not. Otherwise
            // Tuple.Equals compares the items.
            if (!ReferenceEquals(Self, null))
            {
                return Self.Equals(v);
            }
            else
            {
                return ReferenceEquals(v, null);
            }
        }
        public static string GetTranslation(string message)
        {
            string res = "";
            string __loc__ = GetCurrentLocale();

            // Message variants are separated by "!!". Example: "A!!B" gives "B" under "en" and "A"
            // under any other locale. A message with no separator is returned whole.
            var prms = message.Split(new string[] { "!!" }, StringSplitOptions.None);
            // при совпадении локалей вернем английский вариант,
            // неважно, один или два варианта - вернем первый
            if ((__loc__ == "en") && (prms.Length > 1))
                res = prms[1];
            else
                res = prms[0];
            return res;
        }

        public static string GetCurrentLocale()
        {
            string locale = "";
            object full_locale = null;
            // Reads "locale" from __CONFIG__ and defaults to "ru". A stored value that is not a
            // string becomes null through as, and null never equals "en".
            if (PABCSystem.PABCSystem.__CONFIG__.TryGetValue("locale", out full_locale))
                locale = full_locale as string;
            else
                locale = "ru";
            return locale;
        }

        public static Array GetNullBasedArray(object arr)
        {
            // Returns the array held in a public NullBasedArray field. It gives null when the type
            // has no such field or the value is not an Array.
            var t = arr.GetType().GetField("NullBasedArray");
            if (t != null)
                return t.GetValue(arr) as Array;
            return null;
        }

        public static string FormatStr(object obj)
        {
            string res = "";
            // Example: 'x' gives "'x'" and 1.5 gives "1.5", since invariant formatting is used.
            if (obj.GetType() == typeof(char) || obj.GetType() == typeof(string))
                res = "'" + String.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "{0}", obj) + "'";
            else
                res = String.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "{0}", obj);
            return res;
        }

        /// <summary>
        /// The branches are tried in a fixed order that matters: strings and arrays are IEnumerable
        /// too, so they must be caught before the general enumerable branch. n is the nesting
        /// depth, and each recursive call adds 1. Example: a Dictionary&lt;int,string&gt; holding 1
        /// -&gt; "a" prints "{(1,a)}", because each KeyValuePair falls through to the
        /// field/property branch.
        /// </summary>
        public static unsafe string StructuredObjectToString(object o, Int32 n = 0)
        {
            bool fl = false;
            bool t = true;
            string res = "";
            if (o == null)
                res = "nil";
            else
            if (o is System.Reflection.Pointer)
                res = PABCSystem.PABCSystem.PointerToString(System.Reflection.Pointer.Unbox(o));
            else
            // Заменяем запятые на точки в числах с плавающей точкой - нужно для для правильной работы Pascal-программ с графическим вводом из текста
            if (o.GetType() == typeof(double) || fl || o.GetType() == typeof(decimal) || fl || o.GetType() == typeof(float))
                res = FormatFloatNumber(o.ToString());
            else
                if (o.GetType() == typeof(Complex))
            {
                Complex c = ((Complex)o);
                // Example: 3 + 4i prints "(3,4)".
                res = "(" + StructuredObjectToString(c.Real) + "," + StructuredObjectToString(c.Imaginary) + ")";
            }
            else
                if (o.GetType().IsPrimitive || fl || o.GetType() == typeof(string))
                res = o.ToString();
            else
                    if (o is Array)
            {
                var a = o as Array;
                res = ArrNToString(a, new int[a.Rank], 0);
            }
            else
                        // Словари и множества я обрабатываю по-особому, но в том числе к ним подходит универсальная конструкция IEnumerable
                        if (o is System.Collections.IEnumerable)
            {
                var sb = new System.Text.StringBuilder();
                var e = (o as System.Collections.IEnumerable).GetEnumerator();
                // Braces mark dictionaries and sets, matched by type name or by TypedSet; every
                // other sequence gets brackets.
                var is_dict_or_set = (o.GetType().Name.Equals("Dictionary`2") || fl || o.GetType().Name.Equals("SortedDictionary`2") || fl || o.GetType() == typeof(PABCSystem.TypedSet) || fl || o.GetType().Name.Equals("HashSet`1") || fl || o.GetType().Name.Equals("SortedSet`1")) ;
                if (is_dict_or_set)
                    sb.Append('{');
                else
                    sb.Append('[');
                if (e.MoveNext())
                    sb.Append(StructuredObjectToString(e.Current, n + 1));
                // i counts the printed elements. With 150 elements, the first element plus 99 more
                // from the loop are printed, 100 in all, followed by ",...".
                int i = 1;
                for (; e.MoveNext() && (i < nmax); i++)
                {
                    sb.Append(',');
                    sb.Append(StructuredObjectToString(e.Current, n + 1));
                }
                if (i >= nmax)
                    sb.Append(",...");
                if (is_dict_or_set)
                    sb.Append('}');
                else
                    sb.Append(']');
                res = sb.ToString();
            }
            else
                            if (o.GetType().GetField("NullBasedArray") != null)
            {
                var f = o.GetType().GetField("NullBasedArray");
                var val = f.GetValue(o);
                res = StructuredObjectToString(val);
            }
            else
            {
                var ToStringMeth = RedefinedToString(o);
                var is_tuple = o.GetType().FullName.StartsWith("System.Tuple");
                var is_kv = o.GetType().Name.StartsWith("KeyValuePair");
                // A type's own virtual ToString is used as is. Tuples and KeyValuePairs always go
                // to the member branch, so their items pass through this converter too.
                if (t && ToStringMeth != null && ToStringMeth.IsVirtual && !is_tuple && !is_kv) res = o.ToString();
                else
                {
                    Type curt = o.GetType();
                    var s = new System.Text.StringBuilder();
                    s.Append('(');
                    // Past depth nmax1, "(...." becomes "(...)" after the trailing-character trim
                    // below.
                    if (n > nmax1) s.Append("....");
                    else
                        while (curt != typeof(System.Object))
                        {
                            FieldInfo[] fis = curt.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
                            PropertyInfo[] pis = curt.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
                            // Each member is inserted at position 1 in reverse, so within one type
                            // the properties precede the fields in reflection order. Base types
                            // are visited later, so their members end up in front. Example:
                            // Tuple(1, 2) prints "(1,2)" from Item1 and Item2.
                            for (int i = fis.Length - 1; i >= 0; i--)
                                s.Insert(1, StructuredObjectToString(fis[i].GetValue(o), n + 1) + ",");
                            for (int i = pis.Length - 1; i >= 0; i--)
                                if (pis[i].GetIndexParameters().Length == 0)
                                    s.Insert(1, StructuredObjectToString(pis[i].GetValue(o, null), n + 1) + ",");
                            curt = curt.BaseType;
                        }
                    // Drops the trailing comma; a type with no public members stays "()".
                    if (s.Length > 1)
                        s.Length--;
                    s.Append(')');
                    res = s.ToString();
                }
            }
            return res;



        }

        public static string FormatFloatNumber(string s)
        {
            string res = "";
            // Every comma is replaced, so "1,5" from a comma-decimal culture becomes "1.5".
            res = s.Replace(',', '.');
            return res;
        }
        /// <summary>
        /// Recurses one dimension per call and writes the current position into the shared indexes
        /// buffer. When i reaches Rank, it prints that single element. Example: {{1,2},{3,4}} gives
        /// "[[1,2],[3,4]]". A dimension stops after nmax entries and appends ",..." when more
        /// remain.
        /// </summary>
        public static string ArrNToString(Array a, Int32[] indexes, Int32 i)
        {
            string res = "";
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (i == a.Rank)
            {
                sb.Append(StructuredObjectToString(a.GetValue(indexes)));
            }
            else
            {
                sb.Append('[');
                for (Int32 j = 0, Finaj = a.GetLength(i) - 1; j <= Finaj; ++j)
                {
                    indexes[i] = j;
                    sb.Append(ArrNToString(a, indexes, i + 1));
                    if (j >= nmax - 1 && j < a.GetLength(i) - 1)
                    {
                        sb.Append(",...");
                        break;
                    }
                    if (j < a.GetLength(i) - 1)
                        sb.Append(',');
                }
                sb.Append(']');
            }
            res = sb.ToString();
            return res;
        }
        public static MethodInfo RedefinedToString(object o)
        {
            bool fl = false;
            Type t = o.GetType();
            MethodInfo m = null;
            // Walks up to the first class declaring a public parameterless instance ToString. It
            // returns null when that method belongs to Object or ValueType, which tells the caller
            // there is no type-specific ToString.
            while (t != typeof(System.Object))
            {
                m = t.GetMethod("ToString", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public, null, new Type[0] { }, null);
                if (m != null)
                    break;
                t = t.BaseType;
            }
            if (t == typeof(System.Object) || fl || t == typeof(System.ValueType))
                return null;
            return m;
        }
        /// <summary>
        /// Narrows integers to Int32 where they fit, and otherwise to Int64 where possible. Enums
        /// and non-integers return unchanged. Examples: (byte)200 gives int 200 and
        /// (uint)3000000000 gives long 3000000000. A UInt64 above Int64.MaxValue stays UInt64.
        /// </summary>
        public static object convert_elem(object obj)
        {
            // для PascalABC здесь преобразуются числовые типы, подходящие под диапазон Integer, к нему
            var t = obj.GetType();
            if (t.IsEnum == true)
            {
                return obj;
            }
            switch (System.Type.GetTypeCode(t))
            {
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                    return Convert.ToInt32(obj);
                case TypeCode.UInt32:
                    {
                        var x = (UInt32)obj;
                        if (x <= Int32.MaxValue) return (Int32)x;
                        else
                            return Convert.ToInt64(obj);
                    }
                case TypeCode.Int64:
                    {
                        var x = (Int64)obj;
                        if (x >= Int32.MinValue && x <= Int32.MaxValue) return (Int32)x;
                        else
                            return obj;
                    }
                case TypeCode.UInt64:
                    {
                        var x = (UInt64)obj;
                        if (x <= Int32.MaxValue) return (Int32)x;
                        else
                            if (x <= Int64.MaxValue) return (Int64)x;
                        else
                            return obj;
                    }
                default:
                    return obj;
            }
        }

        /// <summary>
        ///Неявное приведение кортежа <see cref="Tuple{Int32,Int32}" /> к комплексному числу.
        /// </summary>
        /// <param name="c">The c.</param>
        /// <returns>Комплексное число.</returns>
        public static Complex op_Implicit(Tuple<int, int> c)
        {
            // Example: Tuple(3, 4) becomes 3 + 4i.
            return PABCSystem.PABCSystem.CreateComplex(c.Item1, c.Item2);
        }

        public static void EnsureModuleInitialized()
        {
            __InitModule();
        }
        public static void __InitModule()
        {
            

            PABCSystem.PABCSystem.DefaultEncoding = System.Text.Encoding.GetEncoding(1251);
            // Командная строка
            string[] CommandLineArgs = Environment.GetCommandLineArgs();
            // Element 0 of GetCommandLineArgs is the program itself, so only the rest are kept.
            // With no arguments, the array is empty rather than null.
            if (CommandLineArgs.Length > 1)
            {
                PABCSystem.PABCSystem.CommandLineArgs = new string[CommandLineArgs.Length - 1];
                for (int i = 1; i < CommandLineArgs.Length; i++)
                    PABCSystem.PABCSystem.CommandLineArgs[i - 1] = CommandLineArgs[i];
            }
            else
                PABCSystem.PABCSystem.CommandLineArgs = new string[0] { };

            // Работа с вводом-выводом
            PABCSystem.PABCSystem.CurrentIOSystem = new PABCSystem.IOStandardSystem();

            // Локаль
            object full_locale = null;
            string locale = "ru-RU";
            // A "full_locale" config entry overrides "ru-RU", and an unknown culture name makes
            // GetCultureInfo throw. Only the UI culture changes, not CurrentCulture.
            if (PABCSystem.PABCSystem.__CONFIG__.TryGetValue("full_locale", out full_locale)) locale = (string)full_locale;

            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo(locale);

            // A new NumberFormatInfo is culture-independent, with "." as the decimal separator.
            // The group separator is then also set to ".".
            NumberFormat = new System.Globalization.NumberFormatInfo();
            NumberFormat.NumberGroupSeparator = ".";
            StartTime = DateTime.Now;
            // __FinalizeModule__ reads the sw and sr of these two objects, so they must exist
            // before it runs.
            PABCSystem.PABCSystem.output = new PABCSystem.Text();
            PABCSystem.PABCSystem.input = new PABCSystem.Text();
            if (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX)
                foreach (var x in Trace.Listeners)
                    if (x is DefaultTraceListener)
                        (x as DefaultTraceListener).AssertUiEnabled = true;
        }
        public static void FinalizeModule()
        {
            PABCSystem.PABCSystem.__FinalizeModule__();
        }

        [System.Security.SecuritySafeCritical]
        public static void AllocConsole()
        {
            // The Windows API is called only for a non-console program, off Unix, with I/O not
            // redirected. console_alloc is set true in every case.
            if (!PABCSystem.PABCSystem.IsConsoleApplication && Environment.OSVersion.Platform != PlatformID.Unix &&
                 AppDomain.CurrentDomain.GetData("_RedirectIO_SpecialArgs") == null)
                WINAPI_AllocConsole();
            console_alloc = true;
        }

        [DllImport("kernel32.dll", EntryPoint = "AllocConsole", CharSet = CharSet.Ansi)]
        public extern static uint WINAPI_AllocConsole();
        /// <summary>
        /// Skips leading whitespace, then keeps reading while the peeked next character is neither
        /// whitespace nor char.MaxValue. A peek result of -1 becomes char.MaxValue after the cast.
        /// The ending separator is only peeked, so it stays unread. Example: input "  e2 e4" yields
        /// "e2".
        /// </summary>
        public static string read_lexem()
        {
            string res = "";
            char ch;
            do
            {
                ch = PABCSystem.PABCSystem.CurrentIOSystem.read_symbol();
            } while (Char.IsWhiteSpace(ch));
            var sb = new StringBuilder();
            while (true)
            {
                sb.Append(ch);
                ch = (char)PABCSystem.PABCSystem.CurrentIOSystem.peek();
                if (Char.IsWhiteSpace(ch) || ch == char.MaxValue) break;
                else
                    ch = PABCSystem.PABCSystem.CurrentIOSystem.read_symbol();

            }
            res = sb.ToString();
            return res;
        }

        public static bool IsRedirectedIO() { return AppDomain.CurrentDomain.GetData("_RedirectIO_SpecialArgs") != null; }

    }

    public class PABCSystemImplementationAttribute : Attribute
    {
        public PABCSystemImplementationAttribute()
        { }
    }

}

namespace PABCExtensions
{
    [PABCExtensionsAttribute]
    public class PABCExtensions
    {
        public static void __InitModule()
        {

        }
    }

    public class PABCExtensionsAttribute : Attribute
    {
        public PABCExtensionsAttribute()
        { }
    }
}
namespace PABCExtensions_implementation______
{
    [PABCExtensionsImplementationAttribute]
    public class PABCExtensions_implementation______
    {
        public static void InitializeModule()
        {
            PABCExtensions.PABCExtensions.__InitModule();
        }
    }

    public class PABCExtensionsImplementationAttribute : Attribute
    {
        public PABCExtensionsImplementationAttribute()
        { }
    }
}
namespace BoardData
{
    [BoardDataAttribute]
    public class BoardData
    {
        /// <summary>
        /// Black codes are the white codes plus 6, so code % 6 gives the piece kind and code / 6
        /// gives the colour, 0 for white and 1 for black.
        /// </summary>
        public const int WKing = 0;
        public const int WQueen = 1;
        public const int WBishop = 2;
        public const int WKnight = 3;
        public const int WRook = 4;
        public const int WPawn = 5;

        public const int BKing = 6;
        public const int BQueen = 7;
        public const int BBishop = 8;
        public const int BKnight = 9;
        public const int BRook = 10;
        public const int BPawn = 11;

        /// <summary>
        /// Empty gives -1 under % 6 and 0 under / 6, so it must be tested before a code is decoded.
        /// </summary>
        public const int Empty = -1;

        /// <summary>
        /// Each argument goes through ObjectToText; the results are joined with no separator and
        /// followed by CRLF. Example: Log("x=", 5) appends "x=5\r\n" to Log.txt. The lock
        /// serializes appends within this process.
        /// </summary>
        public static void WriteToFile(string name, params object[] obj)
        {
            lock (FileLock)
                File.AppendAllText(name, string.Join("", PABCSystem_implementation______.PABCSystem_implementation______.ConvertAll(obj,
                    x => BoardData_implementation______.BoardData_implementation______.ObjectToText(x)))
                    + "\r" + "\n"
                    );
        }
        private static readonly object FileLock = new object();
        public static void SaveError(params object[] obj)
        {
            // Each call writes on a new thread, so it returns before the file is written. The
            // order in which concurrent errors land is not fixed.
            new System.Threading.Thread(() => WriteToFile("Errors.txt", obj)).Start();
        }
        public static void Log(params object[] data)
        {
            WriteToFile("Log.txt", data);
        }
        public static void Log2(params object[] data)
        {
            WriteToFile("Log2.txt", data);
        }
        public static void Log3(params object[] data)
        {
            WriteToFile("Log3.txt", data);
        }
    }

    public class BoardDataAttribute : Attribute
    {
        public BoardDataAttribute()
        { }
    }
}
namespace BoardData_implementation______
{
    [BoardDataImplementationAttribute]
    public class BoardData_implementation______
    {
        public static DateTime StartTime;
        public static string ObjectToText(object a)
        {
            string res = "";
            object obj = a;
            res = PABCSystem.PABCSystem._ObjectToString(obj);
            return res;
        }
        public static void DeleteLogFiles()
        {
            // File.Delete does not throw when a file does not exist.
            File.Delete("Errors.txt");
            File.Delete("Log.txt");
            File.Delete("Log2.txt");
            File.Delete("Log3.txt");
        }
        public static object[] CachedObjects;
        static BoardData_implementation______()
        {
            // Runs on first use of the class.
            StartTime = DateTime.Now;
        }
    }

    public class BoardDataImplementationAttribute : Attribute
    {
        public BoardDataImplementationAttribute()
        { }
    }
}
namespace GData
{

    [GDataAttribute]
    public class GData
    {
        public static void DrawBoard(BoardData.Board b)
        {
            var s = PABCSystem.PABCSystem.RepeatChar('█', 10);
            // Tiles are collected only when the cursor square holds a piece of the side to move.
            // In that case, every tile from each of that piece's moves is gathered; otherwise the
            // list is empty.
            var tiles = (b.Pieces[GData_implementation______.GData_implementation______.CursorX, GData_implementation______.GData_implementation______.CursorY] != BoardData.BoardData.Empty && b.white_move == b.IsWhite((sbyte)GData_implementation______.GData_implementation______.CursorX, (sbyte)GData_implementation______.GData_implementation______.CursorY)) ?
                (from move in b.GetAllMoves((sbyte)GData_implementation______.GData_implementation______.CursorX, (sbyte)GData_implementation______.GData_implementation______.CursorY)
                 from tile in move.GetAllColoredTiles()
                 select tile).ToList() :
                new List<Tuple<int, int, byte>>();
            // Row 0 and row 9 are 10-block borders. Screen rows 1 to 8 show board rows y = 0..7,
            // framed by one block on each side.
            Console.SetCursorPosition(0, 0);
            Console.ForegroundColor = ConsoleColor.DarkGray;
            Console.Write(s);
            GData_implementation______.RowMarker row = new GData_implementation______.RowMarker();
            for (int _y = 0; _y < 8; _y++)
            {
                row.y = _y;
                Console.SetCursorPosition(0, row.y + 1);
                Console.ForegroundColor = ConsoleColor.DarkGray;
                Console.Write('█');
                GData_implementation______.CellLocator cell = new GData_implementation______.CellLocator();
                cell.Row = row;
                for (int x = 0; x < 8; x++)
                {
                    cell.x = x;
                    // The cursor square is cyan. Every other square takes the colour
                    // GetColorFromCTId gives for the first matching tile, or for null when no tile
                    // matches.
                    Console.BackgroundColor = ((cell.x == GData_implementation______.GData_implementation______.CursorX && cell.Row.y ==
                     GData_implementation______.GData_implementation______.CursorY)) ? ConsoleColor.Cyan : GData_implementation______.GData_implementation______.GetColorFromCTId(b, (from tile in tiles where
                     cell.contains_Pred(tile) select tile).FirstOrDefault());
                    // Empty is tested first because -1 would otherwise decode as white, with a
                    // kind of -1 matching no case.
                    if (b.Pieces[cell.x, cell.Row.y] == BoardData.BoardData.Empty)
                        Console.Write(' ');
                    else
                    {
                        // Codes 0 to 5 are written in white text and codes 6 to 11 in black.
                        Console.ForegroundColor = ((b.Pieces[cell.x, cell.Row.y] / 6 == 0) ? ConsoleColor.White : ConsoleColor.Black);
                        switch (b.Pieces[cell.x, cell.Row.y] % 6)
                        {
                            case BoardData.BoardData.WKing:
                                Console.Write('K');
                                break;
                            case BoardData.BoardData.WQueen:
                                Console.Write('Q');
                                break;
                            case BoardData.BoardData.WBishop:
                                Console.Write('B');
                                break;
                            case BoardData.BoardData.WKnight:
                                Console.Write('N');
                                break;
                            case BoardData.BoardData.WRook:
                                Console.Write('R');
                                break;
                            case BoardData.BoardData.WPawn:
                                Console.Write('P');
                                break;
                        }
                    }
                }
                Console.ForegroundColor = ConsoleColor.DarkGray;
                Console.Write('█');
            }
            Console.SetCursorPosition(0, 9);
            Console.ForegroundColor = ConsoleColor.DarkGray;
            Console.Write(s);
        }
    }

    public class GDataAttribute : Attribute
    {
        public GDataAttribute()
        { }
    }
}
