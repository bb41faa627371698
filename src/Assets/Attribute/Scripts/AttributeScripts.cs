/*
 * Shows one attribute row as a name, a fill bar and a bonus label, built from a current value and
 * a maximum. Init does all the work; Start and Update are empty.
 */
using UnityEngine;

public class AttributeItem : MonoBehaviour {
    public UILabel AttributeName;
    public UISlider Percent;
    public UILabel AddNum;

    internal float NowNum, MaxNum;
    internal int NameIndex;

    /// <summary>
    /// Init the specified nameIndex, nowNum and maxNum.初始化属性条目，每个条目包括具体属性，与当前
    /// </summary>
    /// <param name="nameIndex">Name index.</param>
    /// <param name="nowNum">Now number.</param>
    /// <param name="maxNum">Max number.</param>
    public void Init(int nameIndex, float nowNum, float maxNum)
    {
        NowNum = nowNum;
        MaxNum = maxNum;
        NameIndex = nameIndex;
        // A value of 0 hides the attribute's name behind question marks, and the branch below then
        // leaves the bonus label empty.
        AttributeName.text = nowNum == 0 ? "???" : UtilManager.ToAttributeStr(nameIndex, false);
        // The fill is the plain ratio, so 30 of 120 gives 0.25.
        Percent.value = nowNum / maxNum;
        if (nowNum == 0)
        {
            AddNum.text = string.Empty;
        }
        else
        {
            AddNum.text = "+" + nowNum.ToString();
            //切换新的 "+" 显示格式
            if (NameIndex == 17)
            {
                AddNum.text = "+" + (nowNum * 100).ToString() + "%";
            }
            else
            {
                AddNum.text = "+" + nowNum.ToString();
            }
        }
    }

    void Start () {
	}
    
    void Update () {
	}
}
