/*
 * Value holder for a capture job's width, height and index integers.
 */
namespace TORDATRA.BrariDex
{
	public struct MetadataCaptureJob
	{
		public int width;
		public int height;
		public int index;
	}
}
