using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The dispenser's pattern data. A pattern is an array of steps; each step can place one road
/// object on each of its nodes (instruction 0), with the object type in param A and its z offset
/// from the dispenser in param B. The scene has two dispensers, so the patterns here are one step
/// on nodes 0 (left) and 1 (right).
/// </summary>
public class clPatternDefs
{
	public enum ePatternType { EASY, MEDIUM, HARD, COINS, TUTORIAL }
	
	public struct stStepperPattern
	{
		public int patternInstruction;
		public int[] nodeInstruction;
		public int[] nodeParamA;
		public int[] nodeParamB;
	}
	
	public class stPatternBlock
	{
		public List<stStepperPattern[]> pPattern = new List<stStepperPattern[]>();
	}
	
	public struct stPatternSequence
	{
		public ePatternType patternType;
		public int index;
		
		public stPatternSequence(ePatternType aType, int aIndex)
		{
			patternType = aType;
			index = aIndex;
		}
	}
	
	public class stPatternData
	{
		// Indexed by ePatternType.
		public stPatternBlock[] pAllPatterns;
	}
	
	private const int NONE = -1;
	private const int ZOMBIE = clEnemyFactory.cENEMY_I;
	private const int COIN = clEnemyFactory.cCOIN;
	
	public static stPatternData pPatternData = new stPatternData { pAllPatterns = new stPatternBlock[] {
		// EASY
		mBlock(mStep(ZOMBIE, 0, NONE, 0), mStep(NONE, 0, ZOMBIE, 0), mStep(ZOMBIE, 0, NONE, 0), mStep(NONE, 0, ZOMBIE, 8)),
		// MEDIUM
		mBlock(mStep(ZOMBIE, 0, ZOMBIE, 12), mStep(ZOMBIE, 10, ZOMBIE, 0), mStep(ZOMBIE, 0, NONE, 0), mStep(NONE, 0, ZOMBIE, 5)),
		// HARD
		mBlock(mStep(ZOMBIE, 0, ZOMBIE, 6), mStep(ZOMBIE, 6, ZOMBIE, 0), mStep(ZOMBIE, 0, ZOMBIE, 0), mStep(ZOMBIE, 3, ZOMBIE, 9)),
		// COINS
		mBlock(mStep(COIN, 0, COIN, 0), mStep(COIN, 0, NONE, 0), mStep(NONE, 0, COIN, 0)),
		// TUTORIAL
		mBlock(mStep(ZOMBIE, 0, NONE, 0), mStep(NONE, 0, ZOMBIE, 0), mStep(ZOMBIE, 0, ZOMBIE, 10))
	} };
	
	// The shuffle orders hold each list's pattern indexes, one entry a pattern.
	public static int[] lstEasyIndexShuffle = { 0, 1, 2, 3 };
	public static int[] lstMediumIndexShuffle = { 0, 1, 2, 3 };
	public static int[] lstHardIndexShuffle = { 0, 1, 2, 3 };
	
	public static stPatternSequence[] cPAT_SEQ_COINS_AFTER_BOSS = {
		new stPatternSequence(ePatternType.COINS, 0),
		new stPatternSequence(ePatternType.COINS, 1),
		new stPatternSequence(ePatternType.COINS, 2)
	};
	
	/// <summary>
	/// Shuffles the order in place.
	/// </summary>
	public static void mPatternMixer(ref int[] aList)
	{
		for (int i = aList.Length - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			int lSwap = aList[i];
			aList[i] = aList[j];
			aList[j] = lSwap;
		}
	}
	
	private static stPatternBlock mBlock(params stStepperPattern[][] aPatterns)
	{
		stPatternBlock lBlock = new stPatternBlock();
		lBlock.pPattern.AddRange(aPatterns);
		return lBlock;
	}
	
	private static stStepperPattern[] mStep(int aLeftType, int aLeftOffset, int aRightType, int aRightOffset)
	{
		stStepperPattern lStep = new stStepperPattern();
		lStep.patternInstruction = NONE;
		lStep.nodeInstruction = new int[] { aLeftType == NONE ? NONE : 0, aRightType == NONE ? NONE : 0, NONE, NONE, NONE, NONE, NONE };
		lStep.nodeParamA = new int[] { aLeftType, aRightType, 0, 0, 0, 0, 0 };
		lStep.nodeParamB = new int[] { aLeftOffset, aRightOffset, 0, 0, 0, 0, 0 };
		return new stStepperPattern[] { lStep };
	}
}
