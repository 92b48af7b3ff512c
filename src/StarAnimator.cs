using System.Collections;
using UnityEngine;

/// <summary>
/// Pops the result stars in one after another.
/// </summary>
public class StarAnimator : MonoBehaviour
{
    [SerializeField]
    private GameObject[] stars;

    public IEnumerator StartAnimation(int count)
    {
        for (int i = 0; i < count; i++)
        {
            stars[i].SetActive(true);
            iTween.ScaleFrom(stars[i], Vector3.zero, 0.3f);
            yield return Yielders.Get(0.3f);
        }
    }
}
