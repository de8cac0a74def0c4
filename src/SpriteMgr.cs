/*
 * Shares sprite atlases loaded from asset bundles and counts how many callers use each. A sprite
 * path's directory names the atlas: slashes become underscores for the bundle name, and the last
 * directory segment names a prefab whose USpriteAtlas component supplies sprites by name.
 * TakeSprite and PreloadSprites load an atlas on first use and add one to its count. ReleaseSprite
 * and UnloadSprites subtract one and dispose the bundle reference at zero, so each take or preload
 * needs one matching release.
 */
using System.Collections.Generic;
using System.IO;
using Mars.Core;
using UnityEngine;
using Object = UnityEngine.Object;

public class SpriteMgr
{
    class SpriteAtlasInfo
    {
        public USpriteAtlas atlas;
        /// <summary>
        /// Takes and preloads minus releases; the entry is removed when this reaches zero.
        /// </summary>
        public int reference;
        /// <summary>
        /// Held while the entry exists, so ResourceReference.UnloadUnusedAssets leaves the bundle
        /// loaded.
        /// </summary>
        public ResourceReference rr;
    }

    public static SpriteMgr I = new SpriteMgr();

    private Dictionary<string, SpriteAtlasInfo> allInfos = new Dictionary<string, SpriteAtlasInfo>();

    public SpriteMgr() { }

    private void ParsePath(string path,
            out string abName, out string spriteName, out string assetName)
    {
        // "ui/common/icon_gold" gives bundle "ui_common", prefab "common" and sprite "icon_gold";
        // a path with no directory throws.
        string dir = Path.GetDirectoryName(path);
        dir = dir.Trim();
        if (string.IsNullOrEmpty(dir))
        {
            throw new System.Exception("Invalid sprite path:" + path);
        }

        assetName = Path.GetFileName(dir);
        abName = dir.Replace('/', '_');
        spriteName = Path.GetFileName(path);
    }

    public void PreloadSprites(string path)
    {
        // Takes the atlas directory itself, so "ui/common" shares its entry and count with
        // TakeSprite("ui/common/icon_gold").
        path = path.Trim();
        string assetName = Path.GetFileName(path);
        string abName = path.Replace('/', '_');

        SpriteAtlasInfo atlasInfo;
        if (!allInfos.TryGetValue(abName, out atlasInfo))
        {
            ResourceReference res = ResourceReference.Create(abName);
            GameObject obj = res.Load<GameObject>(assetName);
            if (obj == null)
            {
                LogMgr.Instance.Error("Can't find {0} from ab:{1}", assetName, abName);
                // A failed load disposes its handle and registers nothing, so no release is owed.
                res.Dispose();
                return;
            }
            USpriteAtlas atlas = obj.GetComponent<USpriteAtlas>();
            if (atlas == null)
            {
                LogMgr.Instance.Error("It is not bind USpriteAtlas");
                res.Dispose();
                return;
            }
            atlas.UpdateSprite();

            atlasInfo = new SpriteAtlasInfo();
            atlasInfo.atlas = atlas;
            atlasInfo.reference = 0;
            atlasInfo.rr = res;
            allInfos.Add(abName, atlasInfo);
        }
        ++atlasInfo.reference;
    }

    public void UnloadSprites(string path)
    {
        path = path.Trim();
        string assetName = Path.GetFileName(path);
        string abName = path.Replace('/', '_');

        SpriteAtlasInfo atlasInfo;
        if (!allInfos.TryGetValue(abName, out atlasInfo))
        {
            // Unknown paths are ignored, including releases after the count has reached zero and
            // the entry was removed.
            return;
        }
        --atlasInfo.reference;
        if (atlasInfo.reference == 0)
        {
            atlasInfo.rr.Dispose();
            allInfos.Remove(abName);
        }
    }


    public Sprite TakeSprite(string path)
    {
        string abName, spriteName, assetName;
        ParsePath(path, out abName, out spriteName, out assetName);

        SpriteAtlasInfo atlasInfo;
        if (!allInfos.TryGetValue(abName, out atlasInfo))
        {
            ResourceReference res = ResourceReference.Create(abName);
            GameObject obj = res.Load<GameObject>(assetName);
            if (obj == null)
            {
                LogMgr.Instance.Error("Can't find {0} from ab:{1}", assetName, abName);
                res.Dispose();
                return null;
            }
            USpriteAtlas atlas = obj.GetComponent<USpriteAtlas>();
            if (atlas == null)
            {
                LogMgr.Instance.Error("It is not bind USpriteAtlas");
                res.Dispose();
                return null;
            }
            atlas.UpdateSprite();

            atlasInfo = new SpriteAtlasInfo();
            atlasInfo.atlas = atlas;
            atlasInfo.reference = 0;
            atlasInfo.rr = res;
            allInfos.Add(abName, atlasInfo);
        }
        // The count grows even if GetSprite finds no sprite, so the call still needs a
        // ReleaseSprite.
        ++atlasInfo.reference;
        return atlasInfo.atlas.GetSprite(spriteName);
    }

    public void ReleaseSprite(string path)
    {
        string abName, spriteName, assetName;
        ParsePath(path, out abName, out spriteName, out assetName);

        SpriteAtlasInfo atlasInfo;
        if (!allInfos.TryGetValue(abName, out atlasInfo))
        {
            return;
        }
        --atlasInfo.reference;
        if (atlasInfo.reference == 0)
        {
            atlasInfo.rr.Dispose();
            allInfos.Remove(abName);
        }
    }
}
