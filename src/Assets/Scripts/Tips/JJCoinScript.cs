/*
 * Keeps the arena coin label in step with ArenaPanel.instance_.SelfInfo.coin. RefreshJJCoin
 * applies a signed change to that value and redraws the label.
 */
using UnityEngine;

public class JJCoinScript : MonoBehaviour
{
	public UILabel JJCoin;

	public static JJCoinScript instance_;
	// Use this for initialization
	void Start ()
	{
		instance_ = this;

		if (ArenaPanel.instance_ != null)
		{
			JJCoin.text = ArenaPanel.instance_.SelfInfo.coin.ToString ();
		}

	}

	public void RefreshJJCoin(int count)
	{
		if (count < 0)
		{
			// The coin count is unsigned, so a negative change is applied as a subtraction of its
			// magnitude; for example, -30 subtracts 30.
			uint val = (uint)Mathf.Abs(count);
			ArenaPanel.instance_.SelfInfo.coin -= (uint)val;
		}
		else
		{
			ArenaPanel.instance_.SelfInfo.coin += (uint)count;
		}
		JJCoin.text = ArenaPanel.instance_.SelfInfo.coin.ToString ();
	}
}
