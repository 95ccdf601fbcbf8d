/*
 * Builds a stack of Floor objects as children of one body, sizes a single box collider over them,
 * and lets the stack fall under scaled gravity until its lowest floor reaches the ground line at y
 * = -2.9. Awake creates the floors from prefabs according to the building type, then BuildingInit
 * sizes the collider and sets gravity and a speed cap from BuildingManager's level. Each
 * LateUpdate tests the lowest floor, floorList[0], against the ground; on the first contact the
 * anchor settings and the player's position decide between OnGroundHit and DestroyBuilding. Floors
 * report their own destruction through DestroyMe, and subclasses hook in through the empty virtual
 * methods.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
public class Building : MonoBehaviour
{
	[HideInInspector]
	public Transform transform;

	[HideInInspector]
	public Rigidbody2D rigidbody2D;

	/// <summary>
	/// Floor prefabs. BOSS and the default case spawn one of each in order; RANDOM uses index 0 for
	/// the base floor and draws any other index for upper floors.
	/// </summary>
	public List<GameObject> floorObjs;

	public EBuilding myBuildingType;

	public bool floorAnchorInverse = false;

    public EFloorAnchor floorAnchor = EFloorAnchor.ALL;

    public List<Floor> floorList = new List<Floor>();

    private BoxCollider2D boxCollider2D;

    /// <summary>
    /// Overwritten in FloorInit with the height of the first spawned floor's first sprite.
    /// </summary>
    private float buildingHeight = 3.788043f;

    /// <summary>
    /// Floor count at spawn, kept so DestroyMe can work out how many floors have gone.
    /// </summary>
    private int spawnBlockNum;

    /// <summary>
    /// Vertical overlap subtracted per floor, so floor i sits at i * (buildingHeight - offset).
    /// </summary>
    public float offset;

    /// <summary>
    /// Replaced in BuildingInit, so the inspector value has no effect after Awake.
    /// </summary>
    public float limitVelocity = 10f;
	
	/// <summary>
	/// Percent chance, 0 to 100, that an upper floor of a RANDOM building uses a prefab other than
	/// index 0.
	/// </summary>
	[Range(0, 100)]
	[SerializeField]
	private float randomAnothorPercent = 30;

    [HideInInspector]
    public Collider2D collider2D;

	/// <summary>
	/// Set on the first landing so the landing reactions run once; DestroyMe and BounceBuilding
	/// clear it again.
	/// </summary>
	public bool IsOnGround
	{
		get;
		private set;
	}

	/// <summary>
	/// FloorInit must run first, because BuildingInit sizes the collider from floorList and
	/// buildingHeight.
	/// </summary>
	private void Awake()
	{
		rigidbody2D = GetComponent<Rigidbody2D>();
		transform = GetComponent<Transform>();
		collider2D = GetComponent<Collider2D>();
		FloorInit();
		BuildingInit();
	}

	private void FloorInit()
	{
		switch (myBuildingType)
		{
		// Stacks the floors with no overlap and gives each one twenty times the usual hp.
		case EBuilding.BOSS:
	    {
	        for (int j = 0; j < floorObjs.Count; j++)
	        {
	            GameObject floorObj = Object.Instantiate(floorObjs[j], transform);
	            Transform floorTransform = floorObj.transform;
	            Floor floor = floorObj.GetComponent<Floor>();
	            if (j == 0)
	            {
	                buildingHeight = floor.spriteRenderer[0].bounds.size.y;
	            }
	            floorTransform.localPosition = new Vector3(0f, buildingHeight * j, 0f);
	            floor.myBuilding = this;
	            floorList.Add(floor);
	            floor.SetHp(BuildingManager.Instance.BUILDINGHP * 20); 
	        }
	        break;
	    }
		case EBuilding.RANDOM:
		{
            // The integer Random.Range excludes its upper bound, so a RANDOM building has 6 to 11
            // floors.
            for (int floorIndex = 0, floorCount = Random.Range(6, 12); floorIndex < floorCount; floorIndex++)
            {
                GameObject floorPrefab = null; 

                // 건물 종류 선정
                if (Random.Range(0f, 100f) <= randomAnothorPercent && floorIndex != 0)
                {
                    // The base floor (index 0) always uses prefab 0; an upper floor that wins the
                    // roll draws from prefabs 1 to Count - 1.
                    floorPrefab = floorObjs[Random.Range(1, floorObjs.Count)];
                }
                else
                {
                    floorPrefab = floorObjs[0];
                }

                GameObject floorObj = Object.Instantiate(floorPrefab, transform);
                Transform floorTransform = floorObj.transform;
                Floor floor = floorObj.GetComponent<Floor>();
                if (floorIndex == 0)
                {
                    buildingHeight = floor.spriteRenderer[0].bounds.size.y;
                    floorTransform.localPosition = new Vector3(0f, buildingHeight * floorIndex, 0f);
                }
                else
                {
                    // Example: height 3.788 and offset 0.3 put floor 2 at 2 * 3.488 = 6.976.
                    floorTransform.localPosition = new Vector3(0f, buildingHeight * floorIndex - offset*floorIndex, 0f);
                }
                foreach (SpriteRenderer spriteRenderer in floor.spriteRenderer)
                {
                    // Higher floors get a higher sorting order, so each one draws over the floor
                    // below it.
                    spriteRenderer.sortingOrder = floorIndex;
                }
                floor.myBuilding = this;
                floorList.Add(floor);
                floor.SetHp(BuildingManager.Instance.BUILDINGHP);
            }
            break;
	    }
		default:
	    {
	        for (int i = 0; i < floorObjs.Count; i++)
	        {
	            GameObject floorObj = Object.Instantiate(floorObjs[i], transform);
	            Transform floorTransform = floorObj.transform;
	            Floor floor = floorObj.GetComponent<Floor>();
	            if (i == 0)
	            {
	                buildingHeight = floor.spriteRenderer[0].bounds.size.y;
	                floorTransform.localPosition = new Vector3(0f, buildingHeight * i, 0f);
	            }
	            else
	            {
	                floorTransform.localPosition = new Vector3(0f, buildingHeight * i - offset * i, 0f);
	            }
	            foreach (SpriteRenderer spriteRenderer in floor.spriteRenderer)
	            {
	                // Same stacking as in RANDOM, but the sorting order starts at 5.
	                spriteRenderer.sortingOrder = 5 + i;
	            }
	            floor.myBuilding = this;
	            floorList.Add(floor);
	            floor.SetHp(BuildingManager.Instance.BUILDINGHP);
	        }
	        break;
	    }
		}
	}

    private void BuildingInit()
	{
		boxCollider2D = GetComponent<BoxCollider2D>();
        spawnBlockNum = floorList.Count;
        // Covers every floor: count * (height - offset), with the offset set to half that height
        // so the box starts at the building's pivot.
        Vector2 colliderSize = new Vector2(boxCollider2D.size.x, floorList.Count * buildingHeight - offset * floorList.Count);
        Vector2 colliderOffset = new Vector2(0f, colliderSize.y / 2f);
        boxCollider2D.size = colliderSize;
        boxCollider2D.offset = colliderOffset;
        IsOnGround = false;
        int buildingLevel = BuildingManager.Instance.BUILDINGLEVEL;
        // A boss counts as twice the level, so it reaches the fastest settings sooner.
        if (myBuildingType == EBuilding.BOSS)
        {
            buildingLevel *= 2;
        }
        rigidbody2D.mass = 1000f;
        float gravityScale = rigidbody2D.gravityScale;
        // t maps level 1 to 0 and level 50 to 1. Level 1 gives gravityRatio 1 and a cap of 12;
        // level 50 gives 5 and 30; level 25.5 gives 3 and 21.
        float t = Mathf.InverseLerp(1f, 50f, buildingLevel);
        gravityRatio = 1f + Mathf.Lerp(0f, 4f, t);
        limitVelocity = 10f + Mathf.Lerp(2f, 20f, t);
        // Multiplies the gravity scale the rigidbody already had, so the base value set on the
        // prefab still counts.
        rigidbody2D.gravityScale = gravityRatio * gravityScale;
    }

    /// <summary>
    /// Caps only downward speed; once over the cap the velocity becomes straight down at the cap,
    /// which also zeroes x.
    /// </summary>
    private void FixedUpdate()
    {
        if (rigidbody2D.velocity.y < -limitVelocity)
        {
            rigidbody2D.velocity = Vector2.down * limitVelocity;
        }
        Fixed_Update();
    }

    protected virtual void Fixed_Update()
    {
    }

    /// <summary>
    /// -2.9 is the ground line for the lowest floor. The first block sets the player's crossing
    /// flag, the second lands the building, and the third drives the HP bar.
    /// </summary>
    private void LateUpdate()
    {
        float lowestFloorY = 0f;
        if (floorList.Count > 0)
        {
            lowestFloorY = floorList[0].transform.position.y;
        }
        if (BuildingManager.Instance.IsBetterNearBuilding(this))
        {
            // Only the building BuildingManager picks as nearest, and only once its base is within
            // 2 units of the ground (y at or below -0.9), sets the crossing flag.
            if (lowestFloorY <= -2.9f + 2f)
            {
                if (floorAnchor == EFloorAnchor.ALL)
                {
                    PlayerController.Instance.character.isCrossBuilding = true;
                }
                else if (floorAnchor == PlayerController.Instance.myPosAnchor)
                {
                    PlayerController.Instance.character.isCrossBuilding = true;
                }
                else if (floorAnchorInverse)
                {
                    PlayerController.Instance.character.isCrossBuilding = true;
                }
            }
            else
            {
                PlayerController.Instance.character.isCrossBuilding = false;
            }
        }

        if (lowestFloorY < -2.9f)
        {
            // Stops the body and makes it kinematic so it rests on the ground line instead of
            // sinking.
            rigidbody2D.velocity = Vector2.zero;
            rigidbody2D.isKinematic = true;
            Vector3 position = transform.position;
            float lowestFloorLocalY = 0f;
            if (floorList.Count > 0)
            {
                lowestFloorLocalY = floorList[0].transform.localPosition.y;
            }
            // Moves the whole building so the lowest floor's world y is exactly -2.9; a floor with
            // local y 0 puts the building itself at -2.9.
            position.y = -2.9f - lowestFloorLocalY;
            transform.position = position;

            if (!IsOnGround)
            {
                IsOnGround = true;
                GameManager.Instance.DustGroundParticle(floorList[0].transform.position);
                GameManager.Instance.ShakeRotateCamera(2.5f, 0.4f);
                // ALL always hurts the player. With a matching anchor, a base at or above the
                // player hurts the player unless the building is inverse, and a base below the
                // player destroys the building. A non-matching inverse building hurts only when
                // above the player; any other case destroys it.
                if (floorAnchor != EFloorAnchor.ALL)
                {
                    if (floorAnchor == PlayerController.Instance.myPosAnchor)
                    {
                        if (floorList[0].transform.position.y >= PlayerController.Instance.transform.position.y)
                        {
                            if (floorAnchorInverse)
                            {
                                DestroyBuilding();  // 무적 건물로 땅을 막은 경우 건물 파괴
                            }
                            else
                            {
                                OnGroundHit();
                            }
                        }
                        else
                        {
                            DestroyBuilding(); // 건물 파괴
                        }
                    }
                    else if (floorAnchorInverse)
                    {
                        if (floorList[0].transform.position.y >= PlayerController.Instance.transform.position.y)
                        {
                            OnGroundHit();
                        }
                        else
                        {
                            DestroyBuilding();
                        }
                    }
                    else
                    {
                        DestroyBuilding();
                    }
                }
	            else
	            {
	                OnGroundHit();
	            }
            }
        }
        if (!isHpBarOpen)  // 아직 HP바를 켜지 않았다면?
        {
            if (BuildingManager.Instance.IsBetterNearBuilding(this))   // 이 건물이 타게팅된 건물인가?
            {
                if ((PlayerController.Instance.transform.position - transform.position).magnitude < 8.0f)   // HP 표시 가능한 거리?
                {
                    UIGameManager.Instance.FloorSetActive(true);
                    isHpBarOpen = true;
                }
            }
        }
        else
        {
            // Once the bar is open it shows the lowest floor's hp every frame; this class never
            // closes it again.
            if (floorList.Count > 0)
            {
                UIGameManager.Instance.FloorHp(floorList[0].nowHp, floorList[0].maxHp);
            }
        }
    }

    private bool isHpBarOpen;

	/// <summary>
	/// An ITEM building is destroyed on landing. Any other type hurts the player and sets
	/// isBuildingOnGround, which makes Floor.Hit destroy a non-boss floor with its next hit.
	/// </summary>
	private void OnGroundHit()
	{
		GameManager.Instance.ResetCombo();
		if (myBuildingType != EBuilding.ITEM)
		{
			UIGameManager.Instance.HitCharacter();
			UIGameManager.Instance.HitBloodScreen();
			PlayerController.Instance.character.isBuildingOnGround = true;
            GameManager.Instance.ShakeRotateCamera(2.5f, 0.4f);
            floorList[0].fbe.OnGroundSound();
		}
		else
		{
			DestroyBuilding();
		}
	}

	/// <summary>
	/// Set in BuildingInit and reused by BounceBuilding, so a building that falls faster is also
	/// thrown up harder.
	/// </summary>
	private float gravityRatio = 1f;

    /// <summary>
    /// 건물을 hit했을 때 위로 튀어오르게 하는 함수
    /// </summary>
	public void BounceBuilding(float ratio = 1f)
	{
		// Plays the lowest floor's bounce animation and shake, then throws the building upward and
		// calls AfterBounce.
		if (floorList.Count > 0)
		{
			floorList[0].AnimatorAction();
			floorList[0].BouncePosition();
		}
		GameManager.Instance.ShieldEffect(floorList[0].transform.position);
		if (myBuildingType == EBuilding.BOSS)
		{
			// A boss is thrown 20% harder.
			ratio *= 1.2f;
		}
		// Lifts the building off the exact ground line where a landing left it, before it is made
		// dynamic again.
		transform.position += new Vector3(0f, 0.01f, 0f);
		if (rigidbody2D.isKinematic)
		{
			rigidbody2D.isKinematic = false;
		}
		IsOnGround = false;
		rigidbody2D.velocity = Vector2.zero;
		// With gravityRatio 1 and ratio 1 the impulse is 3240, which gives the 1000-mass body a
		// speed change of 3.24 upward; a boss at the same level gets 3888.
		rigidbody2D.AddForce(Vector2.up * 4500f * gravityRatio * 0.72f * ratio, ForceMode2D.Impulse);
		AfterBounce();
	}

	/// <summary>
	/// Called by Floor.Destroy. Removes the floor, shrinks the collider, makes non-boss buildings
	/// fall again, and destroys the building when it has no floors left.
	/// </summary>
	public void DestroyMe(Floor floor)
	{
		BeforeDestroyFloor();
		if (floorList.Contains(floor))
		{
			floorList.Remove(floor);
		}
		Object.Destroy(floor.gameObject);
		IsOnGround = false;
		int remainingFloors = floorList.Count;
		int destroyedFloors = spawnBlockNum - remainingFloors;
		// The box covers the destroyed floors above the remaining ones: with 8 spawned and 5 left
		// it is 3 heights tall, centred 6.5 heights up, so it spans 5 to 8 heights.
		Vector2 colliderSize = new Vector2(9.057971f, destroyedFloors * buildingHeight);
		Vector2 colliderOffset = new Vector2(0f, colliderSize.y / 2f + buildingHeight *remainingFloors);
		boxCollider2D.size = colliderSize;
		boxCollider2D.offset = colliderOffset;
		// A boss stays kinematic if it was; any other building is made dynamic so it falls again
		// after losing a floor.
		if (myBuildingType != EBuilding.BOSS)
		{
			if (rigidbody2D.isKinematic)
			{
				rigidbody2D.isKinematic = false;
			}
		}
        if (floorList.Count <= 0)
        {
            DestroyBuilding();
        }
	}

	/// <summary>
	/// Runs the BeforeDestroy hook first, so a subclass can react while the building is still
	/// registered and whole. Then it unregisters the building and plays the lowest floor's break
	/// effects if a floor is left.
	/// </summary>
	public void DestroyBuilding()
	{
		BeforeDestroy();
		BuildingManager.Instance.RemoveBuilding(this);
		if (floorList.Count > 0)
		{
			if (floorList[0].fbe)
			{
				floorList[0].fbe.BrokenEffect();
			}
			if (floorList[0].fbe)
			{
				floorList[0].fbe.BrokenSound();
			}
		}
        // Clears the crossing flag only for anchors that could have set it in LateUpdate without
        // the inverse flag.
        if (floorAnchor == EFloorAnchor.ALL || floorAnchor == PlayerController.Instance.myPosAnchor)
        {
            PlayerController.Instance.character.isCrossBuilding = false;
        }
		Object.Destroy(gameObject);
	}

	/// <summary>
	/// Empty hooks. BeforeDestroy runs in DestroyBuilding, BeforeDestroyFloor in DestroyMe,
	/// BeforeHit and AfterHit in Floor.Hit, and AfterBounce at the end of BounceBuilding.
	/// </summary>
	protected virtual void BeforeDestroy()
	{
	}

	protected virtual void BeforeDestroyFloor()
	{
	}

	public virtual void BeforeHit()
	{
	}

	public virtual void AfterHit()
	{
	}

    public virtual void AfterBounce()
    {

    }
	/// <summary>
	/// Goes through Floor.SetHp, so each floor's own hpRatio still scales the value it gets.
	/// </summary>
	public void AllSetHp(long hp)
	{
		for (int i = 0; i < floorList.Count; i++)
		{
			floorList[i].SetHp(hp);
		}
	}


	/// <summary>
	/// Hits every floor as a critical hit.
	/// </summary>
	public void AllHit(long damage)
	{
		for (int i = 0; i < floorList.Count; i++)
		{
			if (floorList[i].Hit(damage, true))
			{
				// Hit returns true when the floor was destroyed. DestroyMe then removes it from
				// floorList, so the index steps back to visit the floor that moved into slot i.
				i--;
			}
		}
	}
}
