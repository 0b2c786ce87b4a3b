using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class Player : MonoBehaviour {
    public RigidbodyFirstPersonController rfps;
    /// <summary>
    /// Holds the weapon and the build preview; its Animator swings.
    /// </summary>
    public Transform hand;
    private VSound[] swingSounds;

    void Start() {
        swingSounds = VSound.NewRandom("swing");
    }

    public void handAttack() {
        hand.GetComponent<Animator>().SetTrigger("attack");
        VSound.PlayRandom(swingSounds);
    }
}
