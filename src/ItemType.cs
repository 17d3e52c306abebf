/// <summary>
/// Fruits first: their values index _FruitConfig and the items sprites. fruitBenifit is the
/// fruit-rate upgrade (_FruitConfig row 5). Lasers follow from 7, one per _LaserConfig row:
/// LaserUnit uid N buys type N+6.
/// </summary>
public enum ItemType {
	Apple = 0,
	Banana = 1,
	Orange = 2,
	Watermelon = 3,
	Pineapple = 4,
	fruitBenifit = 5,
	Laser1 = 7,
	Laser2 = 8,
	Laser3 = 9,
	Laser4 = 10
}
