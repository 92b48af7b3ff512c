/*
 * An empty MonoBehaviour with no fields or callbacks, so attaching it has no effect.
 */
using UnityEngine;

public class Particle2DTest : MonoBehaviour {

}
