/*
 * Supplies candy prefabs for CandyCrushGame, drawing from candiePrefabs with a semi-random
 * randomizer created in Awake. Awake must run before getElement, and given counts the draws.
 */
using UnityEngine;
using EduUtils.GameUtil;

/**
 * This is a default candieGenerator give candies at random
 */
[System.Serializable]
public class DefaultCandyGenerator : ICandyGenerator
{
    private const int toGiveBeforeSpecial = 5;
    public CandyCrushElement[] candiePrefabs;
    private Randomizer candyRandom;
	public int given;

	public override CandyCrushElement getElement()
	{
        given++;
        return candiePrefabs[candyRandom.getRandom(false)];
    }
    public void Awake()
    {
		candyRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(candiePrefabs, false);
    }

}
