/*
 * Checks the User's price, benefit and interval growth, its gold, exp and level bookkeeping, and
 * the number formatting and weighted choice in utils. Each User test starts from an empty scene
 * and cleared saved prefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The tests share the engine's one scene, so they run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class RulesTests {
	/// <summary>
	/// Clears the scene and prefs first, so buy counts, gold and levels start from zero. It then
	/// adds GM to a new object and takes the current user from it.
	/// </summary>
	static User newUser () {
		Engine.clear ();
		PlayerPrefs.DeleteAll ();
		new GameObject ("GM").AddComponent<GM> ();
		return GM.instance.dataManager.getCurUser ();
	}

	[Fact]
	public void pricesBenefitsAndIntervalsGrowWithTheBuyCount () {
		User user = newUser ();
		FruitConfig apple = GM.instance.dataApi.slicerData._FruitConfig [0];
		LaserConfig laser = GM.instance.dataApi.slicerData._LaserConfig [0];
		user.addItemBuyCount (ItemType.Apple);
		user.addItemBuyCount (ItemType.Apple);
		user.addItemBuyCount (ItemType.Laser1);
		// The expected numbers fit base × coefficient^buys: Laser1 bought once gives 24 = 20 × 1.2
		// and 2.7 = 3 × 0.9, and Laser2, never bought, gives its base 20.
		Assert.Equal (13.225f, user.getItemBuyPrice (ItemType.Apple, float.Parse (apple.initialPrice), float.Parse (apple.priceCoefficient)), 3);
		Assert.Equal (3, user.getItemBenifit (ItemType.Apple, float.Parse (apple.initialValue), float.Parse (apple.valueGrowth)));
		Assert.Equal (24, user.getItemCal (ItemType.Laser1, float.Parse (laser.initialPrice), float.Parse (laser.priceCoefficient)), 3);
		Assert.Equal (2.7f, user.getItemCal (ItemType.Laser1, float.Parse (laser.initialInterval), float.Parse (laser.intervalCoefficient)), 3);
		Assert.Equal (20, user.getItemCal (ItemType.Laser2, 20, 1.2f));
	}

	[Fact]
	public void fruitRateAndLowestBenefitFollowTheFruitsBought () {
		User user = newUser ();
		Assert.Equal (60, user.fruitBenifit);
		Assert.Equal (1, user.minFruitBenifit);
		for (int i = 0; i < 10; i++) {
			user.addItemBuyCount (ItemType.Apple);
		}
		user.addItemBuyCount (ItemType.fruitBenifit);
		user.refreshMinFruitBenift ();
		// 60 a minute rises to 72 with one buy, a factor of 1.2.
		Assert.Equal (72, user.fruitBenifit);
		Assert.Equal (11, user.minFruitBenifit);
		user.addItemBuyCount (ItemType.Banana);
		user.refreshMinFruitBenift ();
		// The lowest benefit is over the bought fruits: Apple reaches 11 after ten buys, and one
		// Banana at 7 undercuts it.
		Assert.Equal (7, user.minFruitBenifit);
	}

	[Fact]
	public void onlyEarnedGoldFillsExp () {
		User user = newUser ();
		user.addGold (30);
		user.addGold (-10);
		Assert.Equal (20, user.gold.Value);
		// Exp rose by the 30 earned, and the 10 spent took nothing off it.
		Assert.Equal (30, user.exp.Value);
		Assert.Equal (200, user.getLevelExp (2));
		// The level rises here although exp is only 30 of the 200 needed.
		user.addCurLevel ();
		Assert.Equal (2, user.curLevel.Value);
	}

	[Fact]
	public void numbersGetUnitsPastAThousand () {
		Assert.Equal ("1.50K", utils.NumberToString (1500));
		Assert.Equal ("2M", utils.NumberToString (2000000));
		// Units start above a thousand, and below it the fraction is cut off (11.5 gives "11"). A
		// whole value such as 2M drops its decimals.
		Assert.Equal ("1000", utils.NumberToString (1000));
		Assert.Equal ("11", utils.NumberToString (11.5f));
		Assert.Equal ("1.50T", utils.NumberToString (1.5e12f));
		Assert.Equal (string.Empty, utils.getDanWei (5));
		Assert.Equal ("$1.50K", utils.ConverNumberString (1500));
		Assert.Equal ("$12.00", utils.ConverNumberString (12));
	}

	[Fact]
	public void chooseFollowsTheWeights () {
		Assert.Equal (1, utils.Choose (new float[] { 0, 5, 0 }));
		Assert.Equal (0, utils.Choose (new float[] { 0, 0 }));
		int ones = Enumerable.Range (0, 4000).Count (i => utils.Choose (new float[] { 1, 3 }) == 1);
		// With weights 1 and 3, about 3000 of 4000 picks should be index 1, within 200 either way.
		Assert.InRange (ones, 2800, 3200);
	}
}
