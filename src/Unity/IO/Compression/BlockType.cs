/*
 * Lists the three block kinds, numbered zero, one and two.
 */
namespace Unity.IO.Compression
{
	enum BlockType
	{
		Uncompressed = 0,
		Static = 1,
		Dynamic = 2,
	}
}
