// Stand-in for DamageNumbersPro's DamageNumber: a spawned number is written out instead of drawn.
using UnityEngine;

namespace DamageNumbersPro
{
    public class DamageNumber : MonoBehaviour
    {
        public void Spawn(Vector3 position, float number) => Debug.Log($"{name} {number} at {position}");

        public void Spawn(Vector3 position) => Debug.Log($"{name} at {position}");
    }
}
