using UnityEngine;
using UnityEngine.UI;
using TMPro;
using AFramework;
using AFramework.UI;

public class FlashScreen : BaseUIMenu
{
	/// <summary>
	/// Pop is replaced by CanvasManager.PopSelf with makePause set to true.
	/// </summary>
	public override void Pop()
	{
		CanvasManager.PopSelf(this, makePause: true);
	}
}
