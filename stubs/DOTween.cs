// Stand-in for DOTween's namespace: Selector imports DG.Tweening and calls nothing from it.
namespace DG.Tweening
{
}
