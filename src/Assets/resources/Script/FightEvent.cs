using System.Collections.Generic;

//竞技场战斗录像中的一个事件
public class FightEvent
{
    public byte fromIndex;      //十位为FighterType,个位为下标
    public byte targetIndex;
    public byte fightMsgType;   //0待机 1普通攻击 3伤害 4添加状态 5发射炮弹 7炮弹移动 8炮弹消失
    public List<float> datas = new List<float>();
}
