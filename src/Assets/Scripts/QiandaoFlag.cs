//今日是否已签到
public enum QiandaoFlag
{
    Had = 1,
}
