/*
 * The tutorial (level 0) and the 25 missions: their scene, localized name and description, and
 * the times in seconds for a gold, silver or bronze medal (float.MaxValue where none is given).
 * Result is what the end-of-mission screens show.
 */
using System.Collections.Generic;

public class Mission
{
	public enum eMedal { none, gold, silver, bronze }

	private static List<Mission> _missions;

	public int Level { get; private set; }
	public CGame.eApplicationLevel AppLevel { get; private set; }
	public float Time1 { get; private set; }
	public float Time2 { get; private set; }
	public float Time3 { get; private set; }

	public string Name
	{
		get { return Localization.Localize("MISSION_name_" + Level); }
	}

	public string Desc
	{
		get { return Localization.Localize("MISSION_desc_" + Level); }
	}

	private Mission(int level, CGame.eApplicationLevel appLevel, float time1, float time2, float time3)
	{
		Level = level;
		AppLevel = appLevel;
		Time1 = time1;
		Time2 = time2;
		Time3 = time3;
	}

	private static List<Mission> Missions
	{
		get
		{
			if (_missions == null)
			{
				_missions = new List<Mission>();
				_missions.Add(new Mission(0, CGame.eApplicationLevel.tutorial, float.MaxValue, float.MaxValue, float.MaxValue));
				for (int level = 1; level <= 25; level++)
				{
					// Gold from 75 seconds on the first mission, 15 more per mission; silver and
					// bronze allow 30 and 60 seconds more.
					float gold = 60f + 15f * level;
					_missions.Add(new Mission(level, (CGame.eApplicationLevel)(level + 1), gold, gold + 30f, gold + 60f));
				}
			}
			return _missions;
		}
	}

	public static Mission GetMission(int level)
	{
		if (level < 0 || level >= Missions.Count)
			return null;
		return Missions[level];
	}

	public static Mission GetMission(CGame.eApplicationLevel appLevel)
	{
		return Missions.Find(mission => mission.AppLevel == appLevel);
	}

	public eMedal GetMedalType(float time)
	{
		if (Time1 != float.MaxValue && time <= Time1)
			return eMedal.gold;
		if (Time2 != float.MaxValue && time <= Time2)
			return eMedal.silver;
		if (Time3 != float.MaxValue && time <= Time3)
			return eMedal.bronze;
		return eMedal.none;
	}
}

public class Result
{
	public Mission mission;
	public GameManager.eDeathType deathType;
	public float ElapsedTime;
	public float BestTime;

	public Result(Mission mission, GameManager.eDeathType deathType, float elapsedTime, float bestTime)
	{
		this.mission = mission;
		this.deathType = deathType;
		ElapsedTime = elapsedTime;
		BestTime = bestTime;
	}
}
