/// <summary>
/// 帧动画的播放方式(AnimClip, AnimControl, SpriteAnimator): Default 为使用动画片段自己的方式,
/// Normal 播放一次(或指定次数), Loop 循环, PingPong 往返且不重复两端的帧
/// </summary>
public enum AnimWrapMode
{
    Default,
    Normal,
    Loop,
    PingPong,
}
