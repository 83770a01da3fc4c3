/*
 * Shared helpers: the server's exception types, path joining, Deflate compression of memory
 * streams, a writer for the character backup format, and a pool that recycles memory streams. The
 * pool hands out streams from a locked stack, grows the stack when it is empty, and takes streams
 * back emptied for reuse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace CoreUtil
{
    public class ShardsException : Exception
    {
        public ShardsException(string _message) : base(_message) { }
    }

    public class TemplateParseException : ShardsException
    {
        public TemplateParseException(string _message) : base(_message) { }
    }

    /// <summary>Only named by a using alias in the given files.</summary>
    public struct CombinedMessageId { }

    public static class ShardsExtensionMethods
    {
        public static string CombinePaths(string[] _parts)
        {
            // A later rooted part discards the parts before it, as Path.Combine does.
            return Path.Combine(_parts);
        }

        /// <summary>Deflates the whole stream into a new stream.</summary>
        public static MemoryStream CompressStream(this MemoryStream _stream)
        {
            MemoryStream result = new MemoryStream();
            using (DeflateStream deflate = new DeflateStream(result, CompressionLevel.Fastest, true))
                deflate.Write(_stream.GetBuffer(), 0, (int)_stream.Length);
            // The deflate stream is disposed first, which writes its last block; leaveOpen keeps
            // result usable after that.
            result.Position = 0;
            return result;
        }

        /// <summary>Inflates the whole stream into a new stream positioned at its start.</summary>
        public static MemoryStream DecompressStream(this MemoryStream _stream)
        {
            MemoryStream result = new MemoryStream();
            // Reads from the start; the source is left open, with its Position wherever inflating
            // stopped.
            _stream.Position = 0;
            using (DeflateStream inflate = new DeflateStream(_stream, CompressionMode.Decompress, true))
                inflate.CopyTo(result);
            result.Position = 0;
            return result;
        }
    }

    /// <summary>Writes a character backup: a header, then raw values.</summary>
    public class CharacterSerializationHelper
    {
        public const uint c_Magic = 0x52484353; // "SCHR"
        private readonly BinaryWriter writer;

        public CharacterSerializationHelper(MemoryStream _stream)
        {
            writer = new BinaryWriter(_stream);
        }

        public void WriteHeader(int _version)
        {
            // BinaryWriter is little-endian: four bytes of magic, then four bytes of version.
            writer.Write(c_Magic);
            writer.Write(_version);
        }

        public void Write(uint _value) { writer.Write(_value); }
        public void Write(ulong _value) { writer.Write(_value); }
        public void Write(byte _value) { writer.Write(_value); }
        /// <summary>
        /// Writes raw bytes with no length prefix, so a reader must already know the count.
        /// </summary>
        public void WriteBytes(byte[] _data, int _offset, int _count) { writer.Write(_data, _offset, _count); }
    }
}

namespace CoreUtil.ShardPools
{
    /// <summary>
    /// Streams of one block size. The pool starts with _initialCount streams and grows by
    /// _growCount when it runs dry. Released streams are emptied and kept for reuse.
    /// </summary>
    public class MemoryStreamPool
    {
        public readonly string Name;
        /// <summary>
        /// Sets only the initial capacity of each new stream; a stream written past it grows.
        /// </summary>
        private readonly int blockSize;
        private readonly int growCount;
        private readonly Stack<MemoryStream> free = new Stack<MemoryStream>();
        private int activeCount;

        public MemoryStreamPool(string _name, int _blockSize, int _initialCount, int _growCount)
        {
            Name = _name;
            blockSize = _blockSize;
            // At least 1, so AcquireStream always has a stream to pop after growing.
            growCount = System.Math.Max(1, _growCount);
            // A zero or negative count starts the pool empty.
            Grow(_initialCount);
        }

        public int ActiveStreamCount { get { lock (free) return activeCount; } }
        public int FreeStreamCount { get { lock (free) return free.Count; } }

        private void Grow(int _count)
        {
            for (int i = 0; i < _count; i++)
                free.Push(new MemoryStream(blockSize));
        }

        public MemoryStream AcquireStream()
        {
            lock (free)
            {
                if (free.Count == 0)
                    Grow(growCount);
                activeCount++;
                return free.Pop();
            }
        }

        public void ReleaseStream(MemoryStream _stream)
        {
            // SetLength(0) empties the stream but keeps its capacity; this happens before the lock
            // is taken.
            _stream.SetLength(0);
            lock (free)
            {
                activeCount--;
                free.Push(_stream);
            }
        }

        public void Free()
        {
            lock (free)
            {
                // Drops the pooled streams; the next acquire grows by growCount.
                free.Clear();
                activeCount = 0;
            }
        }
    }
}
