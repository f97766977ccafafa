using DG.Tweening;
using UnityEngine;

public class BackgroundAnim : MonoBehaviour
{
    public float duration = .5f;
    public float maxScale = 30f;

    /// <summary>
    /// Grows an effect of that colour from pos, then removes it.
    /// </summary>
    public void Init(Color color, Vector2 pos)
    {
        DOAnim(color, pos, Vector3.zero, Vector3.one * maxScale);
    }

    /// <summary>
    /// Shrinks an effect of that colour to pos, then removes it.
    /// </summary>
    public void InitReverse(Color color, Vector2 pos)
    {
        DOAnim(color, pos, Vector3.one * maxScale, Vector3.zero);
    }

    private void DOAnim(Color color, Vector2 pos, Vector3 from, Vector3 to)
    {
        GetComponent<SpriteRenderer>().color = color;
        transform.position = pos;
        transform.localScale = from;
        transform.DOScale(to, duration).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
}
