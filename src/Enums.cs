/// <summary>
/// 게임 전역에서 쓰는 열거형
/// </summary>
public enum ESceneNum
{
    /// <summary>
    /// Values are explicit, so Main and Game keep their numbers whatever the member order.
    /// </summary>
    Main = 1,
    Game = 2,
}

public enum EWeapon
{
    /// <summary>
    /// Values follow declaration order from 0, so inserting a member mid-list renumbers every later
    /// weapon.
    /// </summary>
    SWORD_01 = 0,
    SPEAR_01,
    AXE_01,
    STAFF_01,
    SWORD_02,
    SPEAR_02,
    AXE_02,
    STAFF_02,
    SWORD_03,
    SPEAR_03,
    AXE_03,
    STAFF_03,
    SWORD_04,
    SPEAR_04,
    AXE_04,
    STAFF_04,
}

public enum ESkill
{
    CRITICAL_BUFF,
    GIGANTIC,
    ONEPUNCHMAN,
    SPELL_FLAME,
}

public enum EObjectClass
{
    /// <summary>
    /// GetItemSlot labels C as common, B as epic, A as unique and S as legendary, and colors each
    /// by tier.
    /// </summary>
    C,
    B,
    A,
    S,
}

public enum ECostumeType
{
    Head,
    Clothes,
    Pants,
    HAT,
    SHIELD,
}

public enum ECostumeHead
{
    HEAD_01,
    HEAD_02,
    HEAD_03,
    HEAD_04,
    HEAD_05,
    HEAD_06,
}

public enum ECostumeClothes
{
    CLOTHES_01,
    CLOTHES_02,
    CLOTHES_03,
    CLOTHES_04,
    CLOTHES_05,
    CLOTHES_06,
}

public enum ECostumePants
{
    PANTS_01,
    PANTS_02,
    PANTS_03,
    PANTS_04,
    PANTS_05,
    PANTS_06,
}

public enum ECostumeHat
{
    HAT_01,
    HAT_02,
    HAT_03,
    HAT_04,
    HAT_05,
    HAT_06,
}

public enum ECostumeShield
{
    SHIELD_01,
    SHIELD_02,
    SHIELD_03,
    SHIELD_04,
    SHIELD_05,
    SHIELD_06,
}

public enum EGetCostumeType
{
    GOLD,
    DIAMOND,
    ADVERTISEMENT,
}

public enum EFloorAnchor
{
    /// <summary>
    /// Values are fixed explicitly, so reordering members does not change them.
    /// </summary>
    Left = 0,
    Mid = 1,
    Right = 2,
    ALL = 3,
}

public enum EFloorType
{
    NORMAL,
    ITEM,
    NEVERBREAK,
}

public enum EBuilding
{
    NORMAL,
    RANDOM,
    ITEM,
    BOSS,
}

public enum ButtonType
{
    Color,
    Sprite,
}

public enum ERewardVideo
{
    FREE_DIAMOND,
    FREE_GOLDBOX,
    FREE_EXPENSIVEGOLDBOX,
}

public enum EStorePack
{
    /// <summary>
    /// IapManager.Grant maps the pack product ids to these members before calling
    /// PlayerInfo.BuyPackage.
    /// </summary>
    STARTER,
    KNIGHT,
    ROYAL,
}
