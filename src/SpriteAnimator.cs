/*
 * Cycles a serialized array of sprites on the attached Image, or on the SpriteRenderer when there
 * is no Image, on every Update, also in edit mode. Prepare picks the target, resets the start time
 * and computes the cycle length from the wrap mode. TakeFrame derives the frame from elapsed time
 * and FramesPerSecond, mapping PingPong indices back down. Normal mode wraps around the same as
 * Loop.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class SpriteAnimator : MonoBehaviour {
    public Sprite[] Sprites;
    public AnimWrapMode _animWrapMode = AnimWrapMode.Loop;

    Image targetImage;
    SpriteRenderer render;

    float _startTime;

    int _framesCount;
    int _times = 0;

    public int FramesPerSecond = 7;
    void Start() {
        Prepare();
    }

    void Update() {
        // With no sprites TakeFrame returns null, which clears the target's sprite.
        SetSprite(TakeFrame());
    }

    /// <summary>
    /// Re-enabling restarts from the first frame and recomputes the frame count; changes to Sprites
    /// or the wrap mode take effect only here or in Start, or, when no sprites were ever set there,
    /// at the first frame that has them.
    /// </summary>
    void OnEnable() {
        Prepare();
    }

    void SetSprite(Sprite sprite) {
        if (targetImage != null) {
            targetImage.sprite = sprite;
        } else if (render != null) {
            render.sprite = sprite;
        }
    }

    void Prepare() {
        targetImage = GetComponent<Image>();
        // The target is picked even when there are no sprites, so SetSprite can still clear it.
        if (targetImage == null)
            render = GetComponent<SpriteRenderer>();
        if (Sprites == null || Sprites.Length <= 0)
            return;
        _startTime = Time.time;
        _times = 0;
        switch (_animWrapMode) {
            case AnimWrapMode.Normal:
            case AnimWrapMode.Loop:
                _framesCount = Sprites.Length;
                break;
            case AnimWrapMode.PingPong:
                _framesCount = Sprites.Length * 2 - (Sprites.Length <= 1 ? 1 : 2);
                break;
            default:
                _framesCount = 1;
                break;
        }
    }

    public Sprite TakeFrame() {
        if (Sprites == null || Sprites.Length <= 0)
            return null;
        if (_framesCount <= 0)
            Prepare();
        var time = Time.time - _startTime;
        var currFrame = (int)(time * FramesPerSecond);
        if (_animWrapMode == AnimWrapMode.Normal && _times > 0) {
            var totalFrame = _framesCount * _times;
            if (currFrame >= totalFrame)
                return null;
        }
        // Example at 7 fps with 3 sprites in Loop: after 1 s currFrame is 7, and 7 % 3 gives index
        // 1.
        var spriteIdx = currFrame % _framesCount;
        if (_animWrapMode == AnimWrapMode.PingPong) {
            if (spriteIdx >= Sprites.Length) {
                var framesBtwWay = Sprites.Length;
                // With 4 sprites in PingPong, index 4 maps to 2 and index 5 maps to 1.
                spriteIdx = framesBtwWay - 2 - (spriteIdx - framesBtwWay);
            }
        }
        return Sprites[spriteIdx];
    }
}
