using UnityEngine;

/// <summary>
/// The game's config, the Resources/GameData asset. Values are strings, parsed by their readers.
/// </summary>
public class SlicerData : ScriptableObject {
	public FruitConfig[] _FruitConfig;
	public LaserConfig[] _LaserConfig;
}

public class FruitConfig {
	public string initialPrice;
	public string priceCoefficient;
	public string initialValue;
	public string valueGrowth;
}

public class LaserConfig {
	public string initialPrice;
	public string priceCoefficient;
	public string initialInterval;
	public string intervalCoefficient;
	public string unlockLevel;
}
