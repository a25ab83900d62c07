/*
 * Gives blocks visual feedback: rotated blocks swing back into place, and blocks that don't fit
 * blink.
 */
using UnityEngine;
public class AnimatedBlockViewHandler : IBlockViewHandler
{
    public void OnBlockDidRotate(BlockView _view)
    {
        Quaternion q = _view.transform.localRotation;

        // The view snaps to a 90-degree Z rotation, then eases back to zero, so the block appears
        // to swing into its new orientation.
        Vector3 fromRot = new Vector3(0, 0, 90);
        _view.transform.localRotation = Quaternion.Euler(fromRot);

        TweenRotationGlobal twr = UITweener.Begin<TweenRotationGlobal>(_view.gameObject, 0.2f, 0.0f);

        twr.from = fromRot;
        twr.to = Vector3.zero;
        twr.method = UITweener.Method.EaseOut;
    }

    public void OnGameLostByNonfittingBlocks(System.Collections.Generic.IList<BlockView> _view)
    {
        foreach (var view in _view)
        {
            if (view != null)
            {
                view.Blink(3);
            }
        }
    }
}
