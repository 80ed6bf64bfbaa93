// Stand-in for the UI toolkit's panel (NGUI): renders nothing; holds its clip area.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	/// <summary>The visible area, in the same space as the content the panel's scroll view reports.</summary>
	public Bounds clipArea;

	/// <summary>
	/// The shift that brings the content box (min, max) back inside the clip area: a box larger than
	/// the area must cover it, a smaller one must lie within it.
	/// </summary>
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		return new Vector3(Shift(min.x, max.x, clipArea.min.x, clipArea.max.x), Shift(min.y, max.y, clipArea.min.y, clipArea.max.y));
	}

	private static float Shift(float min, float max, float areaMin, float areaMax)
	{
		bool larger = max - min > areaMax - areaMin;
		if (larger ? min > areaMin : min < areaMin)
		{
			return areaMin - min;
		}
		if (larger ? max < areaMax : max > areaMax)
		{
			return areaMax - max;
		}
		return 0f;
	}
}
