/*
 * Defines public enums and one struct for media settings: packing layouts, error codes, stream
 * formats, orientation, eye selection and projection mapping. The Android decoding API choice is
 * nested in a static class. Every enum except that nested one has a member at zero.
 */
namespace RenderHeads.Media.AVProVideo
{
	public enum AlphaPacking
	{
		None = 0,
		TopBottom = 1,
		LeftRight = 2,
	}

	public static class Android
	{
		public enum VideoApi
		{
			MediaPlayer = 1,
			ExoPlayer = 2,
		}
	}

	public enum ErrorCode
	{
		None = 0,
		LoadFailed = 100,
		DecodeFailed = 200,
	}

	public enum FileFormat
	{
		Unknown = 0,
		HLS = 1,
		DASH = 2,
		SmoothStreaming = 3,
	}

	public enum Orientation
	{
		Landscape = 0,
		LandscapeFlipped = 1,
		Portrait = 2,
		PortraitFlipped = 3,
	}

	public enum StereoEye
	{
		Both = 0,
		Left = 1,
		Right = 2,
	}

	public enum StereoPacking
	{
		None = 0,
		TopBottom = 1,
		LeftRight = 2,
		CustomUV = 3,
	}

	/// <summary>
	/// A range is stored as a start plus a length, not an end; both are floats.
	/// </summary>
	public struct TimeRange
	{
		public float startTime;
		public float duration;
	}

	public enum VideoMapping
	{
		Unknown = 0,
		Normal = 1,
		EquiRectangular360 = 2,
		EquiRectangular180 = 3,
		CubeMap3x2 = 4,
	}
}
