/*
 * Declares three public interfaces for a media player: per-frame lifecycle calls, texture access
 * with frame count and timestamp, and subtitles loaded from SRT text.
 */
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
	public interface IMediaPlayer
	{
		void OnEnable();
		void Update();
		void Render();
	}

	public interface IMediaProducer
	{
		int GetTextureCount();
		/// <summary>
		/// index defaults to 0, so callers may omit it to get the first texture.
		/// </summary>
		Texture GetTexture(int index = 0);
		int GetTextureFrameCount();
		long GetTextureTimeStamp();
		bool RequiresVerticalFlip();
	}

	public interface IMediaSubtitles
	{
		bool LoadSubtitlesSRT(string data);
		int GetSubtitleIndex();
		string GetSubtitleText();
	}
}
