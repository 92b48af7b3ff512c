// Stand-in for the Standard Assets image effect VignetteAndChromaticAberration
// (UnityStandardAssets.ImageEffects). Nothing is drawn: it keeps its settings.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class VignetteAndChromaticAberration : MonoBehaviour
    {
        public float blur;
    }
}
