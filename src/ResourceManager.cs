using UnityEngine;

public static class ResourceManager
{
	public static GameObject Spawn(string path, Transform parent = null, CategoryEnum category = CategoryEnum.Common)
	{
		var go = Resources.Load<GameObject>(path);
		if (go == null)
		{
			throw new UnityException("no prefab " + path);
		}
		go.transform.SetParent(parent);
		return go;
	}

	public static void Unspawn(GameObject go)
	{
		Object.Destroy(go);
	}
}
