/*
 * Declares three public enums for stream kind, video container and audio codec. Their values are
 * implicit and count from zero in declaration order.
 */
using System.Runtime.Remoting.Messaging;
using UnityEngine;
using SimpleJSON;

namespace YoutubeLight
{
    public enum AdaptiveType
    {
        None,
        Audio,
        Video
    }

    public enum VideoType
    {
        Mobile,
        Flash,
        Mp4,
        WebM,
        Unknown
    }

    public enum AudioType
    {
        Aac,
        Mp3,
        Vorbis,
        Unknown,
    }

} // - namespace YoutubeLight
