/*
 * Maps names to arrays of DragonBones data set in the inspector. The lookup dictionary is built in
 * Awake while playing, or lazily on the first lookup otherwise. A null, empty or unknown name
 * returns null.
 */
using System.Collections.Generic;
using UnityEngine;

using DragonBones;

public class BoneDataAtlas : MonoBehaviour {

    [System.Serializable]
    public class BoneDataPair
    {
        public string name;
        public UnityDragonBonesData[] data;

        public BoneDataPair(string name, UnityDragonBonesData[] data)
        {
            this.name = name;
            this.data = data;
        }
    }

    public BoneDataPair[] datas;

    protected Dictionary<string, BoneDataPair> dataDic;


    // Use this for initialization
    protected void Awake () {
        if (Application.isPlaying)
        {
            UpdateBoneData();
        }
    }

    public void UpdateBoneData()
    {
        if(datas != null)
        {
            dataDic = new Dictionary<string, BoneDataPair>();
            for(int i = 0; i < datas.Length; i++)
            {
                // Indexer assignment does not throw on duplicate names; the later entry wins.
                dataDic[datas[i].name] = datas[i];
            }
        }
    }

    public UnityDragonBonesData[] GetBoneData(string name)
    {
        var res = GetBoneDataPair(name);
        if(res != null)
        {
            return res.data;
        }
        return null;
    }

    public BoneDataPair GetBoneDataPair(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        if (dataDic == null)
        {
            // The lazy build covers lookups made in edit mode or before Awake; after datas
            // changes, UpdateBoneData must be called again to see the changes.
            UpdateBoneData();
        }
        BoneDataPair pair = null;
        dataDic.TryGetValue(name, out pair);

        return pair;
    }

    public BoneDataPair[] GetBoneDatas()
    {
        return datas;
    }
}
