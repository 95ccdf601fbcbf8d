using UnityEngine;

/// <summary>
/// A weapon skill's data (DataManager.skillDataList).
/// </summary>
[System.Serializable]
public class SkillData
{
    public ESkill skillType;
    public Sprite skillIcon;
}
