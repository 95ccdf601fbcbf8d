/*
 * Spawns the jump particle beside this character with the same position and scale, and plays the
 * jump sound.
 */
using UnityEngine;
using DG.Tweening;

public class MainUICharacter : MonoBehaviour
{
    [SerializeField] GameObject jumpParticle;

    public void Jump()
    {
        // Parenting to the same parent makes copying localScale give the same visual size.
        GameObject tempObj = Instantiate(jumpParticle, transform.parent);

        Transform tempTrans = tempObj.transform;

        tempTrans.localScale = transform.localScale;
        tempTrans.position = transform.position;

        AudioManager.Instance.PlaySFX("player_jump");
    }
}
