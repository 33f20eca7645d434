/*
 * Holds a serializable group of three mission slots whose set number is read from saved mission
 * data rather than stored here. Each Mission carries its target rule and the values that rule
 * uses, and IsTargetHit compares a reported value against whichever rule is selected.
 */
using System;

[Serializable]
public class MissionSet
{
	[Serializable]
	public class Mission
	{
		public int index = 0;
		public bool completed = false;

		public MissionType type;
		public MissionTargetRule targetRule;
		public int thresholdValue = 0;
		public int rangeMinValue = 0;
		public int rangeMaxValue = 0;
		public int exactValue = 0;
		public MissionGameCountRule gameCountRule;
		public int numSingleGamesRequired = 0;
		public MissionSingleGameRepeatRule singleGameRepeatRule;

		public CurrencyType skipCurrency;
		public int skipCost = 0;

		public string desc1 = null;
		public string desc2 = null;

		/// <summary>
		/// Returns the slot to its unset state at the given position: every rule becomes Unknown,
		/// numbers go to zero, descriptions to null and skip currency to Nuts.
		/// </summary>
		public void Reset(int index) {
			this.index = index;
			completed = false;
			type = MissionType.Unknown;
			targetRule = MissionTargetRule.Unknown;
			thresholdValue = 0;
			rangeMinValue = 0;
			rangeMaxValue = 0;
			exactValue = 0;
			gameCountRule = MissionGameCountRule.Unknown;
			numSingleGamesRequired = 0;
			singleGameRepeatRule = MissionSingleGameRepeatRule.Unknown;
			skipCurrency = CurrencyType.Nuts;
			skipCost = 0;
			desc1 = null;
			desc2 = null;
		}

		/// <summary>
		/// Range is inclusive at both ends, so min 3 and max 5 accept 3, 4 and 5; Threshold accepts
		/// anything at or above its value. Unknown or any other rule returns false.
		/// </summary>
		public bool IsTargetHit(int val) {
			switch(targetRule) {
			case MissionTargetRule.Exact:
				return val == exactValue;
			case MissionTargetRule.Range:
				return val >= rangeMinValue && val <= rangeMaxValue;
			case MissionTargetRule.Threshold:
				return val >= thresholdValue;
			}

			return false;
		}
	}
		
	/// <summary>
	/// Not stored in the set itself, so it always reflects the saved current set number.
	/// </summary>
	public int index { get { return PersistentData.missions.currentSet; } }


	public Mission[] missions = new Mission[3];
}
