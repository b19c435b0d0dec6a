// Stand-in for the NGUI widgets the scripts use: labels keep their text, sprites their name,
// sliders and inputs their value; UIGrid.Reposition lays its children out in a column.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public class UIInput : MonoBehaviour
{
	public string value = "";
}

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 1f;

	/// <summary>
	/// One column only, while NGUI's grid also lays out rows.
	/// </summary>
	public void Reposition()
	{
		int row = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(0f, -cellHeight * row++, 0f);
		}
	}
}
