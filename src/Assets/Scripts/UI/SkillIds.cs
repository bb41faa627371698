//有专属特效的英雄ID (英雄表id)
public enum HeroId
{
    Yadianna = 9,
    Kula = 13,
}

//技能序号,技能名最后一位 (1为大招)
public enum SkillId
{
    Skill2 = 2,
    Skill3 = 3,
    Skill4 = 4,
}
