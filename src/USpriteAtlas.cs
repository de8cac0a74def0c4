/*
 * Maps names to sprites set in the inspector. The lookup dictionary is built in Awake while
 * playing, or lazily on the first lookup otherwise. A null, empty or unknown name returns null.
 */
using System.Collections.Generic;
using UnityEngine;

public class USpriteAtlas : MonoBehaviour {

    [System.Serializable]
    public class SpritePair
    {
        public string name;
        public Sprite sprite;

        public SpritePair(string name, Sprite sp)
        {
            this.name = name;
            this.sprite = sp;
        }
    }

    public SpritePair[] sprites;

    protected Dictionary<string, SpritePair> spriteDic;


    // Use this for initialization
    protected void Awake () {
        if (Application.isPlaying)
        {
            UpdateSprite();
        }
    }

    public void UpdateSprite()
    {
        if(sprites != null)
        {
            spriteDic = new Dictionary<string, SpritePair>();
            for(int i = 0; i < sprites.Length; i++)
            {
                // Indexer assignment does not throw on duplicate names; the later pair wins.
                spriteDic[sprites[i].name] = sprites[i];
            }
        }
    }

    public Sprite GetSprite(string name)
    {
        var pair = GetSpritePair(name);
        if(pair != null)
        {
            return pair.sprite;
        }
        return null;
    }

    public SpritePair GetSpritePair(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        if (spriteDic == null)
        {
            // The lazy build covers lookups made in edit mode or before Awake; after sprites
            // changes, UpdateSprite must be called again.
            UpdateSprite();
        }
        SpritePair pair = null;
        spriteDic.TryGetValue(name, out pair);

        return pair;
    }

    public SpritePair[] GetSprites()
    {
        return sprites;
    }
}
