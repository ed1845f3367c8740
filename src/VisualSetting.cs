/*
 * Holds inspector-assigned material arrays for walls, floors and inner walls in four level
 * settings, and exposes them through a static instance set in Awake. Each getter checks the
 * setting against laboratory, cyber, library and sewerage in turn. It returns that field's array
 * itself, so changes to it reach every caller.
 */
using UnityEngine;

public class VisualSetting : MonoBehaviour
{
    /// <summary>
    /// Last VisualSetting to run Awake; null until then, so callers must run later.
    /// </summary>
    public static VisualSetting instance;

	/// <summary>
	/// The Header attributes only group these arrays in the inspector.
	/// </summary>
	[Header("Walls")]
	public Material[]                              labWallMaterials;
	public Material[]                              libraryWallMaterials;
	public Material[]                              sewerageWallMaterials;
	public Material[]                              cyberWallMaterials;

	[Header("Floor")]
	public Material[]                              labFloorMaterials;
	public Material[]                              libraryFloorMaterials;
	public Material[]                              sewerageFloorMaterials;
	public Material[]                              cyberFloorMaterials;

	[Header("InnerWalls")]
	public Material[]                              labInnerWallMaterials;
	public Material[]                              libraryInnerWallMaterials;
	public Material[]                              sewerageInnerWallMaterials;
	public Material[]                              cyberInnerWallMaterials;

	private void Awake()
	{
		instance = this;
	}
	public Material[] getWallMaterialsForSetting(LevelSetting setting)
	{
		if (setting.Equals(LevelSetting.laboratory))
			return labWallMaterials;
		if (setting.Equals(LevelSetting.cyber))
			return cyberWallMaterials;
		if (setting.Equals(LevelSetting.library))
			return libraryWallMaterials;
		if (setting.Equals(LevelSetting.sewerage))
			return sewerageWallMaterials;
		// Any other setting falls back to the laboratory set; the floor and inner-wall getters do
		// the same.
		return labWallMaterials;
	}

	public Material[] getFloorMaterialsForSetting(LevelSetting setting)
	{
		if (setting.Equals(LevelSetting.laboratory))
			return labFloorMaterials;
		if (setting.Equals(LevelSetting.cyber))
			return cyberFloorMaterials;
		if (setting.Equals(LevelSetting.library))
			return libraryFloorMaterials;
		if (setting.Equals(LevelSetting.sewerage))
			return sewerageFloorMaterials;
		return labFloorMaterials;
	}

	public Material[] getInnerWallMaterialsForSetting(LevelSetting setting)
	{
		if (setting.Equals(LevelSetting.laboratory))
			return labInnerWallMaterials;
		if (setting.Equals(LevelSetting.cyber))
			return cyberInnerWallMaterials;
		if (setting.Equals(LevelSetting.library))
			return libraryInnerWallMaterials;
		if (setting.Equals(LevelSetting.sewerage))
			return sewerageInnerWallMaterials;
		return labInnerWallMaterials;
	}
}
