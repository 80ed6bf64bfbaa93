using UnityEngine;

/// <summary>Lays its active children out in a row.</summary>
public class UISmartGrid : MonoBehaviour
{
	public float cellWidth = 160f;

	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf)
			{
				child.localPosition = new Vector3(cellWidth * i++, 0f, 0f);
			}
		}
	}
}
