/*
 * Maps numeric ids, tags and resource names of the playable videos, and loads clips from Resources
 * by name. Each lookup walks the table in order, skips null entries and returns the first match.
 * GetVideoClipId matches on the resource name, not the tag, which is how a playing clip is mapped
 * back to its subtitle script.
 */
using System;
using UnityEngine;
using MEC;
using UnityEngine.Video;

public partial class VideoManager : MonoBehaviour {

    private static readonly VideoInfo[] database = new VideoInfo[] {
        new VideoInfo(0, "intro", "0-intro"), 
        new VideoInfo(1, "ending-1", "1-ending"),
        new VideoInfo(2, "ending-2", "2-ending"),
        new VideoInfo(3, "ending-3", "3-ending"),
        new VideoInfo(4, "ending-4", "4-ending"),
    };

    public static int GetVideoClipId(string name) {
        foreach (var info in database) {
            if (info != null && info.name == name) {
                return info.id;
            }
        }
        // -1 matches no database id and selects no subtitles.
        return -1;
    }

    public static VideoClip GetVideoClip(int id) {
        foreach (var info in database) {
            if (info != null && info.id == id) {
                return GetRawVideoClip(info);
            }
        }
        return null;
    }
    public static VideoClip GetVideoClip(string tag) {
        foreach (var info in database) {
            if (info != null && info.tag == tag) {
                return GetRawVideoClip(info);
            }
        }
        return null;
    }

    private const string resourcePath = "Videos/converted/";

    private static VideoClip GetRawVideoClip(VideoInfo info) {
        // For example, id 0 loads "Videos/converted/0-intro". A missing file gives a null clip.
        return Resources.Load<VideoClip>(resourcePath + info.name);
    }
}

[Serializable]
public class VideoInfo {

    public int id {
        get; protected set;
    }
    public string tag {
        get; protected set;
    }
    public string name {
        get; protected set;
    }

    public VideoInfo(int id, string tag, string name) {
        this.id = id;
        this.tag = tag;
        this.name = name;
    }
}
