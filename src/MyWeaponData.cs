/*
 * Per-weapon player state saved in the inventory JSON, plus upgrade figures derived from Level and
 * the weapon class in baseData. Bonus percent and damage grow with Level, while needCoin and
 * NextNeedCount give the coins and copies spent to leave the current level. The Next variants
 * repeat the calculation as if Level were one higher. Every derived property reads baseData, so it
 * must be linked before any of them is used.
 */
using UnityEngine;

[System.Serializable]
public class MyWeaponData
{
    public WeaponDataBase baseData;

    /// <summary>
    /// Marks ownership; an unowned entry keeps Level 0 and HaveCount 0.
    /// </summary>
    public bool IsHave;

    public int HaveCount;
    public int Level;

    /// <summary>
    /// Set whenever the weapon is acquired; nothing here clears it.
    /// </summary>
    public bool isNew;

    /// <summary>
    /// Class weight (C 1, B 2, A 3, S 4, any other class 0) times Level. For example, an A weapon
    /// at level 3 gives 9, and level 0 always gives 0.
    /// </summary>
    public int BonusPercent
    {
        get
        {
            int p = 0;
            switch (baseData.weaponClass)
            {
                case EObjectClass.C:
                    p = 1;
                    break;

                case EObjectClass.B:
                    p = 2;
                    break;

                case EObjectClass.A:
                    p = 3;
                    break;

                case EObjectClass.S:
                    p = 4;
                    break;
            }

            p *= Level;

            return p;
        }
    }

    /// <summary>
    /// Uses the same class weight times Level + 1, giving the bonus after one more upgrade. The A
    /// weapon at level 3 would show 12.
    /// </summary>
    public int NextBonusPercent
    {
        get
        {
            int p = 0;
            switch (baseData.weaponClass)
            {
                case EObjectClass.C:
                    p = 1;
                    break;

                case EObjectClass.B:
                    p = 2;
                    break;

                case EObjectClass.A:
                    p = 3;
                    break;

                case EObjectClass.S:
                    p = 4;
                    break;
            }

            p *= (Level + 1);

            return p;
        }
    }

    /// <summary>
    /// Starts from weaponDefaultDamage and multiplies by the class rate Level - 1 times, truncating
    /// to a whole number after each step so rounding losses add up. A B weapon with base 10 at
    /// level 3 goes 10, 23, 52 (2.3 × 23 = 52.9). Levels 0 and 1 both return the base, and classes
    /// outside C to S keep rate 5.
    /// </summary>
    public long Damage
    {
        get
        {
            double rate = 5;
            switch (baseData.weaponClass)
            {
                case EObjectClass.C:
                    rate = 2;
                    break;

                case EObjectClass.B:
                    rate = 2.3;
                    break;

                case EObjectClass.A:
                    rate = 2.7;
                    break;

                case EObjectClass.S:
                    rate = 4.9;
                    break;
            }

            long s = baseData.weaponDefaultDamage;
            for (int i = 1; i < Level; i++)
            {
                s = (long)(rate * s);
            }

            return s;
        }
    }

    /// <summary>
    /// Applies the rate Level times, which equals Damage at Level + 1. The B example at level 3
    /// gives 52 × 2.3 = 119.6, truncated to 119.
    /// </summary>
    public long NextDamage
    {
        get
        {
            double rate = 5;
            switch (baseData.weaponClass)
            {
                case EObjectClass.C:
                    rate = 2;
                    break;

                case EObjectClass.B:
                    rate = 2.3;
                    break;

                case EObjectClass.A:
                    rate = 2.7;
                    break;

                case EObjectClass.S:
                    rate = 4.9;
                    break;
            }

            long s = baseData.weaponDefaultDamage;
            for (int i = 1; i < (Level + 1); i++)
            {
                s = (long)(rate * s);
            }

            return s;
        }
    }

