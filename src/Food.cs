/*
 * Amounts of hp and food attached to an edible item.
 */
using UnityEngine;

public class Food : MonoBehaviour {
    public float hpAdd;
    public float foodAdd;
}
