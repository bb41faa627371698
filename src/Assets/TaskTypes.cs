//成长任务类型 CGrowTask.type (从1开始)
public enum GrowTaskType
{
    Level = 1,          //玩家等级
    PtMap = 2,          //通关普通关卡
    JyMap = 3,          //通关精英关卡
    HeroJinjie = 4,     //英雄进阶
    CallHero = 5,       //召唤英雄
    CallHero1 = 6,      //召唤英雄
}

//任务状态
public enum TaskState
{
    Not = 0,        //未完成
    Finish = 1,     //已完成未领取
}
