/// <summary>
/// Describes a sprite animation by wrap mode, playback rate and sprite names. FrameCount is the
/// length of one cycle: PingPong plays forward then back without repeating the ends, so 4 sprites
/// give 6 frames. NewOrCopy builds a new clip sharing the same Sprites array.
/// </summary>
public class AnimClip {
    public AnimWrapMode AnimWrapMode {
        get;
        set;
    }
    public float FramesPerSecond {
        get;
        set;
    }
    public string[] Sprites {
        get;
        set;
    }

    public int FrameCount {
        get {
            switch (AnimWrapMode) {
                case AnimWrapMode.Normal:
                case AnimWrapMode.Loop:
                    return Sprites.Length;
                case AnimWrapMode.PingPong:
                    return Sprites.Length * 2 - (Sprites.Length <= 1 ? 1 : 2);
                default:
                    return 1;
            }
        }
    }

    public static AnimClip NewOrCopy(AnimClip clip) {
        return new AnimClip {
            AnimWrapMode = clip.AnimWrapMode,
            FramesPerSecond = clip.FramesPerSecond,
            Sprites = clip.Sprites,
        };
    }
}
