/*
 * Plays sprite animations by swapping the sprite of the attached Image, or of the SpriteRenderer
 * when there is no Image, on each Update. Play resolves or takes an AnimClip, disposes the running
 * Anim and builds a new one, which takes its sprites from SpriteMgr.I on creation and releases
 * them on Dispose. Play then calls Update at once, so the first frame shows without waiting a
 * frame. The nested Anim works out the frame from Time.time elapsed since its creation and the
 * clip's frames per second. OnDestroy disposes the current Anim, and the finalizer hands the same
 * disposal to MainLooper.Execute.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Mars.Core;

public class AnimControl : MonoBehaviour {
    Image image;
    SpriteRenderer render;

    void Start() {
        image = GetComponent<Image>();
        // Only one target is used: the SpriteRenderer is looked up only when no Image is found.
        if (image == null) {
            render = GetComponent<SpriteRenderer>();
        }
        if (render == null && image == null) {
            LogMgr.Instance.Error("AnimControl must be dependent on SpriteRenderer or Image");
        }
    }

    ~AnimControl() {
        if (currAnim != null) {
            MainLooper.Execute(() => {
                DestoryAnim();
            });
        }
    }

    void OnDestroy() {
        DestoryAnim();
    }

    void DestoryAnim() {
        if (currAnim != null) {
            currAnim.Dispose();
            currAnim = null;
        }
    }

    /// <summary>
    /// Null when nothing plays; DestoryAnim nulls it after Dispose, so the sprites of one Anim are
    /// released only once even if both OnDestroy and the finalizer run.
    /// </summary>
    Anim currAnim = null;


    void Update() {
        if (currAnim == null)
            return;
        var sprite = currAnim.TakeFrame();
        // A null frame means a counted Normal run has ended, and the last sprite that was set
        // stays shown.
        if (sprite == null)
            return;
        if (image != null) {
            image.sprite = sprite;
        } else if (render != null) {
            render.sprite = sprite;
        }
    }

    public void Play(string clipName, AnimWrapMode animWrapMode = AnimWrapMode.Default) {
        var clip = AnimCenter.I.Get(clipName);
        if (clip == null) {
            LogMgr.Instance.Warning("Can't find the animclip named " + clipName);
            return;
        }
        Play(clip, animWrapMode);
    }

    public void Play(AnimClip clip, AnimWrapMode animWrapMode = AnimWrapMode.Default) {
        // Default means "use the clip's own mode"; times -1 with no callback never stops, so even
        // Normal wraps around like Loop.
        if (animWrapMode == AnimWrapMode.Default)
            animWrapMode = clip.AnimWrapMode;
        DestoryAnim();
        currAnim = new Anim(clip, animWrapMode, -1, null);
        Update();
    }

    public void Play(string clipName, int times, Action lastFrameCallback) {
        var clip = AnimCenter.I.Get(clipName);
        if (clip == null) {
            LogMgr.Instance.Warning("Can't find the animclip named " + clipName);
            return;
        }
        Play(clip, times, lastFrameCallback);
    }

    public void Play(AnimClip clip, int times, Action lastFrameCallback) {
        DestoryAnim();
        // Counted playback always uses Normal, ignoring the clip's wrap mode, because only Normal
        // honours times and the finish callback.
        currAnim = new Anim(clip, AnimWrapMode.Normal, times, lastFrameCallback);
        Update();
    }

    class Anim {
        private AnimWrapMode _animWrapMode;
        /// <summary>
        /// Any value of 0 or less means play without end.
        /// </summary>
        private int _times = 1;
        private Action _finishCallback;

        /// <summary>
        /// Length of one cycle, computed as in AnimClip.FrameCount but from the wrap mode passed in
        /// rather than the clip's.
        /// </summary>
        private int _framesCount;

        private AnimClip _AnimClip;
        private float _startTime;
        private Sprite[] Sprites;

        public Anim(AnimClip animClip, AnimWrapMode animWrapMode, int times, Action finishCallback) {
            _AnimClip = animClip;
            _animWrapMode = animWrapMode;
            _times = times;
            _finishCallback = finishCallback;
            _startTime = Time.time;
            LoadSprites();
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

        public void Dispose() {
            UnloadSprites();
        }

        void LoadSprites() {
            // Sprites are taken by name here and released by the same names in UnloadSprites, so
            // the clip's Sprites must not change while this Anim lives.
            Sprites = new Sprite[_AnimClip.Sprites.Length];
            for (int i = 0; i < Sprites.Length; ++i) {
                Sprites[i] = SpriteMgr.I.TakeSprite(_AnimClip.Sprites[i]);
            }
        }

        void UnloadSprites() {
            for (int i = 0; i < Sprites.Length; ++i) {
                SpriteMgr.I.ReleaseSprite(_AnimClip.Sprites[i]);
            }
        }

        public Sprite TakeFrame() {
            var time = Time.time - _startTime;
            // Truncates elapsed time to a frame number: at 10 fps, 0.35 s gives frame 3.
            var currFrame = (int)(time * _AnimClip.FramesPerSecond);
            if (_animWrapMode == AnimWrapMode.Normal && _times > 0) {
                // For 3 frames and times 2, totalFrame is 6: the callback runs once, on the first
                // Update at frame 5 or later, and frames from 6 on return null.
                var totalFrame = _framesCount * _times;
                if (currFrame >= totalFrame - 1 && _finishCallback != null) {
                    var finishCallback = _finishCallback;
                    _finishCallback = null;
                    finishCallback();
                }
                if (currFrame >= totalFrame)
                    return null;

            }
            // With 4 sprites in PingPong, _framesCount is 6 and indices 4 and 5 map to 2 and 1,
            // giving the sequence 0,1,2,3,2,1.
            var spriteIdx = currFrame % _framesCount;
            if (_animWrapMode == AnimWrapMode.PingPong) {
                if (spriteIdx >= Sprites.Length) {
                    var framesBtwWay = Sprites.Length;
                    spriteIdx = framesBtwWay - 2 - (spriteIdx - framesBtwWay);
                }
            }
            return Sprites[spriteIdx];
        }

        /// <summary>
        /// Restarts timing from now; a finish callback that has already run stays cleared.
        /// </summary>
        public void Replay() {
            _startTime = Time.time;
        }
    }
}
