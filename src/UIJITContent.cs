using System.Collections.Generic;
using UnityEngine;

/// <summary>Hands out the cells of a list on request and takes them back.</summary>
public abstract class JITContentProtocol
{
	public abstract int Len { get; }
	public abstract UIWidget CellAt(int index);
	public abstract void Retire(UIWidget cell);
}

/// <summary>A list whose cells its protocol makes just in time.</summary>
public class UIJITContent : MonoBehaviour
{
	public JITContentProtocol proto;
	private readonly List<UIWidget> cells = new List<UIWidget>();

	/// <summary>Shows the cells from index on, until the protocol gives none.</summary>
	public void Populate(int index)
	{
		Empty();
		for (var cell = proto.CellAt(index); cell != null; cell = proto.CellAt(++index))
		{
			cells.Add(cell);
		}
	}

	public void Empty()
	{
		foreach (var cell in cells)
		{
			proto.Retire(cell);
		}
		cells.Clear();
	}
}
