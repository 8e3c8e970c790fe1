/*
 * Bobs the object diagonally around its starting local position. MoveUp and MoveDown each start a
 * one-second DOTween local move, and each one's completion callback starts the other, with no exit
 * condition.
 */
using UnityEngine;
using DG.Tweening;

public class ArrowAnimation : MonoBehaviour
{
    private Vector3 initPositon;
    void Start()
    {
        // The targets are local positions, so the start is stored as one too.
        initPositon = transform.localPosition;
        MoveUp();
    }

    void Update()
    {

    }

    void MoveUp()
    {
        // The target is 10 left and 10 up from the start, and MoveDown's is the mirror of it, so
        // each leg travels between the two corners. z is forced to 0.
        Tween tween = transform.DOLocalMove(new Vector3(initPositon.x - 10, initPositon.y + 10, 0), 1);
        tween.OnComplete(() =>
        {
            MoveDown();
        });
    }

    void MoveDown()
    {
        Tween tween = transform.DOLocalMove(new Vector3(initPositon.x + 10, initPositon.y - 10, 0), 1);
        tween.OnComplete(() =>
        {
            MoveUp();
        });
    }
}