    /// <summary>
    /// Coins needed to upgrade from the current Level, looked up per class. Level 0 costs 0, and
    /// levels past a table use its default row: C costs 7500 from level 6 on, B 10000 from level 8,
    /// A 20000 from level 7 and S 30000 from level 5.
    /// </summary>
    public int needCoin
    {
        get
        {
            // Every branch below overwrites this starting value, so 1000 itself is never returned.
            int r = 1000;
            switch (baseData.weaponClass)
            {
                case EObjectClass.C:
                    switch (Level)
                    {
                        case 0:
                            r = 0;
                            break;

                        case 1:
                            r = 1000;
                            break;

                        case 2:
                            r = 2000;
                            break;

                        case 3:
                            r = 3000;
                            break;

                        case 4:
                            r = 4500;
                            break;

                        case 5:
                            r = 6000;
                            break;

                        case 6:
                            r = 7500;
                            break;

                        default:
                            r = 7500;
                            break;
                    }
                    break;

                case EObjectClass.B:
                    switch (Level)
                    {
                        case 0:
                            r = 0;
                            break;

                        case 1:
                            r = 3000;
                            break;

                        case 2:
                            r = 4000;
                            break;

                        case 3:
                            r = 5000;
                            break;

                        case 4:
                            r = 6000;
                            break;

                        case 5:
                            r = 7000;
                            break;

                        case 6:
                            r = 8000;
                            break;

                        case 7:
                            r = 9000;
                            break;

                        default:
                            r = 10000;
                            break;
                    }
                    break;

                case EObjectClass.A:
                    switch (Level)
                    {
                        case 0:
                            r = 0;
                            break;

                        case 1:
                            r = 5000;
                            break;

                        case 2:
                            r = 7500;
                            break;

                        case 3:
                            r = 10000;
                            break;

                        case 4:
                            r = 12500;
                            break;

                        case 5:
                            r = 15000;
                            break;

                        case 6:
                            r = 17500;
                            break;

                        default:
                            r = 20000;
                            break;
                    }
                    break;

                case EObjectClass.S:
                    switch (Level)
                    {
                        case 0:
                            r = 0;
                            break;

                        case 1:
                            r = 10000;
                            break;

                        case 2:
                            r = 15000;
                            break;

                        case 3:
                            r = 20000;
                            break;

                        case 4:
                            r = 25000;
                            break;

                        case 5:
                            r = 30000;
                            break;

                        default:
                            r = 30000;
                            break;
                    }
                    break;

                // Classes other than C, B, A and S use this longer table. It costs 90000 at levels
                // 15 and 16 and 100000 beyond.
                default:
                    switch (Level)
                    {
                        case 0:
                            r = 0;
                            break;

                        case 1:
                            r = 5000;
                            break;

                        case 2:
                            r = 10000;
                            break;

                        case 3:
                            r = 20000;
                            break;

                        case 4:
                            r = 30000;
                            break;

                        case 5:
                            r = 40000;
                            break;

                        case 6:
                            r = 40000;
                            break;

                        case 7:
                            r = 50000;
                            break;

                        case 8:
                            r = 50000;
                            break;

                        case 9:
                            r = 60000;
                            break;

                        case 10:
                            r = 60000;
                            break;

                        case 11:
                            r = 70000;
                            break;

                        case 12:
                            r = 70000;
                            break;

                        case 13:
                            r = 80000;
                            break;

                        case 14:
                            r = 80000;
                            break;

                        case 15:
                            r = 90000;
                            break;

                        case 16:
                            r = 90000;
                            break;

                        default:
                            r = 100000;
                            break;
                    }
                    break;
            }

            return r;
        }
    }

    /// <summary>
    /// Copies consumed by an upgrade from the current Level, regardless of class: 1 at level 0, 2
    /// at levels 1–2, 3 at 3–4, 4 at 5–6 and 5 from level 7 on.
    /// </summary>
    public int NextNeedCount
    {
        get
        {
            int count = 2;
            switch (Level)
            {
                case 0:
                    count = 1;
                    break;

                case 1:
                    count = 2;
                    break;

                case 2:
                    count = 2;
                    break;

                case 3:
                    count = 3;
                    break;

                case 4:
                    count = 3;
                    break;

                case 5:
                    count = 4;
                    break;

                case 6:
                    count = 4;
                    break;

                case 7:
                    count = 5;
                    break;

                case 8:
                    count = 5;
                    break;

                default:
                    count = 5;
                    break;
            }

            return count;
        }
    }
}
