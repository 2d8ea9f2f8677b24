/*
 * Chooses the direction of a stream: Decompress is 0 and Compress is 1.
 */
namespace Unity.IO.Compression
{
	public enum CompressionMode
	{
		Decompress = 0,
		Compress = 1,
	}
}
