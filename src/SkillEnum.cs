/// <summary>
/// Skill codes; Skill_1 through Skill_5 run 101–105, and Skill_6 is set to 107.
/// </summary>
public enum SkillEnum
{
    Skill_DianZan = 10,
    Skill_DaoDan = 20,
    Skill_1 = 101,
    Skill_2,
    Skill_3,
    Skill_4,
    Skill_5,
    Skill_6 = 107,
}
