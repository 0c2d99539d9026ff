/*
 * Defines the read/write contract for text input and output and its console implementation, plus
 * small holder types for text files, sets and typed files. IOStandardSystem parses numbers and
 * booleans from one lexeme returned by read_lexem, reads chars straight from Console.In and reads
 * strings as whole lines.
 */
namespace PABCSystem
{
	public interface IOSystem
	{
		int peek();
		
		char read_symbol();
		
		void read(ref int x);
		
		void read(ref double x);
		
		void read(ref char x);
		
		void read(ref string x);
		
		void read(ref byte x);
		
		void read(ref sbyte x);
		
		void read(ref short x);
		
		void read(ref ushort x);
		
		void read(ref uint x);
		
		void read(ref long x);
		
		void read(ref ulong x);
		
		void read(ref float x);
		
		void read(ref bool x);
		
		void readln();
		
		void write(object obj);
		
		unsafe void write(void* p);
		
		void writeln();
	}
}

namespace PABCSystem
{
	public class Text
	{
		public System.IO.StreamWriter sw;
		public System.IO.StreamReader sr;
	}
	
	/// <summary>
	/// Backed by a HashSet&lt;object&gt;, so duplicates collapse and enumeration order is not
	/// defined.
	/// </summary>
	public class TypedSet : System.Collections.IEnumerable
	{
		private System.Collections.Generic.HashSet<object> ht = new System.Collections.Generic.HashSet<object>();
		
		public bool Contains(object obj) => ht.Contains(obj);
		
		public System.Collections.IEnumerator GetEnumerator() => ht.GetEnumerator();
	}
	
	public class TypedFile
	{
		public System.Type ElementType;
		public int ElementSize;
		public int[] offsets;
		
		/// <summary>
		/// Stores the element type, size and offsets exactly as passed in.
		/// </summary>
		public TypedFile(System.Type ElementType, int ElementSize, int[] offsets)
		{
			this.ElementType = ElementType;
			this.ElementSize = ElementSize;
			this.offsets = offsets;
		}
	}
	
	public class BinaryFile
	{
	}
	
	/// <summary>
	/// The console's IOSystem: reads standard input and writes standard output.
	/// </summary>
	public class IOStandardSystem : IOSystem
	{
		public int peek() => System.Console.In.Peek();
		
		public char read_symbol() => (char)System.Console.In.Read();
		
		private static string lexem() => PABCSystem_implementation______.PABCSystem_implementation______.read_lexem();
		
		/// <summary>
		/// Parse throws FormatException or OverflowException when the lexeme is not a valid value
		/// of the type.
		/// </summary>
		public void read(ref int x) { x = int.Parse(lexem()); }
		
		/// <summary>
		/// Invariant culture makes '.' the decimal separator regardless of the system locale.
		/// </summary>
		public void read(ref double x) { x = double.Parse(lexem(), System.Globalization.CultureInfo.InvariantCulture); }
		
		public void read(ref char x) { x = read_symbol(); }
		
		/// <summary>
		/// Takes the rest of the current line rather than one lexeme, and gives null at end of
		/// input.
		/// </summary>
		public void read(ref string x) { x = System.Console.In.ReadLine(); }
		
		public void read(ref byte x) { x = byte.Parse(lexem()); }
		
		public void read(ref sbyte x) { x = sbyte.Parse(lexem()); }
		
		public void read(ref short x) { x = short.Parse(lexem()); }
		
		public void read(ref ushort x) { x = ushort.Parse(lexem()); }
		
		public void read(ref uint x) { x = uint.Parse(lexem()); }
		
		public void read(ref long x) { x = long.Parse(lexem()); }
		
		public void read(ref ulong x) { x = ulong.Parse(lexem()); }
		
		public void read(ref float x) { x = float.Parse(lexem(), System.Globalization.CultureInfo.InvariantCulture); }
		
		public void read(ref bool x) { x = bool.Parse(lexem()); }
		
		public void readln() { System.Console.In.ReadLine(); }
		
		public void write(object obj) { System.Console.Write(PABCSystem._ObjectToString(obj)); }
		
		public unsafe void write(void* p) { System.Console.Write(PABCSystem.PointerToString(p)); }
		
		public void writeln() { System.Console.WriteLine(); }
	}
}
