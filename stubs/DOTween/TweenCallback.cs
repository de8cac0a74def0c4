// Stand-in for DOTween's DG.Tweening.TweenCallback, the only DOTween type the code names.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
