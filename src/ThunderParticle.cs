/*
 * Public parameterless effect hooks: a thunder bomb with camera shake and a stronger player
 * attack, dust at the camera's x and y, screen flashes, and player blink or white.
 */
using UnityEngine;

public class ThunderParticle : MonoBehaviour
{
  
    [SerializeField]
    GameObject thunderBombSrc;
    [SerializeField]
    GameObject thunderDustSrc;


    public void ThunderBomb()
    {
        GameManager.Instance.ShakeRotateCamera(15, 0.7f);

        AudioManager.Instance.PlaySFX("player_skill_thunder_bomb");

        Instantiate(thunderBombSrc, transform.position + Vector3.up * 0.8f, Quaternion.identity);
        // Triples damage and stretches range 1.5 times, so the default 4.8 reaches 7.2 units.
        PlayerController.Instance.AttackFloorRayCast(3, 1.5f);
    }
    public void ThunderDust()
    {

        Vector3 pos = Camera.main.transform.position;
        pos.z = 0;


        Instantiate(thunderDustSrc, pos, Quaternion.Euler(0,0,-90));
    }
   

        

    public void Blink()
    {
        UIGameManager.Instance.FlashScreen(0.2f, 0.2f);
    }

    public void BlinkShort()
    {
        UIGameManager.Instance.FlashScreen(0.15f, 0.08f);
    }

    public void OnCharacterBlink()
    {
        PlayerController.Instance.CharacterBlink();
    }

    public void OnCharacterWhite()
    {
        PlayerController.Instance.SetCharacterWhite(1f);
    }
}
