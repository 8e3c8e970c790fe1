/*
 * Moves the object back and forth horizontally. From Start it tweens local x to 0.4, then to 0.8,
 * each over 0.8 seconds, with each completion starting the other without end.
 */
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DG.Tweening;
using UnityEngine;
using ZendaRa;

public class Tip : MonoBehaviour
{
    private bool flag;

    private void Start() {
        flag = true;
        TweenMoveLeft();
    }
    private void  TweenMoveRight() {
        var tween = transform.DOLocalMoveX(0.8f , 0.8f);
        tween.OnComplete(() => { TweenMoveLeft(); });
    }

    private void TweenMoveLeft() { 
        var tween = transform.DOLocalMoveX(0.4f, 0.8f);
        tween.OnComplete(() => { TweenMoveRight(); });
    }
}
