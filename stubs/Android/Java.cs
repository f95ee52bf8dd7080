// Stand-in for the Java runtime types the app's Android code uses (Java.Lang, Java.IO, Java.Util).
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public virtual void Dispose() { }
        public static implicit operator Object(string s) => new String(s);
        public static implicit operator Object(bool b) => new Boolean(b);
        public static implicit operator Object(int i) => new Integer(i);
        public static explicit operator int(Object o) => o is Integer i ? i.IntValue() : throw new System.InvalidCastException("Not a java.lang.Integer");
    }
    public class String : Object
    {
        readonly string _s;
        public String(string s) { _s = s; }
        public override string ToString() => _s;
    }
    public class Boolean : Object
    {
        readonly bool _b;
        public Boolean(bool b) { _b = b; }
        public bool BooleanValue() => _b;
        public static explicit operator bool(Boolean b) => b._b;
    }
    public class Integer : Object
    {
        readonly int _i;
        public Integer(int i) { _i = i; }
        public int IntValue() => _i;
        public static explicit operator int(Integer i) => i._i;
        public override string ToString() => _i.ToString();
    }
    public class Thread : Object
    {
        public static void Sleep(long ms) => System.Threading.Thread.Sleep((int)ms);
        /// <summary>
        /// Gives a new object on every call, while Java returns the same object for the same
        /// thread.
        /// </summary>
        public static Thread CurrentThread() => new Thread();
        public bool IsAlive => true;
    }
    public class Exception : System.Exception
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }
    public class IllegalStateException : Exception
    {
        public IllegalStateException() { }
        public IllegalStateException(string message) : base(message) { }
    }
    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => DateTimeOffset.Now.ToUnixTimeMilliseconds();
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { AbsolutePath = System.IO.Path.GetFullPath(path); }
        public File(File parent, string child) : this(System.IO.Path.Combine(parent.AbsolutePath, child)) { }
        public string AbsolutePath { get; }
        public string Path => AbsolutePath;
        public string Name => System.IO.Path.GetFileName(AbsolutePath);
        public bool Exists() => System.IO.File.Exists(AbsolutePath) || System.IO.Directory.Exists(AbsolutePath);
        /// <summary>
        /// Changes no permission and only reports whether the path exists, unlike Java's
        /// setReadable.
        /// </summary>
        public bool SetReadable(bool readable) => Exists();
        public long Length() => System.IO.File.Exists(AbsolutePath) ? new System.IO.FileInfo(AbsolutePath).Length : 0;
        /// <summary>
        /// Only files are deleted; Java also deletes an empty directory.
        /// </summary>
        public bool Delete() { if (System.IO.File.Exists(AbsolutePath)) { System.IO.File.Delete(AbsolutePath); return true; } return false; }
        public override string ToString() => AbsolutePath;
    }
    public class IOException : Java.Lang.Exception
    {
        public IOException() { }
        public IOException(string message) : base(message) { }
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public static Locale Default => new Locale();
    }
}

namespace Java.Lang
{
    public class IllegalArgumentException : Exception
    {
        public IllegalArgumentException(string message) : base(message) { }
    }
    public class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message) { }
        public RuntimeException(System.Exception inner) : base(inner.Message) { }
    }
    public class SecurityException : Exception
    {
        public SecurityException(string message) : base(message) { }
    }
}

namespace Java.IO
{
    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message) { }
    }

    public abstract class OutputStream : Java.Lang.Object
    {
        public abstract void Write(byte[] buffer);
        public virtual void Flush() { }
        public virtual void Close() { }
    }

    public class FileOutputStream : OutputStream
    {
        readonly System.IO.FileStream _stream;
        public FileOutputStream(string path, bool append)
        {
            try { _stream = new System.IO.FileStream(path, append ? System.IO.FileMode.Append : System.IO.FileMode.Create, System.IO.FileAccess.Write); }
            catch (System.IO.IOException ex) { throw new FileNotFoundException(ex.Message); }
            catch (System.UnauthorizedAccessException ex) { throw new FileNotFoundException(ex.Message); }
        }
        public override void Write(byte[] buffer) => _stream.Write(buffer, 0, buffer.Length);
        public override void Flush() => _stream.Flush();
        public override void Close() => _stream.Dispose();
    }
}

namespace Java.Nio
{
    public class ByteBuffer : Java.Lang.Object
    {
        readonly byte[] _data;
        int _position, _limit;
        ByteBuffer(byte[] data) { _data = data; _limit = data.Length; }
        public static ByteBuffer Allocate(int capacity) => new ByteBuffer(new byte[capacity]);
        public static ByteBuffer Wrap(byte[] data) => new ByteBuffer(data);
        public byte[] Array() => _data;
        public ByteBuffer Clear() { _position = 0; _limit = _data.Length; return this; }
        public ByteBuffer Put(byte[] src, int offset, int length)
        {
            if (length > _limit - _position) throw new System.InvalidOperationException("BufferOverflowException");
            System.Array.Copy(src, offset, _data, _position, length); _position += length; return this;
        }
        /// <summary>
        /// Unchecked, unlike Java, which throws for a negative position or one past the limit.
        /// </summary>
        public ByteBuffer Position(int newPosition) { _position = newPosition; return this; }
        public ByteBuffer Limit(int newLimit) { _limit = newLimit; return this; }
        public int Remaining() => _limit - _position;
        public ByteBuffer Get(byte[] dst)
        {
            if (dst.Length > Remaining()) throw new System.InvalidOperationException("BufferUnderflowException");
            System.Array.Copy(_data, _position, dst, 0, dst.Length); _position += dst.Length; return this;
        }
    }
}
