// Stand-in for the Breadcrumb AI asset's Ai component (namespace BreadcrumbAi): only its life
// state, which the game's Zombie.ZombieAI inherits and the weapons read.
using UnityEngine;

namespace BreadcrumbAi
{
    public class Ai : MonoBehaviour
    {
        public enum LIFE_STATE { IsAlive, IsDazed, IsDead, IsInvincible }

        public LIFE_STATE lifeState = LIFE_STATE.IsAlive;
    }
}
