/*
 * Plays a staggered burst of coin images that fly from a source point to a target point. OnEnable
 * resets every child of coinAnchor to a scattered, hidden start state. Initilaize then places the
 * anchor and starts move, rotate, scale and fade tweens for each child.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CoinFlyAnim : MonoBehaviour
{
    public Transform coinAnchor;
    public AnimationCurve moveCurve;
    public AnimationCurve scaleCurve;
    public AnimationCurve colorCurve;

    private Vector3 _targetPos;
    private Transform[] coinObj;

    void OnEnable()
    {
        for (int i = 0; i < coinAnchor.childCount; i++)
        {
            DOTween.Kill(coinAnchor.GetChild(i));
            // Scatters each coin within 50 units of the anchor on both axes, so the burst starts
            // spread out.
            coinAnchor.GetChild(i).localPosition = new Vector3(Random.Range(-50.00f, 50.00f), Random.Range(-50.00f, 50.00f), 0);
            coinAnchor.GetChild(i).localEulerAngles = new Vector3(0, 0, Random.Range(0.00f, 360.00f));
            // A finished play leaves each coin scaled up and transparent.
            coinAnchor.GetChild(i).localScale = Vector3.one;
            coinAnchor.GetChild(i).GetComponent<Image>().color = Color.white;
            coinAnchor.GetChild(i).gameObject.SetActive(false);

        }
    }
    public void Initilaize(Vector3 sourcePos, Vector3 targetPos)
    {
        coinAnchor.position = sourcePos;
        _targetPos = targetPos;
        PlayAnim();
    }
    void PlayAnim()
    {
        for (int i = 0; i < coinAnchor.childCount; i++)
        {
            Transform cTrans = coinAnchor.GetChild(i);
            // Each coin starts 0.1 seconds after the one before it and stays hidden until its
            // tween starts. With five coins, the last one starts at 0.4 s and lands at 0.9 s.
            cTrans.DOMove(_targetPos, 0.5f).OnStart(() =>
            {
                cTrans.gameObject.SetActive(true);
            }).SetDelay(i * 0.1f).OnComplete(() =>
            {
                cTrans.gameObject.SetActive(false);
            }).SetEase(moveCurve);

            cTrans.DORotate(Vector3.zero, 0.5f, RotateMode.Fast).SetDelay(i * 0.1f);
            cTrans.DOScale(Vector3.one * 1.5f, 0.5f).SetEase(scaleCurve).SetDelay(i * 0.1f);
            cTrans.GetComponent<Image>().DOColor(new Color(1, 1, 1, 0), 0.5f).SetEase(colorCurve).SetDelay(i * 0.1f);

        }
    }
}
