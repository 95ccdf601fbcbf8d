/*
 * Holds the equipped weapon's damage and skill gauge, and runs its skill. SetWeaponBaseData has to
 * run first, because it sets weaponData, MyDamage and the gauge size that every other method
 * reads. SkillGaugeUp fills the gauge by combo tier. Once the gauge is full, SkillActive calls
 * Skill, which picks one of four routines by weaponData's skill and hands it to
 * GameManager.SkillAction. The skill timing and tweens run on real time, so they keep going while
 * Time.timeScale is changed. skillGaugeStop holds back gauge gain while a skill runs, and each
 * skill's ending calls BgReset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

//기본 무기 클래스.
[System.Serializable]
public class WeaponBase : MonoBehaviour
{
    [SerializeField]
    private GameObject magicCircleSrc;
    [SerializeField]
    private GameObject magicBombSrc;
    [SerializeField]
    private GameObject axeMan01Src;
    [SerializeField]
    private GameObject axeMan02Src;
    [SerializeField]
    private GameObject axeMan03Src;
    [SerializeField]
    private GameObject axeMan04Src;
    [SerializeField]
    private GameObject thunderBomb;
    [SerializeField]
    private GameObject redSparkSrc01;
    [SerializeField]
    private GameObject redSparkSrc02;
    [SerializeField]
    private GameObject redSparkSrc03;
    [SerializeField]
    private GameObject superExplosionSrc;

    /// <summary>
    /// Goes true when the dragon form starts and is cleared in SkillGianticBuffOffReal.
    /// </summary>
    public bool IsDragonMode { get; private set; }
    [SerializeField]
    private GameObject dragonHeadObj;
    [SerializeField]
    private Sprite dragonSprite;
    /// <summary>
    /// The weapon sprite saved when the dragon form starts and put back when it ends.
    /// </summary>
    private Sprite prevSprite;

    [SerializeField]
    private GameObject thunderParticleObj;
    [SerializeField]
    protected float weaponDamage = 1;
    [SerializeField]
    [Range(2.3f, 10)]
    public float weaponRange = 2.3f; //무기 범위.

    public SpriteRenderer spriteRenderer;

    /// <summary>
    /// The gauge capacity. SetWeaponBaseData replaces this default with 60, 50, 40 or 30 for
    /// classes C to S, so a higher class needs fewer strikes to fill it.
    /// </summary>
    [SerializeField]
    protected float skillGauge = 2; //스킬게이지
    protected float skillGaugeNow;
    /// <summary>
    /// The fill fraction for the UI. For example, 15 out of a capacity of 30 gives 0.5. The clamp
    /// in SkillGaugeUp keeps it at 1 or below.
    /// </summary>
    public float SKILLGAUGERATIO { get { return skillGaugeNow / skillGauge; } }

    /// <summary>
    /// Weapon damage plus the inventory bonus percent, set in SetWeaponBaseData.
    /// </summary>
    public long MyDamage { get; private set; }

    public MyWeaponData weaponData;

    /// <summary>
    /// True only while the critical buff runs, from SkillCriticalBuff until SkillCirticalBuffOff.
    /// </summary>
    public bool isCriticalMode { get; private set; }
    public void SetWeaponBaseData(MyWeaponData data)
    {
        weaponData = data;

        spriteRenderer.sprite = weaponData.baseData.weaponSprite;
        MyDamage = weaponData.Damage;

        // Integer math truncates the bonus. Damage 250 with a 12 percent bonus gives 250*12/100 =
        // 30, so MyDamage becomes 280.
        MyDamage += MyDamage * InventoryManager.Instance.GetBonusPercent() / 100;
        // A class not listed here keeps the earlier skillGauge value.
        switch (weaponData.baseData.weaponClass)
        {
            case EObjectClass.C:
                skillGauge = 60;
                break;
            case EObjectClass.B:
                skillGauge = 50;
                break;
            case EObjectClass.A:
                skillGauge = 40;
                break;
            case EObjectClass.S:
                skillGauge = 30;
                break;
        }
    }

    /// <summary>
    /// While this is true, SkillGaugeUp adds nothing. The skill routines set it and clear it.
    /// </summary>
    private bool skillGaugeStop = false;

    //superClass에서 곡괭이 스킬 기동시.
    public bool SkillActive()
    {
        // Fires only on a full gauge. It resets the gauge to zero and refreshes the UI bar, and
        // the return value tells the caller whether the skill ran.
        if (skillGaugeNow >= skillGauge)
        {
            Skill();
            skillGaugeNow = 0;
            UIGameManager.Instance.SetSkillFillAmount(SKILLGAUGERATIO);
            return true;
        }
        return false;
    }

    //파고들시 스킬게이지 업.
    public void SkillGaugeUp()
    {
        if (skillGaugeStop) return;
        // Gain per dig by combo: 0 to 9 gives 1, 10 to 19 gives 1.5, 20 to 29 gives 2, 30 to 49
        // gives 2.5, and 50 or more gives 3. For example, a class S gauge of 30 at combo 25 fills
        // in 15 digs.
        float amount = 1;
        if (GameManager.Instance.combo < 10)
        {
            amount = 1f;
        }
        else if (GameManager.Instance.combo < 20)
        {
            amount = 1.5f;
        }
        else if (GameManager.Instance.combo < 30)
        {
            amount = 2f;
        }
        else if (GameManager.Instance.combo < 50)
        {
            amount = 2.5f;
        }
        else
        {
            amount = 3f;
        }
        skillGaugeNow += amount;
        // The clamp keeps the gauge from passing capacity, so SKILLGAUGERATIO never goes above 1.
        skillGaugeNow = Mathf.Clamp(skillGaugeNow, 0, skillGauge);
        UIGameManager.Instance.SetSkillFillAmount(SKILLGAUGERATIO);
    }
    protected virtual void Skill()
    {
        // Buff skills show the blue effect and attack skills show the red one. A skill value not
        // listed here runs nothing.
        switch (weaponData.baseData.weaponSkill)
        {
            case ESkill.CRITICAL_BUFF:
                GameManager.Instance.BlueActiveEffect();
                GameManager.Instance.SkillAction(SkillCriticalBuff, false);
                break;
            case ESkill.GIGANTIC:
                GameManager.Instance.BlueActiveEffect();
                GameManager.Instance.SkillAction(SkillGianticBuff, false);
                break;
            case ESkill.ONEPUNCHMAN:
                GameManager.Instance.RedActiveEffect();
                GameManager.Instance.SkillAction(SkillOnePunchMan,true);
                break;
            case ESkill.SPELL_FLAME:
                GameManager.Instance.RedActiveEffect();
                GameManager.Instance.SkillAction(SkillMagicSpell,true);
                break;
        }
    }
    private void SkillMagicSpell()
    {
        // 4.7 seconds matches the coroutine's real-time waits: 1 + 0.7 + 2.5 spread over all hits
        // + 0.5.
        GameManager.Instance.SkillOverWaitTime = 4.7f;
        StartCoroutine(SkillMagicCoroutine());
    }
    private IEnumerator SkillMagicCoroutine()
    {
        // The circle spawns at the camera with z set to zero, so it sits on the 2D plane.
        Vector3 pos = CameraFollow.Instance.transform.position;
        pos.z = 0;
        GameObject circleObj = Instantiate(magicCircleSrc, pos, Quaternion.identity);
        Transform magicTrans = circleObj.transform;
        MagicCircle magicCircle = circleObj.GetComponent<MagicCircle>();
        magicTrans.localScale = Vector3.one * 0.8f;
        // SetUpdate(true) makes these tweens run on unscaled time, like the real-time waits below.
        magicTrans.DOScale(1, 0.2f).SetUpdate(true);
          
        foreach (SpriteRenderer sR in magicCircle.spriteRenderers)
        {
            sR.color = new Color(1, 1, 1, 0);
            sR.DOColor(Color.white, 0.2f).SetUpdate(true);
        }
        // After a 0.5 second delay the circle moves to 2 units above the player and tilts 88
        // degrees about X, so it lies almost flat.
        magicTrans.DOMove(PlayerController.Instance.transform.position + Vector3.up * 2, 0.5f).SetUpdate(true).SetDelay(0.5f);
        magicTrans.DORotate(new Vector3(88, 0, 0), 0.5f).SetUpdate(true).SetDelay(0.5f);
        yield return new WaitForSecondsRealtime(1f);


        GameObject bombObj = Instantiate(magicBombSrc, magicTrans.position, Quaternion.identity);
        Animator anim = bombObj.GetComponent<Animator>();
        yield return new WaitForSecondsRealtime(0.7f);
        AudioManager.Instance.PlaySFX("magic_bomb");
        GameManager.Instance.ShakeRotateCamera(3, 3);
        int attackCount = 5;
        // The number of hits depends on the class. Any other class keeps 5.
        switch (weaponData.baseData.weaponClass)
        {
            case EObjectClass.C:
                attackCount = 15;
                break;
            case EObjectClass.B:
                attackCount = 21;
                break;
            case EObjectClass.A:
                attackCount = 30;
                break;
            case EObjectClass.S:
                attackCount = 40;
                break;
        }
        // The hits spread over 2.5 seconds. Class S with 40 hits waits 0.0625 seconds between
        // them.
        float intervalDelayTime = 2.5f/attackCount;

        // Damage varies by plus or minus 20 percent, then is split by 5, with a floor of 1.
        // MyDamage 1000 with a roll of 0.1 gives 1100, then 220 per hit.
        long damage = MyDamage + (long)(Random.Range(-0.2f, 0.2f) * MyDamage);
        damage /= 5;
        if (damage <= 0) damage = 1;


        // Copying the list to an array fixes the targets at cast time, so buildings spawned or
        // removed during the waits don't change the loop.
        List<Building> list = BuildingManager.Instance.spawnBuildingList;
        Building[] buildings = new Building[list.Count];
        for (int a = 0; a < list.Count; a++)
        {
            buildings[a] = list[a];
        }
        for (int i = 0; i < attackCount; i++)
        {
            for (int j = 0; j < buildings.Length; j++)
            {
                // A building destroyed between hits compares equal to null in Unity and is
                // skipped.
                if (buildings[j] != null)
                {
                    buildings[j].AllHit(damage);
                }
            }
            yield return new WaitForSecondsRealtime(intervalDelayTime);
        }
        // The bomb plays its End animation, and the circle fades after a 0.3 second delay. Both
        // objects are destroyed after 0.5 seconds, once the fade is done.
        anim.Play("End");
        foreach (SpriteRenderer sR in magicCircle.spriteRenderers)
        {
            sR.DOColor(new Color(1,1,1,0), 0.2f).SetUpdate(true).SetDelay(0.3f);
        }
        yield return new WaitForSecondsRealtime(0.5f);

        Destroy(bombObj);
        Destroy(circleObj);
        skillGaugeStop = false;
        BgReset();
    }
    private void SkillOnePunchMan()
    {
        // The player is frozen and hidden with zero alpha until the coroutine restores physics and
        // colour.
        skillGaugeStop = true;
        // Class C's hit delays add up to about 2.4 seconds. With the other waits, the total comes
        // near this 4.8.
        GameManager.Instance.SkillOverWaitTime = 4.8f;
        PlayerController.Instance.character.rigidbody2D.isKinematic = true;
        PlayerController.Instance.character.rigidbody2D.velocity = Vector2.zero;
        foreach (SpriteRenderer sR in PlayerController.Instance.spriteRenderers)
        {
            sR.color = new Color(1, 1, 1, 0);
        }
        StartCoroutine(SkillOnePunchManCoroutine());
    }
    private IEnumerator SkillOnePunchManCoroutine()
    {
        // The ray starts half a unit below the weapon and runs up to half a unit past the top edge
        // of the camera view. It only hits Floor colliders.
        int floorLayerMask = LayerMask.GetMask("Floor");
        Vector3 pos = Camera.main.ViewportToWorldPoint(new Vector2(0.5f, 1));
        float dist = pos.y - transform.position.y +0.5f;
        RaycastHit2D info = Physics2D.Raycast(transform.position + new Vector3(0,-0.5f,0), Vector3.up, dist, floorLayerMask);
        Vector3 pivotPos = Vector3.zero;
        // A floor hit runs the full combo on that floor. With no floor, only a short axe-man show
        // plays and no damage is dealt.
        if (info.collider != null)
        {

            // The other floors of the same building turn black for focus and are set back to white
            // after the combo.
            Floor floor = info.collider.gameObject.GetComponentInParent<Floor>();
            List<Floor> list= floor.myBuilding.floorList;
            for(int i = 0; i < list.Count; i++)
            {
                if(list[i] != floor)
                {
                    foreach (SpriteRenderer spriteRenderer in list[i].spriteRenderer)
                    {
                        spriteRenderer.color = Color.black;
                    }
                }
            }
            // Camera following is paused so the tween can hold the view 1.5 units above the target
            // floor.
            CameraFollow.Instance.isPause = true;
            float prev = CameraFollow.Instance.transform.position.y;
            CameraFollow.Instance.transform.DOMoveY(floor.transform.position.y+1.5f, 0.5f).SetUpdate(true).SetEase(Ease.InCubic);
            foreach (SpriteRenderer sR in floor.spriteRenderer)
            {
                // The target floor draws 100 orders higher. The same amount is taken off after the
                // combo.
                sR.sortingOrder += 100;
            }
            pivotPos = floor.transform.position;
            yield return new WaitForSecondsRealtime(0.2f);
            float total = 0;
            long damage = this.MyDamage + (long)(Random.Range(-0.2f, 0.2f) * MyDamage);
            long powerDamage = 0;
            int count = 10;
            // The class sets the hit count and the total damage. Any other class keeps 10 hits and
            // a powerDamage of 0.
            switch (weaponData.baseData.weaponClass)
            {
                case EObjectClass.C:
                    count = 10;
                    powerDamage = damage * 10;
                    break;
                case EObjectClass.B:
                    count = 14;
                    powerDamage = damage * 15;
                    break;
                case EObjectClass.A:
                    count = 18;
                    powerDamage = damage * 20;
                    break;
                case EObjectClass.S:
                    count = 26;
                    powerDamage = damage * 30;
                    break;
            }

            for (int i = 0; i < count; i++)
            {
                // The delay shrinks by 0.035 each hit, from 0.4, down to a floor of 0.07. Hit 9
                // waits 0.085, and hits from 10 on wait 0.07, so class C's ten hits take 2.425
                // seconds.
                float delay = Mathf.Max(0.4f - i * 0.035f, 0.07f);
                total += delay;
                yield return new WaitForSecondsRealtime(delay);
                float randX = Random.Range(-3f, 3f);
                float randY = Random.Range(0f, 3f);
                GameManager.Instance.ShakePositionCamera(0.8f, 0.15f);
                Vector3 vec = new Vector3(randX, randY, 0);
                GameObject axeMan = null;
                // The four axe-man prefabs are used in turn.
                switch (i%4)
                {
                    case 0:
                        axeMan = Instantiate(axeMan01Src, pivotPos + vec, Quaternion.identity);
                        break;
                    case 1:
                        axeMan = Instantiate(axeMan02Src, pivotPos + vec, Quaternion.identity);
                        break;
                    case 2:
                        axeMan = Instantiate(axeMan03Src, pivotPos + vec, Quaternion.identity);
                        break;
                    case 3:
                        axeMan = Instantiate(axeMan04Src, pivotPos + vec, Quaternion.identity);
                        break;
                }
                if(axeMan != null)
                {
                    Animator anim = axeMan.GetComponent<Animator>();
                    if(anim != null)
                    {
                        // Animation speed rises from 0.3 to 1 over the first five hits. For
                        // example, i=2 gives 0.58, and Lerp clamps i of 5 or more to 1.
                        anim.speed = Mathf.Lerp(0.3f,1, i / 5f);
                    }
                }
                GameObject src = null;
                Vector3 finalSpawnPos = pivotPos + vec;
                // Each hit also spawns three spark prefabs, one of each kind, at random offsets
                // and random rotations.
                for (int j = 0; j < 3; j++)
                {
                    if (j == 0)
                    {
                        src = redSparkSrc01;
                    }
                    else if (j == 1)
                    {
                        src = redSparkSrc02;
                    }
                    else if (j == 2)
                    {
                        src = redSparkSrc03;
                    }
                    float randXpos = Random.Range(-3.5f, 3.5f);
                    float randYpos = Random.Range(0f, 3f);
                    Vector3 vecf = new Vector3(randXpos, randYpos, 0);
                    GameObject bomb = Instantiate(src, pivotPos + vecf, Quaternion.Euler(0, 0, Random.Range(0f, 360f)));
                    AudioManager.Instance.PlaySFX("player_lightning");
                }
                // This only shows a number: powerDamage/count/2 per hit. Class C with damage 1000
                // shows 10000/10/2 = 500. The real damage is applied once after the loop.
                UIGameManager.Instance.DamageUI(pivotPos, powerDamage / count / 2);
                // The floor can be destroyed during the real-time waits, and Unity's null check
                // then skips these effects.
                if (floor != null)
                {
                    floor.fbe.HitSound();
                    floor.HitColor();
                    GameManager.Instance.PlayTempParticle(floor.transform.position + Vector3.up * 1.5f);
                }
                
            }
            Debug.Log("total Time = " + total);

            foreach (SpriteRenderer sR in PlayerController.Instance.spriteRenderers)
            {
                sR.color = new Color(1, 1, 1, 1);
            }
            // Sets the darkened floors back to white.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != floor)
                {
                    foreach (SpriteRenderer spriteRenderer in list[i].spriteRenderer)
                    {
                        spriteRenderer.color = Color.white;
                    }
                }
            }
            if (floor != null)
            {
                foreach (SpriteRenderer sR in floor.spriteRenderer)
                {
                    sR.sortingOrder -= 100;
                }
                // The building's motion is stopped, then the whole powerDamage lands in one
                // Floor.Hit call, and its result is not used.
                floor.myBuilding.rigidbody2D.velocity = Vector2.zero;
                UIGameManager.Instance.FlashScreen(0.1f, 0.1f);
                GameManager.Instance.ShakePositionCamera(0.3f, 0.8f);
                if (floor.Hit(powerDamage, true, 0.5f))
                {
                }
                GameObject bomb = Instantiate(superExplosionSrc, pivotPos + Vector3.up * 1.5f, Quaternion.identity);
                AudioManager.Instance.PlaySFX("player_skill_thunder_bomb");

            }
            // The camera goes back to following before the player is moved.
            CameraFollow.Instance.isPause = false;
            yield return new WaitForSecondsRealtime(0.4f);
            PlayerController.Instance.character.collider2D.isTrigger = false;
            PlayerController.Instance.character.rigidbody2D.isKinematic = false;
            PlayerController.Instance.character.rigidbody2D.velocity = Vector3.zero;
            PlayerController.Instance.character.InAir();

            // The player ends up 2 units below the floor's pivot.
            PlayerController.Instance.transform.position = pivotPos + Vector3.down * 2;

        }
        else
        {
            // Fallback: seven axe men, 0.1 seconds apart, spawn above the player, and no target
            // takes damage.
            pivotPos = PlayerController.Instance.transform.position + Vector3.up * 2.5f;
            Debug.Log("floor is null");
            yield return new WaitForSecondsRealtime(0.2f);
            for (int i = 0; i < 7; i++)
            {
                yield return new WaitForSecondsRealtime(0.1f);
                float randX = Random.Range(-3f, 3);
                float randY = Random.Range(0f, 3f);
                Vector3 vec = new Vector3(randX, randY, 0);
                Vector3 finalSpawnPos = pivotPos + vec;
                switch (i % 4)
                {
                    case 0:
                        Instantiate(axeMan01Src, finalSpawnPos, Quaternion.identity);
                        break;
                    case 1:
                        Instantiate(axeMan02Src, finalSpawnPos, Quaternion.identity);
                        break;
                    case 2:
                        Instantiate(axeMan03Src, finalSpawnPos, Quaternion.identity);
                        break;
                    case 3:
                        Instantiate(axeMan04Src, finalSpawnPos, Quaternion.identity);
                        break;
                }
            }
            foreach (SpriteRenderer sR in PlayerController.Instance.spriteRenderers)
            {
                sR.color = new Color(1, 1, 1, 1);
            }
        }
        // Both branches share this ending. It restores player physics and time scale, lets the
        // gauge fill again, lifts the touch block and tells GameManager the skill is over.
        PlayerController.Instance.character.collider2D.isTrigger = false;
        PlayerController.Instance.character.rigidbody2D.isKinematic = false;
        PlayerController.Instance.character.rigidbody2D.velocity = Vector3.zero;
        PlayerController.Instance.character.InAir();
        Time.timeScale = 1;
        skillGaugeStop = false;
        BgReset();
        UIGameManager.Instance.TouchBlockOff();
        GameManager.Instance.SkillCancel();
    }
    void SkillGianticBuff()
    {
        PlayerController.Instance.GhostOn();
        skillGaugeStop = true;
        GameManager.Instance.SkillOverWaitTime = 0.8f;
        // The range bonus of 5.6 is taken back off in SkillGianticBuffOff, so the two calls must
        // stay paired.
        PlayerController.Instance.attackRange += 5.6f;
        prevSprite = spriteRenderer.sprite;
        spriteRenderer.sprite = dragonSprite;
        Vector3 pos = CameraFollow.Instance.transform.position;
        pos.z = 0;
        // The dragon head spawns at the camera's position on the z=0 plane.
        GameObject dragonHead = Instantiate(dragonHeadObj, pos, Quaternion.identity);
        UIGameManager.Instance.FlashScreen(0.2f, 0.1f);
        AudioManager.Instance.PlaySFX("player_skill_thunder_bomb");
        for (int i = 0; i < 3; i++)
        {
            GameObject src = null;
            if (i == 0)
            {
                src = redSparkSrc01;
            }
            else if (i == 1)
            {
                src = redSparkSrc02;
            }
            else if (i == 2)
            {
                src = redSparkSrc03;
            }
            float randX = Random.Range(-3.5f, 3.5f);
            float randY = Random.Range(0f, 3f);
            Vector3 vec = new Vector3(randX, randY, 0);
            GameObject bomb = Instantiate(src, PlayerController.Instance.transform.position + vec, Quaternion.Euler(0, 0, Random.Range(0f, 360f)));
            AudioManager.Instance.PlaySFX("player_lightning");
        }
        PlayerController.Instance.CharacterFlash();
        IsDragonMode = true;
        GameManager.Instance.ShakeRotateCamera(2.5f, 0.4f);
        PlayerController.Instance.spearChangeParticle.gameObject.SetActive(true);
        PlayerController.Instance.spearChangeParticle.Play();
        float time = 3;
        // Duration by class: C 3, B 5, A 8, S 12 seconds. Any other class keeps 3.
        switch (weaponData.baseData.weaponClass)
        {
            case EObjectClass.C:
                time = 3;
                break;
            case EObjectClass.B:
                time = 5;
                break;
            case EObjectClass.A:
                time = 8;
                break;
            case EObjectClass.S:
                time = 12;
                break;
        }
        // Invoke counts scaled time, so the buff lasts longer whenever timeScale is below 1.
        Invoke("SkillGianticBuffOff", time);
    }
    void SkillGianticBuffOff()
    {

        PlayerController.Instance.attackRange -= 5.6f;
        // StartCoroutine below runs SkillGianticBuffOffReal up to its first yield at once. That
        // sets timeScale back to 1 and lifts the touch block before this method returns.
        Time.timeScale = 0;

        UIGameManager.Instance.TouchBlockOn();
        spriteRenderer.sprite = prevSprite;
        StartCoroutine(SkillGianticBuffOffReal());
        PlayerController.Instance.spearChangeParticle.gameObject.SetActive(false);

    }
    /// <summary>
    /// The whole body runs before the single yield. It clears the gauge stop, the background, the
    /// ghost effect and dragon mode.
    /// </summary>
    IEnumerator SkillGianticBuffOffReal()
    {
		UIGameManager.Instance.TouchBlockOff();
		skillGaugeStop = false;
        Time.timeScale = 1;
        BgReset();
        PlayerController.Instance.GhostOff();
        IsDragonMode = false;
        yield return null;
    }
    void SkillCriticalBuff()
    {
        PlayerController.Instance.GhostOn();
        GameManager.Instance.SkillOverWaitTime = 0.85f;
        skillGaugeStop = true;
        isCriticalMode = true;
        Instantiate(thunderParticleObj, PlayerController.Instance.transform.position, Quaternion.identity);
        AudioManager.Instance.PlaySFX("player_skill_thunder");
        float time = 3;
        switch (weaponData.baseData.weaponClass)
        {
            case EObjectClass.C:
                time = 3;
                break;
            case EObjectClass.B:
                time = 5;
                break;
            case EObjectClass.A:
                time = 8;
                break;
            case EObjectClass.S:
                time = 12;
                break;
        }
        // Invoke finds the method by this exact string, so it must match the method name
        // SkillCirticalBuffOff as written. Renaming only the method would stop the buff from ever
        // ending.
        Invoke("SkillCirticalBuffOff", time);
    }
    void SkillCirticalBuffOff()
    {
        isCriticalMode = false;
        skillGaugeStop = false;
        PlayerController.Instance.StopCharacterBlink();
        BgReset();
        PlayerController.Instance.GhostOff();
    }
    /// <summary>
    /// Every skill's ending calls this, so the darkened background from activation goes away.
    /// </summary>
    void BgReset()
    {
        GameManager.Instance.BlackBGOff();
    }
}
