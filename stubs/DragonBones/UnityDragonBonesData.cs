// Stand-in for DragonBones' Unity runtime: UnityDragonBonesData, the asset that holds an armature's data, here an empty holder.
namespace DragonBones
{
    public class UnityDragonBonesData : UnityEngine.Object
    {
    }
}
