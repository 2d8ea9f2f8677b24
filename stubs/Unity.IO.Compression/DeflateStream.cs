/*
 * Stand-in for DeflateStream, the one class of the Unity.IO.Compression library that the game
 * uses and src/Unity/IO/Compression lacks: a raw Deflate stream that hands on to .NET's
 * System.IO.Compression.DeflateStream.
 */
using System.IO;

namespace Unity.IO.Compression
{
	public class DeflateStream : Stream
	{
		private readonly System.IO.Compression.DeflateStream m_Stream;

		public DeflateStream(Stream stream, CompressionMode mode) : this(stream, mode, false)
		{
		}

		public DeflateStream(Stream stream, CompressionMode mode, bool leaveOpen)
		{
			// Any mode but Compress becomes Decompress here, whereas the library's DeflateStream,
			// like .NET's, throws ArgumentException for a mode outside its enum.
			System.IO.Compression.CompressionMode systemMode = (mode == CompressionMode.Compress)
				? System.IO.Compression.CompressionMode.Compress
				: System.IO.Compression.CompressionMode.Decompress;
			m_Stream = new System.IO.Compression.DeflateStream(stream, systemMode, leaveOpen);
		}

		public override bool CanRead { get { return m_Stream.CanRead; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return m_Stream.CanWrite; } }
		public override long Length { get { throw new System.NotSupportedException(); } }

		public override long Position
		{
			get { throw new System.NotSupportedException(); }
			set { throw new System.NotSupportedException(); }
		}

		public override void Flush()
		{
			m_Stream.Flush();
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			return m_Stream.Read(buffer, offset, count);
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			m_Stream.Write(buffer, offset, count);
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new System.NotSupportedException();
		}

		public override void SetLength(long value)
		{
			throw new System.NotSupportedException();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				m_Stream.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
