using Newtonsoft.Json;

namespace EVVONEX
{
	public class LevelInfo
	{
		public int LevelID;
		public bool islock;
		public int unLockedStageNum;
		public bool isArcheved;
	}

	/// <summary>
	/// One of a level's five stage rewards; isUsed once either item has been taken.
	/// </summary>
	public class StageRewardInfo
	{
		public int stage;
		public int itemID1;
		public int itemID2;
		public bool isUsed;
	}

	/// <summary>
	/// A help page shown once, on loading the stage it names.
	/// </summary>
	public class HelpInfo
	{
		public int level;
		public int stage;
		public bool isUsed;
	}

	/// <summary>
	/// The player's progress, saved as JSON by BF_DataManager.
	/// </summary>
	public class PlayerData
	{
		private const int START_HINTS = 3;
		private const int REWARDS_PER_LEVEL = 5;

		public int _selectlevel;
		public int _selectStage;
		public int _hintsNum;
		public bool _noADs;
		public double _daily_Reward_remain_time;

		// Deserialising runs the constructor below first; Replace makes the stored arrays take the
		// place of the new player's ones.
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public LevelInfo[] _levelInfo;
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public StageRewardInfo[,] _stage_reward;
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public HelpInfo[] _helpInfo;

		/// <summary>
		/// A new player, built from the loaded tables: one entry per tbl_Level row, only the first
		/// level open.
		/// </summary>
		public PlayerData()
		{
			_hintsNum = START_HINTS;

			int levelCount = 0;
			while (BF_Table.Instance.GetTblLevel(levelCount).hasValue)
			{
				levelCount++;
			}

			_levelInfo = new LevelInfo[levelCount];
			_stage_reward = new StageRewardInfo[levelCount, REWARDS_PER_LEVEL];
			for (int i = 0; i < levelCount; i++)
			{
				_levelInfo[i] = new LevelInfo();
				_levelInfo[i].LevelID = i + 1;
				_levelInfo[i].islock = i != 0;

				StageReward[] rewards = BF_Table.Instance.GetTblLevel(i).stageReward;
				for (int j = 0; j < REWARDS_PER_LEVEL; j++)
				{
					_stage_reward[i, j] = new StageRewardInfo();
					_stage_reward[i, j].stage = rewards[j].stage;
					_stage_reward[i, j].itemID1 = rewards[j].itemID1;
					_stage_reward[i, j].itemID2 = rewards[j].itemID2;
				}
			}

			_helpInfo = new HelpInfo[3];
			_helpInfo[0] = new HelpInfo();
			_helpInfo[1] = FindHelpStage(true);
			_helpInfo[2] = FindHelpStage(false);
		}

		/// <summary>
		/// The first stage, in play order, whose board has a one-way edge (or a two-way edge);
		/// level and stage -1 when no board has one, so that help never shows.
		/// </summary>
		private static HelpInfo FindHelpStage(bool oneWay)
		{
			HelpInfo help = new HelpInfo();
			help.level = -1;
			help.stage = -1;

			for (int level = 0; BF_Table.Instance.GetTblLevel(level).hasValue; level++)
			{
				int[] stages = BF_Table.Instance.GetTblLevel(level).stage;
				for (int stage = 0; stage < stages.Length; stage++)
				{
					tbl_Dots dots = BF_Table.Instance.GetTblDots(stages[stage]);
					if ((oneWay ? dots.numOneways : dots.numTwoways) > 0)
					{
						help.level = level;
						help.stage = stage;
						return help;
					}
				}
			}

			return help;
		}
	}
}
