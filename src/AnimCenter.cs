/*
 * Keeps a process-wide registry of animation clips by string key, reached through the static
 * instance I; adding a key that already exists or getting an unknown key throws an Exception.
 */
using System.Collections.Generic;
using System;

public class AnimCenter {
    Dictionary<string, AnimClip> _animMap = new Dictionary<string, AnimClip>();

    public AnimCenter() {
    }

    public static AnimCenter I = new AnimCenter();


    public void Add(string key, AnimClip animClip) {
        if (_animMap.ContainsKey(key)) {
            throw new Exception("anim key:" + key + " is already existing");
        }
        _animMap.Add(key, animClip);
    }

    public AnimClip Get(string key) {
        AnimClip animClip;
        if (!_animMap.TryGetValue(key, out animClip)) {
            throw new Exception("anim key:" + key + " not found");
        }
        return animClip;
    }
}
