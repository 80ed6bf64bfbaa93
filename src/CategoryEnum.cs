/// <summary>
/// Names the asset category that a screen or a load belongs to; it is passed when adding screens
/// and loading materials.
/// </summary>
public enum CategoryEnum
{
	Loading,
	Opening,
	Common,
	Battle
}
